/*
 * Acts as a lookup table of inspector-filled sprites, names and stats for three races and seven
 * kinds of equipment, kept across scenes and reached through the static instance. Races are
 * numbered 0 roman, 1 gaul, 2 nubian, and body parts 0–5 as torso, head, upper arm, lower arm,
 * legs, feet; equipment has its own 0–6 codes. Callers draw random indices with the GetRandom
 * methods and later turn those same indices into sprites or names, so an index stays valid only
 * while its array keeps at least that many entries. Unknown codes fall back to 0, null or a
 * placeholder string.
 */
using UnityEngine;

public class ItemManager : MonoBehaviour {

    /// <summary>
    /// Set by the first ItemManager to wake; a duplicate destroys its own GameObject.
    /// </summary>
    public static ItemManager instance = null;

    public int races = 1;

    /// <summary>
    /// One struct per race, filled in the inspector. The three types share a layout but are
    /// distinct types, so every lookup below branches on race by hand.
    /// </summary>
    public Roman roman;
    public Gaul gaul;
    public Nubian nubian;

    /// <summary>
    /// Equipment tables, indexed by the values GetRandomEquipment returns for the matching code.
    /// </summary>
    public Armor[] armor;
    public Helmet[] helmet;
    public Gloves[] gloves;
    public Weapon[] weapon;
    public Shield[] shield;
    public Pants[] pants;
    public Shoes[] shoes;

    public Sprite[] goreTorso;
    public Sprite[] goreHead;
    public Sprite[] goreHand;
    public Sprite[] goreLegs;
    public Sprite[] goreFeet;

    public Sprite[] goreWeapon;

    /// <summary>
    /// Each array lists the interchangeable sprite variants of one body part; name is indexed by
    /// head variant in GetCharacterName, and the three ints are the race's base stats.
    /// </summary>
    [System.Serializable]
    public struct Roman {
        public Sprite[] torso;
        public Sprite[] head;
        public Sprite[] upperArm;
        public Sprite[] lowerArm;
        public Sprite[] legs;
        public Sprite[] feet;
        public string[] name;
        public int strength;
        public int endurance;
        public int stamina;
    }

    [System.Serializable]
    public struct Gaul {
        public Sprite[] torso;
        public Sprite[] head;
        public Sprite[] upperArm;
        public Sprite[] lowerArm;
        public Sprite[] legs;
        public Sprite[] feet;
        public string[] name;
        public int strength;
        public int endurance;
        public int stamina;
    }

    [System.Serializable]
    public struct Nubian {
        public Sprite[] torso;
        public Sprite[] head;
        public Sprite[] upperArm;
        public Sprite[] lowerArm;
        public Sprite[] legs;
        public Sprite[] feet;
        public string[] name;
        public int strength;
        public int endurance;
        public int stamina;
    }

    /// <summary>
    /// Weapon carries type, melee and range beside price; the armor-style structs below share only
    /// name, price, armor and sprite.
    /// </summary>
    [System.Serializable]
    public struct Weapon {
        public string name;
        public int type;
        public int price;
        public int melee;
        public float range;
        public Sprite sprite;
    }

    [System.Serializable]
    public struct Armor {
        public string name;
        public int price;
        public int armor;
        public Sprite sprite;
    }

    [System.Serializable]
    public struct Helmet {
        public string name;
        public int price;
        public int armor;
        public Sprite sprite;
    }

    [System.Serializable]
    public struct Gloves {
        public string name;
        public int price;
        public int armor;
        public Sprite sprite;
    }

    /// <summary>
    /// Also holds radius, health and a second sprite, broken, which GetEquipmentSprite never
    /// returns; it only hands out sprite.
    /// </summary>
    [System.Serializable]
    public struct Shield {
        public string name;
        public int price;
        public float radius;
        public int health;
        public Sprite sprite;
        public Sprite broken;
    }

    [System.Serializable]
    public struct Pants {
        public string name;
        public int price;
        public int armor;
        public Sprite sprite;
    }

    [System.Serializable]
    public struct Shoes {
        public string name;
        public int price;
        public int armor;
        public Sprite sprite;
    }

    /// <summary>
    /// DontDestroyOnLoad keeps these tables alive across scene loads.
    /// </summary>
    private void Awake() {

        if ( instance == null ) {
            instance = this;
        } else if ( instance != null ) {
            Destroy( gameObject );
        }
        DontDestroyOnLoad( this );

    }

    void Start () {
		
	}

    /// <summary>
    /// Returns a random variant index: integer Random.Range excludes its upper bound, so a 4-entry
    /// head array yields 0–3. An empty array yields 0, and an unknown race or part code also
    /// returns 0.
    /// </summary>
    public int GetRandomBodyPart( int _race, int _bodyPart ) {

        if ( _race == 0 ) {
            if ( _bodyPart == 0 ) {
                return Random.Range( 0, roman.torso.Length );
            } else if ( _bodyPart == 1 ) {
                return Random.Range( 0, roman.head.Length );
            } else if ( _bodyPart == 2 ) {
                return Random.Range( 0, roman.upperArm.Length );
            } else if ( _bodyPart == 3 ) {
                return Random.Range( 0, roman.lowerArm.Length );
            } else if ( _bodyPart == 4 ) {
                return Random.Range( 0, roman.legs.Length );
            } else if ( _bodyPart == 5 ) {
                return Random.Range( 0, roman.feet.Length );
            }
        }
        else if ( _race == 1 ) {
            if ( _bodyPart == 0 ) {
                return Random.Range( 0, gaul.torso.Length );
            }
            else if ( _bodyPart == 1 ) {
                return Random.Range( 0, gaul.head.Length );
            }
            else if ( _bodyPart == 2 ) {
                return Random.Range( 0, gaul.upperArm.Length );
            }
            else if ( _bodyPart == 3 ) {
                return Random.Range( 0, gaul.lowerArm.Length );
            }
            else if ( _bodyPart == 4 ) {
                return Random.Range( 0, gaul.legs.Length );
            }
            else if ( _bodyPart == 5 ) {
                return Random.Range( 0, gaul.feet.Length );
            }
        }
        else if ( _race == 2 ) {
            if ( _bodyPart == 0 ) {
                return Random.Range( 0, nubian.torso.Length );
            }
            else if ( _bodyPart == 1 ) {
                return Random.Range( 0, nubian.head.Length );
            }
            else if ( _bodyPart == 2 ) {
                return Random.Range( 0, nubian.upperArm.Length );
            }
            else if ( _bodyPart == 3 ) {
                return Random.Range( 0, nubian.lowerArm.Length );
            }
            else if ( _bodyPart == 4 ) {
                return Random.Range( 0, nubian.legs.Length );
            }
            else if ( _bodyPart == 5 ) {
                return Random.Range( 0, nubian.feet.Length );
            }
        }

        return 0;

    }
    
    /// <summary>
    /// Reads variant _s; indices from GetRandomBodyPart for the same race and part are in range,
    /// but any other _s must be below that array's length or indexing throws. Unknown race or part
    /// codes return null.
    /// </summary>
    public Sprite GetBodyPartSprite( int _race, int _bodyPart, int _s ) {

        if ( _race == 0 ) {
            if ( _bodyPart == 0 ) {
                return roman.torso[ _s ];
            } else if ( _bodyPart == 1 ) {
                return roman.head[ _s ];
            } else if ( _bodyPart == 2 ) {
                return roman.upperArm[ _s ];
            } else if ( _bodyPart == 3 ) {
                return roman.lowerArm[ _s ];
            } else if ( _bodyPart == 4 ) {
                return roman.legs[ _s ];
            } else if ( _bodyPart == 5 ) {
                return roman.feet[ _s ];
            }
        }
        else if ( _race == 1 ) {
            if ( _bodyPart == 0 ) {
                return gaul.torso[ _s ];
            }
            else if ( _bodyPart == 1 ) {
                return gaul.head[ _s ];
            }
            else if ( _bodyPart == 2 ) {
                return gaul.upperArm[ _s ];
            }
            else if ( _bodyPart == 3 ) {
                return gaul.lowerArm[ _s ];
            }
            else if ( _bodyPart == 4 ) {
                return gaul.legs[ _s ];
            }
            else if ( _bodyPart == 5 ) {
                return gaul.feet[ _s ];
            }
        }
        else if ( _race == 2 ) {
            if ( _bodyPart == 0 ) {
                return nubian.torso[ _s ];
            }
            else if ( _bodyPart == 1 ) {
                return nubian.head[ _s ];
            }
            else if ( _bodyPart == 2 ) {
                return nubian.upperArm[ _s ];
            }
            else if ( _bodyPart == 3 ) {
                return nubian.lowerArm[ _s ];
            }
            else if ( _bodyPart == 4 ) {
                return nubian.legs[ _s ];
            }
            else if ( _bodyPart == 5 ) {
                return nubian.feet[ _s ];
            }
        }

        return null;

    }

    /// <summary>
    /// Draws a name independently of any head choice, so it can differ from GetCharacterName for
    /// the same character; an unknown race gives the literal "Null".
    /// </summary>
    public string GetRandomName( int _race ) {

        if ( _race == 0 ) {
            return roman.name[ Random.Range( 0, roman.name.Length ) ];
        } else if ( _race == 1 ) {
            return gaul.name[ Random.Range( 0, gaul.name.Length ) ];
        } else if ( _race == 2 ) {
            return nubian.name[ Random.Range( 0, nubian.name.Length ) ];
        } else {
            return "Null";
        }

    }

    /// <summary>
    /// Uses the head variant as the name index, tying each head sprite to one name: head 3 reads
    /// name[3], so name needs at least as many entries as head for every head to resolve.
    /// </summary>
    public string GetCharacterName( int _race, int _head ) {

        if ( _race == 0 ) {
            return roman.name[ _head ];
        }
        else if ( _race == 1 ) {
            return gaul.name[ _head ];
        }
        else if ( _race == 2 ) {
            return nubian.name[ _head ];
        } else {
            return "Null";
        }

    }

    /// <summary>
    /// Fixed display strings, independent of the inspector data; unknown codes give "Unknown".
    /// </summary>
    public string GetNameOfRace( int _race ) {

        if ( _race == 0 ) {
            return "Roman";
        }
        else if ( _race == 1 ) {
            return "Gaul";
        }
        else if ( _race == 2 ) {
            return "Nubian";
        } else {
            return "Unknown";
        }

    }

    /// <summary>
    /// Base stat lookups; GetStrength, GetEndurance and GetStamina each return 0 for an unknown
    /// race.
    /// </summary>
    public int GetStrength( int _race ) {

        if ( _race == 0 ) {
            return roman.strength;
        }
        else if ( _race == 1 ) {
            return gaul.strength;
        }
        else if ( _race == 2 ) {
            return nubian.strength;
        }

        return 0;

    }

    public int GetEndurance( int _race ) {

        if ( _race == 0 ) {
            return roman.endurance;
        }
        else if ( _race == 1 ) {
            return gaul.endurance;
        }
        else if ( _race == 2 ) {
            return nubian.endurance;
        }

        return 0;

    }

    public int GetStamina( int _race ) {

        if ( _race == 0 ) {
            return roman.stamina;
        }
        else if ( _race == 1 ) {
            return gaul.stamina;
        }
        else if ( _race == 2 ) {
            return nubian.stamina;
        }

        return 0;

    }

    /// <summary>
    /// Codes are 0 armor, 1 helmet, 2 gloves, 3 shield, 4 weapon, 5 pants, and any other value,
    /// negatives included, means shoes. This order differs from the field declarations, where
    /// weapon comes before shield.
    /// </summary>
    public int GetRandomEquipment( int _e ) {

        if ( _e == 0 ) {
            return Random.Range( 0, armor.Length );
        }
        else if ( _e == 1 ) {
            return Random.Range( 0, helmet.Length );
        }
        else if ( _e == 2 ) {
            return Random.Range( 0, gloves.Length );
        }
        else if ( _e == 3 ) {
            return Random.Range( 0, shield.Length );
        }
        else if ( _e == 4 ) {
            return Random.Range( 0, weapon.Length );
        }
        else if ( _e == 5 ) {
            return Random.Range( 0, pants.Length );
        }
        else {
            return Random.Range( 0, shoes.Length );
        }

    }

    /// <summary>
    /// Needs the same code that was passed to GetRandomEquipment so _s indexes the array it was
    /// drawn from; a shield index passed with code 4 reads weapon instead and can fall out of
    /// range.
    /// </summary>
    public Sprite GetEquipmentSprite( int _e, int _s ) {

        if ( _e == 0 ) {
            return armor[ _s ].sprite;
        }
        else if ( _e == 1 ) {
            return helmet[ _s ].sprite;
        }
        else if ( _e == 2 ) {
            return gloves[ _s ].sprite;
        }
        else if ( _e == 3 ) {
            return shield[ _s ].sprite;
        }
        else if ( _e == 4 ) {
            return weapon[ _s ].sprite;
        }
        else if ( _e == 5 ) {
            return pants[ _s ].sprite;
        }
        else {
            return shoes[ _s ].sprite;
        }

    }

}
