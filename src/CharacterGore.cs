/*
 * Keeps a living 2D character and a hidden ragdoll copy in step, and layers damage visuals on
 * both. Awake caches every transform, rigidbody, sprite renderer and particle system by hierarchy
 * path, and Start hides the ragdoll. During play, GetBodyPartHit turns a hit point into a
 * body-part index, or -1 for the weapon tip and -2 for the shield. GetHit raises that part's gore
 * level and plays a bleeder, while IncreaseWeaponGore and DestroyShield change the weapon and
 * shield. Die uses ToggleRagdoll to copy the live pose, sprites and gore onto the ragdoll, may
 * sever a limb, then throws the pieces with forces signed by the facing direction. The
 * bodyPartGoreLevel array is state shared by the live and ragdoll paths.
 */
using UnityEngine;


public class CharacterGore : MonoBehaviour
{
    private CharacterMaster cMaster;

    /// <summary>
    /// Root of the ragdoll hierarchy. Every ragdoll lookup in Awake is relative to it, and
    /// ToggleRagdoll activates or deactivates it as a whole.
    /// </summary>
    [SerializeField] private GameObject go;

    private Transform tr;
    private Transform cTr;
    /// <summary>
    /// Indexed the same way as ragdoll and ragdollRb, so ToggleRagdoll can copy the pose slot for
    /// slot. The indices returned by GetBodyPartHit name these slots.
    /// </summary>
    private Transform[] cBodyPart = new Transform[8];
    // Torso, Head, LeftArm, LeftForearm, RightArm, RightForearm, Legs, Feet
    
    private Transform cShield;                          // Left hand shield
    
    private Transform cWeapon;                          // Right forearm weapon
    private Transform cWeaponTip;                       // Weapon tip transform
    
    private Transform[] ragdoll = new Transform[8];     // Full body ragdoll
    
    private Transform ragdollWeapon;                    // Weapon object
    private Rigidbody2D ragdollWeaponRb;
    private Transform ragdollShield;                    // Shield object
    private Rigidbody2D ragdollShieldRb;
    private CircleCollider2D ragdollShieldColl;

    private GameObject ragdollArmLimbGo;
    private Transform ragdollArmLimb;                   // Arm limb object
    private Rigidbody2D ragdollArmLimbRb;
    private GameObject ragdollFeetLimbGo;
    private Transform ragdollFeetLimb;                  // Leg limb object
    private Rigidbody2D ragdollFeetLimbRb;

    /// <summary>
    /// Same slot order as ragdoll; Die pushes the torso and twists the four arm pieces through
    /// these.
    /// </summary>
    private Rigidbody2D[] ragdollRb = new Rigidbody2D[8];   // Ragdoll rigidbodies

    /// <summary>
    /// Slots are 0 ragdoll torso, 1 weapon, 2 shield, 3 arm limb and 4 feet limb. Hiding the
    /// ragdoll disables all of them; showing it enables them piece by piece.
    /// </summary>
    private Droppable[] ragdollDroppable = new Droppable[5];

    /// <summary>
    /// Renderers on the ragdoll, filled by index from the character's sprite source. Slot 12, the
    /// shield, is handled separately so that a broken-shield sprite is not overwritten.
    /// </summary>
    private SpriteRenderer[] sr = new SpriteRenderer[16];
    // Torso, Head, UpperArmLeft, LowerArmLeft, UpperArmRight, LowerArmRight, Legs, Feet, Armor, Helmet
    // HandLeft, HandRight, Shield, Weapon, Pants, Shoes

    private SpriteRenderer[] limbSr = new SpriteRenderer[4];


    /// <summary>
    /// The live bleeder sits on the character's torso and is moved to each hit. The death bleeder
    /// is its counterpart on the ragdoll torso and is used only by Die.
    /// </summary>
    private Transform bleederTr;
    private ParticleSystem bleeder;
    /// <summary>
    /// Fixed Euler angle, applied as a local rotation each time the bleeder is moved to a hit.
    /// </summary>
    private Vector3 bleederRot = new Vector3(0f, 0f, 45f);
    private Transform deathBleederTr;
    private ParticleSystem deathBleeder;
    private Vector3 deathBleederRot = new Vector3(0f, 0f, 45f);
    /// <summary>
    /// When a limb comes off, slot 0 is reattached to the stump and slot 1 to the severed limb.
    /// </summary>
    private Transform[] bleederLimbTr = new Transform[2];
    private ParticleSystem[] bleederLimb = new ParticleSystem[2];

    private Transform weaponGoreTr;
    private SpriteRenderer weaponGore;
    private Transform ragdollWeaponTip;
    private Transform ragdollWeaponGoreTr;
    private SpriteRenderer ragdollWeaponGore;
    /// <summary>
    /// Gore offset on the weapon tip, indexed by weaponType 0 to 2; SetWeaponGorePos reads it
    /// directly, so any other weaponType would be out of range there.
    /// </summary>
    private Vector2[] weaponGorePos = new Vector2[3]{new Vector2(0, 0.15f), new Vector2(0, 0.15f), new Vector2(-0.1625f, 0)};

    /// <summary>
    /// Gore overlays on the live body. Slots 2 and 3 sit on the forearms, which GetBodyPartHit
    /// reports as 3 and 5, so GetHit translates indices before calling AddCharacterGore.
    /// </summary>
    private SpriteRenderer[] bodyPartGore = new SpriteRenderer[6];
    // Torso, Head, LowerArmLeft, LowerArmRight, Legs, Feet
    private SpriteRenderer[] ragdollGore = new SpriteRenderer[6];
    // Torso, Head, LowerArmLeft, LowerArmRight, Legs, Feet
    private SpriteRenderer[] limbGore = new SpriteRenderer[2];
    // ArmLimb, Feetlimb
    private int[] bodyPartGoreLevel = new int[6];
    // Torso, Head, HandLeft, HandRight, Legs, Feet

    private GameObject[] boneGore = new GameObject[3];
    // Left arm bone, right arm bone, legs bone

    private int rand = 0;

	/// <summary>
	/// Resolves all references by fixed paths. If a path is missing, Transform.Find returns null
	/// and the chained call throws, so the prefab hierarchy must match these names exactly.
	/// </summary>
	private void Awake()
	{   
        // Reference components
        cMaster = GetComponent<CharacterMaster>();

        // Ragdoll reference
        tr = go.GetComponent<Transform>();

        // Character body hierarchy
        cTr = GetComponent<Transform>();
        cBodyPart[0] = cTr.Find("Torso").GetComponent<Transform>();     
        cBodyPart[1] = cTr.Find("Torso/Head").GetComponent<Transform>();     
        cBodyPart[2] = cTr.Find("Torso/UpperArmLeft").GetComponent<Transform>(); 
        cBodyPart[3] = cTr.Find("Torso/UpperArmLeft/LowerArmLeft").GetComponent<Transform>();     
        cBodyPart[4] = cTr.Find("Torso/UpperArmRight").GetComponent<Transform>();     
        cBodyPart[5] = cTr.Find("Torso/UpperArmRight/LowerArmRight").GetComponent<Transform>();     
        // On the character, Legs sits beside Torso, while on the ragdoll below it is a child of
        // Torso. Poses are copied in world space, so this difference does not change where parts
        // land.
        cBodyPart[6] = cTr.Find("Legs").GetComponent<Transform>();     
        cBodyPart[7] = cTr.Find("Legs/Feet").GetComponent<Transform>();

        // Character & ragdoll shield & weapon
        cShield = cBodyPart[3].Find("HandLeft/Shield").GetComponent<Transform>();
        cWeapon = cBodyPart[5].Find("HandRight/Weapon").GetComponent<Transform>();
        cWeaponTip = cWeapon.Find("WeaponTip").GetComponent<Transform>();

        // The limbs are kept as GameObjects so ToggleRagdoll can switch them on and off separately
        // from the rest of the ragdoll.
        ragdollArmLimbGo = tr.Find("ArmLimb").gameObject;
        ragdollFeetLimbGo = tr.Find("FeetLimb").gameObject;

        // Ragdoll references
        ragdoll[0] = tr.Find("Torso").GetComponent<Transform>();     
        ragdoll[1] = tr.Find("Torso/Head").GetComponent<Transform>();     
        ragdoll[2] = tr.Find("Torso/UpperArmLeft").GetComponent<Transform>(); 
        ragdoll[3] = tr.Find("Torso/UpperArmLeft/LowerArmLeft").GetComponent<Transform>();     
        ragdoll[4] = tr.Find("Torso/UpperArmRight").GetComponent<Transform>();     
        ragdoll[5] = tr.Find("Torso/UpperArmRight/LowerArmRight").GetComponent<Transform>();     
        ragdoll[6] = tr.Find("Torso/Legs").GetComponent<Transform>();     
        ragdoll[7] = tr.Find("Torso/Legs/Feet").GetComponent<Transform>();
        ragdollWeapon = tr.Find("Weapon").GetComponent<Transform>();
        ragdollShield = tr.Find("Shield").GetComponent<Transform>();
        ragdollArmLimb = ragdollArmLimbGo.GetComponent<Transform>();
        ragdollFeetLimb = ragdollFeetLimbGo.GetComponent<Transform>();

        // Ragdoll droppables
        ragdollDroppable[0] = ragdoll[0].GetComponent<Droppable>();
        ragdollDroppable[1] = ragdollWeapon.GetComponent<Droppable>();
        ragdollDroppable[2] = ragdollShield.GetComponent<Droppable>();
        ragdollDroppable[3] = ragdollArmLimb.GetComponent<Droppable>();
        ragdollDroppable[4] = ragdollFeetLimb.GetComponent<Droppable>();

        // Ragdoll rigidbodies
        ragdollRb[0] = tr.Find("Torso").GetComponent<Rigidbody2D>();     
        ragdollRb[1] = tr.Find("Torso/Head").GetComponent<Rigidbody2D>();     
        ragdollRb[2] = tr.Find("Torso/UpperArmLeft").GetComponent<Rigidbody2D>(); 
        ragdollRb[3] = tr.Find("Torso/UpperArmLeft/LowerArmLeft").GetComponent<Rigidbody2D>();     
        ragdollRb[4] = tr.Find("Torso/UpperArmRight").GetComponent<Rigidbody2D>();     
        ragdollRb[5] = tr.Find("Torso/UpperArmRight/LowerArmRight").GetComponent<Rigidbody2D>();     
        ragdollRb[6] = tr.Find("Torso/Legs").GetComponent<Rigidbody2D>();     
        ragdollRb[7] = tr.Find("Torso/Legs/Feet").GetComponent<Rigidbody2D>();

        ragdollWeaponRb = ragdollWeapon.GetComponent<Rigidbody2D>();
        ragdollShieldRb = ragdollShield.GetComponent<Rigidbody2D>();
        ragdollArmLimbRb = ragdollArmLimbGo.GetComponent<Rigidbody2D>();
        ragdollFeetLimbRb = ragdollFeetLimbGo.GetComponent<Rigidbody2D>();
        ragdollShieldColl = ragdollShield.GetComponent<CircleCollider2D>();

        // Body parts sprites
        sr[0] = tr.Find("Torso").GetComponent<SpriteRenderer>();
        sr[1] = tr.Find("Torso/Head").GetComponent<SpriteRenderer>();
        sr[2] = tr.Find("Torso/UpperArmLeft").GetComponent<SpriteRenderer>();
        sr[3] = tr.Find("Torso/UpperArmLeft/LowerArmLeft").GetComponent<SpriteRenderer>();
        sr[4] = tr.Find("Torso/UpperArmRight").GetComponent<SpriteRenderer>();
        sr[5] = tr.Find("Torso/UpperArmRight/LowerArmRight").GetComponent<SpriteRenderer>();
        sr[6] = tr.Find("Torso/Legs").GetComponent<SpriteRenderer>();
        sr[7] = tr.Find("Torso/Legs/Feet").GetComponent<SpriteRenderer>();
        sr[8] = tr.Find("Torso/Armor").GetComponent<SpriteRenderer>();
        sr[9] = tr.Find("Torso/Head/Helmet").GetComponent<SpriteRenderer>();
        sr[10] = tr.Find("Torso/UpperArmLeft/LowerArmLeft/HandLeft").GetComponent<SpriteRenderer>();
        sr[11] = tr.Find("Torso/UpperArmRight/LowerArmRight/HandRight").GetComponent<SpriteRenderer>();
        sr[12] = tr.Find("Shield").GetComponent<SpriteRenderer>();
        sr[13] = tr.Find("Weapon").GetComponent<SpriteRenderer>();
        sr[14] = tr.Find("Torso/Legs/Pants").GetComponent<SpriteRenderer>();
        sr[15] = tr.Find("Torso/Legs/Feet/Shoes").GetComponent<SpriteRenderer>();

        limbSr[0] = tr.Find("ArmLimb").GetComponent<SpriteRenderer>();
        limbSr[1] = tr.Find("ArmLimb/Hand").GetComponent<SpriteRenderer>();
        limbSr[2] = tr.Find("FeetLimb").GetComponent<SpriteRenderer>();
        limbSr[3] = tr.Find("FeetLimb/Shoes").GetComponent<SpriteRenderer>();

        bodyPartGore[0] = cBodyPart[0].Find("Gore").GetComponent<SpriteRenderer>();
        bodyPartGore[1] = cBodyPart[1].Find("Gore").GetComponent<SpriteRenderer>();
        bodyPartGore[2] = cBodyPart[3].Find("Gore").GetComponent<SpriteRenderer>();
        bodyPartGore[3] = cBodyPart[5].Find("Gore").GetComponent<SpriteRenderer>();
        bodyPartGore[4] = cBodyPart[6].Find("Gore").GetComponent<SpriteRenderer>();
        bodyPartGore[5] = cBodyPart[7].Find("Gore").GetComponent<SpriteRenderer>();

        ragdollGore[0] = ragdoll[0].Find("Gore").GetComponent<SpriteRenderer>();
        ragdollGore[1] = ragdoll[1].Find("Gore").GetComponent<SpriteRenderer>();
        ragdollGore[2] = ragdoll[3].Find("Gore").GetComponent<SpriteRenderer>();
        ragdollGore[3] = ragdoll[5].Find("Gore").GetComponent<SpriteRenderer>();
        ragdollGore[4] = ragdoll[6].Find("Gore").GetComponent<SpriteRenderer>();
        ragdollGore[5] = ragdoll[7].Find("Gore").GetComponent<SpriteRenderer>();

        limbGore[0] = ragdollArmLimb.Find("Gore").GetComponent<SpriteRenderer>();
        limbGore[1] = ragdollFeetLimb.Find("Gore").GetComponent<SpriteRenderer>();

        boneGore[0] = ragdoll[2].Find("BoneArm").gameObject;
        boneGore[1] = ragdoll[4].Find("BoneArm").gameObject;
        boneGore[2] = ragdoll[6].Find("BoneLegs").gameObject;

        // The weapon gore sprite is a child of the weapon tip, so it follows the same point that
        // GetBodyPartHit uses for weapon blocks.
        weaponGoreTr = cTr.Find("Torso/UpperArmRight/LowerArmRight/HandRight/Weapon/WeaponTip/Gore");
        weaponGore = weaponGoreTr.GetComponent<SpriteRenderer>();
        ragdollWeaponTip = tr.Find("Weapon/WeaponTip").GetComponent<Transform>();
        ragdollWeaponGoreTr = tr.Find("Weapon/WeaponTip/Gore");
        ragdollWeaponGore = ragdollWeaponGoreTr.GetComponent<SpriteRenderer>();

        bleederTr = cTr.Find("Torso/Bleeder").GetComponent<Transform>();
        bleeder = bleederTr.GetComponent<ParticleSystem>();
        deathBleederTr = tr.Find("Torso/DeathBleeder").GetComponent<Transform>();
        deathBleeder = deathBleederTr.GetComponent<ParticleSystem>();

        bleederLimbTr[0] = tr.Find("BleederLimb").GetComponent<Transform>();
        bleederLimbTr[1] = tr.Find("BleederLimb2").GetComponent<Transform>();
        bleederLimb[0] = bleederLimbTr[0].GetComponent<ParticleSystem>();
        bleederLimb[1] = bleederLimbTr[1].GetComponent<ParticleSystem>();
	}

	/// <summary>
	/// Start runs after every Awake, so all cached references exist here. Clearing both weapon gore
	/// sprites means a fresh weapon shows no gore until IncreaseWeaponGore is called.
	/// </summary>
	private void Start()
	{
        weaponGore.sprite = null;
        ragdollWeaponGore.sprite = null;

        ToggleRagdoll(false, -1);
	}

    /// <summary>
    /// With toggle true, swaps the live character for the ragdoll at the same pose. _bodyPartHit is
    /// the raw index from the killing blow; a value of 3, 5, 6 or 7 severs that limb only if its
    /// gore level is already at least 1 from earlier hits. With toggle false, the index is ignored,
    /// as with the -1 passed from Start.
    /// </summary>
    public void ToggleRagdoll(bool toggle, int _bodyPartHit)
	{
        if (toggle)
		{
            go.SetActive(true);

            // Copies the current sprites and any existing gore overlays, so equipment and earlier
            // wounds carry over to the ragdoll.
            UpdateRagdollSprites();

            // Body parts
            for (int i = 0; i < ragdoll.Length; i++)
            {
                // The loop places parents before children: torso first, then each upper arm before
                // its forearm, and legs before feet. Setting a parent's world pose therefore never
                // drags an already placed child out of place.
                ragdoll[i].position = cBodyPart[i].position;
                ragdoll[i].rotation = cBodyPart[i].rotation;
            }
            // After the copy, the feet are straightened relative to the legs, whatever angle the
            // live feet had.
            ragdoll[7].localRotation = Quaternion.identity;

            // Weapon
            ragdollWeapon.position = cWeapon.position;
            ragdollWeapon.rotation = cWeapon.rotation;
            ragdollDroppable[0].enabled = true;
            ragdollDroppable[1].enabled = true;
            // The tip goes at the weapon's range along local y, shifted slightly left for
            // weaponType 2. Example: range 0.8 on type 2 gives (-0.1, 0.8, 0).
            Vector3 tipPos = Vector3.zero;
            tipPos.y = cMaster.cStats.range;
            if (cMaster.cStats.weaponType == 2)
            {
                tipPos.x = -0.1f;
            }
            ragdollWeaponTip.localPosition = tipPos;
            // GetWeaponGoreSprite clamps level 0 to the first sprite of the type's group, so the
            // ragdoll weapon gets a gore sprite even if IncreaseWeaponGore was never called.
            ragdollWeaponGore.sprite = GetWeaponGoreSprite();

            // Shield
            if (cMaster.GetHasShield()) 
            {
                ragdollShieldRb.simulated = true;
                ragdollShield.position = cShield.position;
                ragdollShield.rotation = cShield.rotation;
                // The collider radius is half the shield stat here, while DestroyShield uses 0.7
                // of it.
                ragdollShieldColl.radius = cMaster.cStats.shieldRadius * 0.5f;
                ragdollDroppable[2].enabled = true;
            }

            // Start position
            cTr.position = Vector2.up * 10f;

            // Arm/Leg limb
            if (_bodyPartHit > 2)
            {
                // For the left forearm, the shared arm limb takes the forearm and hand sprites and
                // gore, starts at the forearm's pose and is pushed up and against the facing
                // direction. Example with dir 1: force (-50, 50) and torque 5. The ragdoll forearm
                // itself is then hidden.
                if (_bodyPartHit == 3 && bodyPartGoreLevel[2] >= 1)
                {
                    ragdollArmLimbGo.SetActive(true);
                    ragdollFeetLimbGo.SetActive(false);
                    boneGore[0].SetActive(true);

                    limbSr[0].sprite = sr[3].sprite;
                    limbSr[1].sprite = sr[10].sprite;
                    limbGore[0].sprite = bodyPartGore[2].sprite;

                    ragdollArmLimb.position = ragdoll[3].position;
                    ragdollArmLimb.rotation = ragdoll[3].rotation;
                    ragdollArmLimbRb.AddForce(new Vector2(cMaster.cMotor.dir * -50f, 50f));
                    ragdollArmLimbRb.AddTorque(cMaster.cMotor.dir * 5f);

                    // Bleeder 0 goes 0.33 below the upper arm's origin, turned 180 degrees to
                    // point down the stump; bleeder 1 sits at the limb's origin.
                    ragdoll[3].gameObject.SetActive(false);
                    bleederLimbTr[0].parent = ragdoll[2];
                    bleederLimbTr[0].localPosition = Vector3.up * -0.33f;
                    bleederLimbTr[0].localRotation = Quaternion.Euler(new Vector3(0, 0, 180));

                    bleederLimbTr[1].parent = ragdollArmLimb;
                    bleederLimbTr[1].localPosition = Vector3.zero;
                    bleederLimbTr[1].localRotation = Quaternion.identity;

                    ragdollDroppable[3].enabled = true;
                }
                else if (_bodyPartHit == 5 && bodyPartGoreLevel[3] >= 1)
                {
                    // Same as the left arm, using the right forearm, the right hand and gore slot
                    // 3.
                    ragdollArmLimbGo.SetActive(true);
                    ragdollFeetLimbGo.SetActive(false);
                    boneGore[1].SetActive(true);

                    limbSr[0].sprite = sr[5].sprite;
                    limbSr[1].sprite = sr[11].sprite;
                    limbGore[0].sprite = bodyPartGore[3].sprite;

                    ragdollArmLimb.position = ragdoll[5].position;
                    ragdollArmLimb.rotation = ragdoll[5].rotation;
                    ragdollArmLimbRb.AddForce(new Vector2(cMaster.cMotor.dir * -50f, 50f));
                    ragdollArmLimbRb.AddTorque(cMaster.cMotor.dir * 5f);

                    ragdoll[5].gameObject.SetActive(false);
                    bleederLimbTr[0].parent = ragdoll[4];
                    bleederLimbTr[0].localPosition = Vector3.up * -0.33f;
                    bleederLimbTr[0].localRotation = Quaternion.Euler(new Vector3(0, 0, 180));

                    bleederLimbTr[1].parent = ragdollArmLimb;
                    bleederLimbTr[1].localPosition = Vector3.zero;
                    bleederLimbTr[1].localRotation = Quaternion.identity;

                    ragdollDroppable[3].enabled = true;
                }
                else if ((_bodyPartHit == 6 && bodyPartGoreLevel[4] >= 1) || (_bodyPartHit == 7 && bodyPartGoreLevel[5] >= 1))
                {
                    // A legs hit (6) and a feet hit (7) both detach only the feet. The feet limb
                    // copies the feet and shoe sprites and gore slot 5, takes the feet pose, gets
                    // no force, and the stump bleeder goes on the legs.
                    ragdollArmLimbGo.SetActive(false);
                    ragdollFeetLimbGo.SetActive(true);
                    boneGore[2].SetActive(true);

                    limbSr[2].sprite = sr[7].sprite;
                    limbSr[3].sprite = sr[15].sprite;
                    limbGore[1].sprite = bodyPartGore[5].sprite;

                    ragdollFeetLimb.position = ragdoll[7].position;
                    ragdollFeetLimb.rotation = ragdoll[7].rotation;

                    ragdoll[7].gameObject.SetActive(false);
                    bleederLimbTr[0].parent = ragdoll[6];
                    bleederLimbTr[0].localPosition = Vector3.up * -0.33f;
                    bleederLimbTr[0].localRotation = Quaternion.Euler(new Vector3(0, 0, 180));

                    bleederLimbTr[1].parent = ragdollFeetLimb;
                    bleederLimbTr[1].localPosition = Vector3.zero;
                    bleederLimbTr[1].localRotation = Quaternion.identity;

                    ragdollDroppable[4].enabled = true;
                }
                else
                {
                    ragdollArmLimbGo.SetActive(false);
                    ragdollFeetLimbGo.SetActive(false);
                }
            }
            else
            {
                ragdollArmLimbGo.SetActive(false);
                ragdollFeetLimbGo.SetActive(false);
            }
        }
		else
		{            
            // Turns off any bones and droppables a death enabled, then hides the whole ragdoll.
            foreach (var obj in boneGore)
            {
                obj.SetActive(false);
            }
            foreach (var obj in ragdollDroppable)
            {
                obj.enabled = false;
            }

            go.SetActive(false);
		}
	}

    /// <summary>
    /// Copies sprites index for index from the character's sprite source. Slot 12, the shield, is
    /// refreshed only while an intact shield is held, so the broken sprite set by DestroyShield
    /// stays.
    /// </summary>
    public void UpdateRagdollSprites()
    {
        for (int i = 0; i < sr.Length; i++)
        {
            if (i != 12)
            {
                sr[i].sprite = cMaster.cSprites.GetCharacterSprite(i);
                continue;
            }

            if (cMaster.GetHasShield() && !cMaster.shieldDestroyed)
            {
                sr[i].sprite = cMaster.cSprites.GetCharacterSprite(i);
            }
        }

        // ragdollGore and bodyPartGore share slot order. Only slots with a level above 0 are
        // copied; the others keep whatever they had.
        for (int i = 0; i < ragdollGore.Length; i++)
        {
            if (bodyPartGoreLevel[i] > 0)
            {
                ragdollGore[i].sprite = bodyPartGore[i].sprite;
            }
        }
    }

	/// <summary>
	/// Only hit types above 1 leave marks; lower values do nothing. Upper-arm hits (2 left, 4
	/// right) are redirected. Random.Range(0, 3) returns 0, 1 or 2, so two times in three the torso
	/// (0) takes the hit and one time in three the forearm below it (3 or 5).
	/// </summary>
	public void GetHit(int _bodyPartHit)
	{
        if (cMaster.lastHitType > 1)
        {
            if (_bodyPartHit == 2)
            {
                int _rand = Random.Range(0, 3);
                if (_rand < 2)
                {
                    _bodyPartHit = 0;
                }
                else
                {
                    _bodyPartHit = 3;
                }
            }
            else if (_bodyPartHit == 4)
            {
                int _rand = Random.Range(0, 3);
                if (_rand < 2)
                {
                    _bodyPartHit = 0;
                }
                else
                {
                    _bodyPartHit = 5;
                }
            }

            // Maps the body-part index to a gore slot: 0 and 1 keep their number, 3 becomes 2, 5
            // becomes 3, 6 becomes 4 and 7 becomes 5. The bleeder goes 0.2 up the torso, onto the
            // head's centre, or 0.3 down the part's local up axis.
            if (_bodyPartHit == 0)
            {
                AddCharacterGore(0);
                bleederTr.position = cBodyPart[0].position + cBodyPart[0].up * 0.2f;
            }
            else if (_bodyPartHit == 1)
            {
                AddCharacterGore(1);
                bleederTr.position = cBodyPart[1].position;
            }
            else if (_bodyPartHit == 3)
            {
                AddCharacterGore(2);
                bleederTr.position = cBodyPart[3].position + cBodyPart[3].up * -0.3f;
            }
            else if (_bodyPartHit == 5)
            {
                AddCharacterGore(3);
                bleederTr.position = cBodyPart[5].position + cBodyPart[5].up * -0.3f;
            }
            else if (_bodyPartHit == 6)
            {
                AddCharacterGore(4);
                bleederTr.position = cBodyPart[6].position + cBodyPart[6].up * -0.3f;
            }
            else if (_bodyPartHit == 7)
            {
                AddCharacterGore(5);
                bleederTr.position = cBodyPart[7].position + cBodyPart[7].up * -0.3f;
            }

            // Weapon (-1) and shield (-2) blocks match no branch above and skip the bleeder. Clear
            // removes existing particles before Play, so every hit starts a fresh burst.
            if (_bodyPartHit > -1)
            {
                bleederTr.localRotation = Quaternion.Euler(bleederRot);
                bleeder.Clear();
                bleeder.Play();
            }
        }
    }

    /// <summary>
    /// Shows the ragdoll first, using the raw hit index, so severing depends on gore levels from
    /// earlier hits, before this blow's gore is added. Launch velocity starts from the enemy's
    /// rigidbody velocity, with x clamped to 2..10 in the facing direction and y to 2..10. Example:
    /// enemy velocity (0.5, -3) facing right gives (2, 2).
    /// </summary>
    public void Die(int _bodyPartHit)
	{
        ToggleRagdoll(true, _bodyPartHit);

        Vector2 velocity = cMaster.enemy.GetRbVelocity();
        if (cMaster.cMotor.dir > 0)
        {
            velocity.x = Mathf.Clamp(velocity.x, 2, 10);
        }
        else
        {
            velocity.x = Mathf.Clamp(velocity.x, -10, -2);
        }
        velocity.y = Mathf.Clamp(velocity.y, 2, 10);

        // Same two-in-three torso redirect as GetHit. It runs after ToggleRagdoll, so a redirected
        // upper-arm hit never severs the forearm.
        if (_bodyPartHit == 2)
        {
            int _rand = Random.Range(0, 3);
            if (_rand < 2)
            {
                _bodyPartHit = 0;
            }
            else
            {
                _bodyPartHit = 3;
            }
        }
        else if (_bodyPartHit == 4)
        {
            int _rand = Random.Range(0, 3);
            if (_rand < 2)
            {
                _bodyPartHit = 0;
            }
            else
            {
                _bodyPartHit = 5;
            }
        }

        // Gore goes onto the ragdoll renderers through AddRagdollGore, and the death bleeder is
        // placed at the same offsets GetHit uses. For -1 or -2, no gore is added and the bleeder
        // plays from its current placement.
        if (_bodyPartHit == 0)
        {
            AddRagdollGore(0);
            deathBleederTr.position = ragdoll[0].position + ragdoll[0].up * 0.2f;
        }
        else if (_bodyPartHit == 1)
        {
            AddRagdollGore(1);
            deathBleederTr.position = ragdoll[1].position;
        }
        else if (_bodyPartHit == 3)
        {
            AddRagdollGore(2);
            deathBleederTr.position = ragdoll[3].position + ragdoll[3].up * -0.3f;
        }
        else if (_bodyPartHit == 5)
        {
            AddRagdollGore(3);
            deathBleederTr.position = ragdoll[5].position + ragdoll[5].up * -0.3f;
        }
        else if (_bodyPartHit == 6)
        {
            AddRagdollGore(4);
            deathBleederTr.position = ragdoll[6].position + ragdoll[6].up * -0.3f;
        }
        else if (_bodyPartHit == 7)
        {
            AddRagdollGore(5);
            deathBleederTr.position = ragdoll[7].position + ragdoll[7].up * -0.3f;
        }            

        deathBleederTr.localRotation = Quaternion.Euler(deathBleederRot);
        deathBleeder.Clear();
        deathBleeder.Play();

        // The character's own velocity is added to the clamped enemy velocity and the sum, times
        // 20, pushes the torso. The arms and weapon get torques against the facing direction.
        Vector2 finalVelocity = velocity + cMaster.GetRbVelocity();
        ragdollRb[0].AddForce(finalVelocity * 20);
        ragdollRb[2].AddTorque(-10 * cMaster.cMotor.dir);
        ragdollRb[3].AddTorque(-10 * cMaster.cMotor.dir);
        ragdollRb[4].AddTorque(-2 * cMaster.cMotor.dir);
        ragdollRb[5].AddTorque(-2 * cMaster.cMotor.dir);
        ragdollWeaponRb.AddForce(new Vector2(10 * cMaster.cMotor.dir, 25));
        ragdollWeaponRb.AddTorque(-2 * cMaster.cMotor.dir);

        // Hits on the upper body, including blocks (-1 and -2), spin the torso one way; legs and
        // feet hits spin it the other.
        if (_bodyPartHit < 6)
        {
            ragdollRb[0].AddTorque(-30 * cMaster.cMotor.dir);
        }
        else
        {
            ragdollRb[0].AddTorque(30 * cMaster.cMotor.dir);
        }

        // A held shield is thrown. With no shield and none destroyed, the ragdoll shield is
        // hidden. A destroyed shield was already set loose by DestroyShield and is left alone.
        if (cMaster.GetHasShield())
        {
            ragdollShieldRb.AddForce(new Vector2(1 * cMaster.cMotor.dir, 20));
            ragdollShieldRb.AddTorque(0.5f * cMaster.cMotor.dir);
        }
        else if (!cMaster.shieldDestroyed)
        {
            ragdollShield.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Unparents the ragdoll shield first, so it stays active and simulated while the ragdoll root
    /// is inactive. It is then placed at the live shield, which is hidden, and its collider uses
    /// 0.7 of the shield radius. The broken sprite goes into slot 12, which UpdateRagdollSprites
    /// does not overwrite while no intact shield is held.
    /// </summary>
    public void DestroyShield()
    {
        ragdollShield.parent = null;
        ragdollShield.gameObject.SetActive(true);

        ragdollShieldRb.simulated = true;
        ragdollShield.position = cShield.position;
        ragdollShield.rotation = cShield.rotation;
        ragdollShieldColl.radius = cMaster.cStats.shieldRadius * 0.7f;
        cShield.gameObject.SetActive(false);

        sr[12].sprite = cMaster.cSprites.GetBrokenShieldSprite();
        ragdollDroppable[2].enabled = true;
    }

    /// <summary>
    /// Raises the slot's level by one, capped at the last index of its sprite array, then shows
    /// that sprite on the live body. Example with goreTorso length 3: successive hits give levels
    /// 1, 2, 2. Both forearm slots use goreHand.
    /// </summary>
    private void AddCharacterGore(int _bodyPart)
	{
        if (_bodyPart == 0)
        {
            if (bodyPartGoreLevel[_bodyPart] < ItemManager.instance.goreTorso.Length - 1)
            {
                bodyPartGoreLevel[_bodyPart] += 1;
            }
            bodyPartGore[_bodyPart].sprite = ItemManager.instance.goreTorso[bodyPartGoreLevel[_bodyPart]];
        }
        else if (_bodyPart == 1)
        {
            if (bodyPartGoreLevel[_bodyPart] < ItemManager.instance.goreHead.Length - 1)
            {
                bodyPartGoreLevel[_bodyPart] += 1;
            }
            bodyPartGore[_bodyPart].sprite = ItemManager.instance.goreHead[bodyPartGoreLevel[_bodyPart]];
        }
        else if (_bodyPart == 2)
        {
            if (bodyPartGoreLevel[_bodyPart] < ItemManager.instance.goreHand.Length - 1)
            {
                bodyPartGoreLevel[_bodyPart] += 1;
            }
            bodyPartGore[_bodyPart].sprite = ItemManager.instance.goreHand[bodyPartGoreLevel[_bodyPart]];
		}			
        else if (_bodyPart == 3)
        {
            if (bodyPartGoreLevel[_bodyPart] < ItemManager.instance.goreHand.Length - 1)
            {
                bodyPartGoreLevel[_bodyPart] += 1;
            }
            bodyPartGore[_bodyPart].sprite = ItemManager.instance.goreHand[bodyPartGoreLevel[_bodyPart]];
		}			
        else if (_bodyPart == 4)
        {
            if (bodyPartGoreLevel[_bodyPart] < ItemManager.instance.goreLegs.Length - 1)
            {
                bodyPartGoreLevel[_bodyPart] += 1;
            }
            bodyPartGore[_bodyPart].sprite = ItemManager.instance.goreLegs[bodyPartGoreLevel[_bodyPart]];
		}			
        else if (_bodyPart == 5)
        {
            if (bodyPartGoreLevel[_bodyPart] < ItemManager.instance.goreFeet.Length - 1)
            {
                bodyPartGoreLevel[_bodyPart] += 1;
            }
            bodyPartGore[_bodyPart].sprite = ItemManager.instance.goreFeet[bodyPartGoreLevel[_bodyPart]];
		}			
    }

   /// <summary>
   /// Sets the level straight to 2 whenever it is below the array's last index, instead of adding
   /// one, and writes only to the ragdoll renderer. The level stays changed in bodyPartGoreLevel.
   /// Example with length 3: level 0 or 1 becomes 2, and 2 stays. Each array read here needs at
   /// least three entries for index 2 to exist.
   /// </summary>
   private void AddRagdollGore(int _bodyPart)
	{
        if (_bodyPart == 0)
        {
            if (bodyPartGoreLevel[_bodyPart] < ItemManager.instance.goreTorso.Length - 1)
            {
                bodyPartGoreLevel[_bodyPart] = 2;
            }
            ragdollGore[_bodyPart].sprite = ItemManager.instance.goreTorso[bodyPartGoreLevel[_bodyPart]];
        }
        else if (_bodyPart == 1)
        {
            if (bodyPartGoreLevel[_bodyPart] < ItemManager.instance.goreHead.Length - 1)
            {
                bodyPartGoreLevel[_bodyPart] = 2;
            }
            ragdollGore[_bodyPart].sprite = ItemManager.instance.goreHead[bodyPartGoreLevel[_bodyPart]];
        }
        else if (_bodyPart == 2)
        {
            if (bodyPartGoreLevel[_bodyPart] < ItemManager.instance.goreHand.Length - 1)
            {
                bodyPartGoreLevel[_bodyPart] = 2;
            }
            ragdollGore[_bodyPart].sprite = ItemManager.instance.goreHand[bodyPartGoreLevel[_bodyPart]];
		}			
        else if (_bodyPart == 3)
        {
            if (bodyPartGoreLevel[_bodyPart] < ItemManager.instance.goreHand.Length - 1)
            {
                bodyPartGoreLevel[_bodyPart] = 2;
            }
            ragdollGore[_bodyPart].sprite = ItemManager.instance.goreHand[bodyPartGoreLevel[_bodyPart]];
		}			
        else if (_bodyPart == 4)
        {
            if (bodyPartGoreLevel[_bodyPart] < ItemManager.instance.goreLegs.Length - 1)
            {
                bodyPartGoreLevel[_bodyPart] = 2;
            }
            ragdollGore[_bodyPart].sprite = ItemManager.instance.goreLegs[bodyPartGoreLevel[_bodyPart]];
		}			
        else if (_bodyPart == 5)
        {
            if (bodyPartGoreLevel[_bodyPart] < ItemManager.instance.goreFeet.Length - 1)
            {
                bodyPartGoreLevel[_bodyPart] = 2;
            }
            ragdollGore[_bodyPart].sprite = ItemManager.instance.goreFeet[bodyPartGoreLevel[_bodyPart]];
		}			
    }

    /// <summary>
    /// Ranges from 0 to 3, where 0 means no blood yet. IncreaseWeaponGore stops at 3 and refreshes
    /// only the live weapon's sprite.
    /// </summary>
    private int weaponGoreLevel = 0;

    public void IncreaseWeaponGore()
	{
        if (weaponGoreLevel < 3)
        {
            weaponGoreLevel++;
            weaponGore.sprite = GetWeaponGoreSprite();
        }
    }

    /// <summary>
    /// goreWeapon holds three stages per weapon type: type 0 uses entries 0 to 2, type 1 uses 3 to
    /// 5, and any other type uses 6 to 8. The clamp maps levels 0 and 1 both to the group's first
    /// entry. Example: type 1 at level 3 gives 3 + 3 - 1 = 5.
    /// </summary>
    private Sprite GetWeaponGoreSprite()
	{
        if (cMaster.cStats.weaponType == 0)
        {
            return ItemManager.instance.goreWeapon[Mathf.Clamp(weaponGoreLevel - 1, 0, 2)];
        }
        else if (cMaster.cStats.weaponType == 1)
        {
            return ItemManager.instance.goreWeapon[Mathf.Clamp(3 + weaponGoreLevel - 1, 3, 5)];
        }
        else
        {
            return ItemManager.instance.goreWeapon[Mathf.Clamp(6 + weaponGoreLevel - 1, 6, 8)];
        }        
    }

    /// <summary>
    /// Picks the nearest of the eight live parts by squared distance, then lets the weapon tip (-1)
    /// and the shield (-2) override it. The starting threshold is 20000, the squared length of
    /// (100, 100), so if no part is within about 141 units the result stays at the torso (0).
    /// </summary>
    public int GetBodyPartHit(Vector2 _hitPos)
	{
        int bodyPartHit = 0;
        float dist = (Vector2.one * 100f).sqrMagnitude;
        Vector2 pos = Vector2.zero;
        for (int i = 0; i < cBodyPart.Length; i++)
        {            
            pos = cBodyPart[i].position;
            if ((pos - _hitPos).sqrMagnitude < dist)
            {
                bodyPartHit = i;
                dist = (pos - _hitPos).sqrMagnitude;
            }
        }

        // From here on, distances are compared as the square of squared distance, that is the
        // fourth power of distance. The nearest part's value is squared to match.
        dist *= dist;

        if (cMaster.cMotor.CanWeaponBlock())
        {
            pos = cWeaponTip.position;
            float offset = 0.2f;
            if (cMaster.IsBlocking())
            {
                offset += 0.1f;
            }
            // The weapon wins when its fourth-power distance minus the offset (0.2, or 0.3 while
            // blocking) is below the part's value. Example: a part at 0.5 gives 0.0625, and a tip
            // at 0.6 gives 0.1296 - 0.2 = -0.0704, so -1 is chosen. The stored value subtracts 0.2
            // even while blocking.
            if ((pos - _hitPos).sqrMagnitude * (pos - _hitPos).sqrMagnitude - offset < dist)
            {
                bodyPartHit = -1;
                dist = (pos - _hitPos).sqrMagnitude * (pos - _hitPos).sqrMagnitude - 0.2f;
            }
        }
        
        if (cMaster.GetHasShield())
        {
            pos = cShield.position;
            float cShieldRadius = cMaster.cStats.shieldRadius;
            if (cMaster.IsBlocking())
            {
                cShieldRadius += 0.1f;
            }
            // The shield test runs last, against the value left by the weapon test, so a passing
            // shield test overrides the weapon. The test subtracts twice the radius, and the
            // radius grows by 0.1 while blocking; the stored value subtracts the radius once.
            if ((pos - _hitPos).sqrMagnitude * (pos - _hitPos).sqrMagnitude - (cShieldRadius * 2) < dist)
            {
                bodyPartHit = -2;
                dist = (pos - _hitPos).sqrMagnitude * (pos - _hitPos).sqrMagnitude - cShieldRadius;
            }
        }

        // A feet result becomes legs one time in three, since Random.Range(0, 3) yields 0, 1 or 2.
        if (bodyPartHit == 7 && Random.Range(0, 3) == 0)
        {
            bodyPartHit = 6;
        }
        
        return bodyPartHit;
    }

    /// <summary>
    /// Places both weapon gore sprites, live and ragdoll, at the offset for the current weaponType,
    /// which must be 0, 1 or 2.
    /// </summary>
    public void SetWeaponGorePos()
	{
        weaponGoreTr.localPosition = weaponGorePos[cMaster.cStats.weaponType];
        ragdollWeaponGoreTr.localPosition = weaponGorePos[cMaster.cStats.weaponType];

    }
}
