using UnityEngine;

/// <summary>
/// Holds the IDs that index ItemManager's tables and the combat values derived from them.
/// </summary>
public class CharacterStats : MonoBehaviour {

	CharacterMaster cMaster;
	CharacterMotor cMotor;
	CharacterSprites cSprites;

	public int race;

	public string name;
	public int strength, endurance, stamina;

	/// <summary>
	/// These are indices into ItemManager arrays. Out-of-range values throw in
	/// UpdateMeleeAndArmorStats and in the sprite lookups.
	/// </summary>
	public int torso, head, upperArm, lowerArm, legs, feet, armor, helmet,
		gloves, shield, weapon, weaponType, pants, shoes;

	public int health, melee, shieldHealth;
	public float range, shieldRadius;

	public int headArmor;

	public int torsoArmor;

	public int handArmor;

	public int legArmor;

	public int feetArmor;


	// Use this for initialization
	void Awake () {
		//pull components
		cMaster = GetComponent<CharacterMaster>();
		cMotor = GetComponent<CharacterMotor>();
		cSprites = GetComponent<CharacterSprites>();
	}

	public void PasteCharacterStats(CharacterStats pastedStats) {
		race = pastedStats.race;

		name = pastedStats.name;
		strength = pastedStats.strength;
		endurance = pastedStats.endurance;
		stamina = pastedStats.stamina;

		torso = pastedStats.torso;
		head = pastedStats.head;
		upperArm = pastedStats.upperArm;
		lowerArm = pastedStats.lowerArm;
		legs = pastedStats.legs;
		feet = pastedStats.feet;
		armor = pastedStats.armor;
		helmet = pastedStats.helmet;
		gloves = pastedStats.gloves;
		shield = pastedStats.shield;
		weapon = pastedStats.weapon;
		weaponType = pastedStats.weaponType;
		pants = pastedStats.pants;
		shoes = pastedStats.shoes;
	}

	/// <summary>
	/// Must run after any equipment ID changes, or the combat values stay stale.
	/// </summary>
	public void UpdateMeleeAndArmorStats() {
		melee = ItemManager.instance.weapon[weapon].melee;
		range = ItemManager.instance.weapon[weapon].range;

		shieldHealth = ItemManager.instance.shield[shield].health;
		shieldRadius = ItemManager.instance.shield[shield].radius;
		headArmor = ItemManager.instance.helmet[helmet].armor;
		torsoArmor = ItemManager.instance.armor[armor].armor;
		handArmor = ItemManager.instance.gloves[gloves].armor;
		legArmor = ItemManager.instance.pants[pants].armor;
		feetArmor = ItemManager.instance.shoes[shoes].armor;
	}

	/// <summary>
	/// Returns -1 for no damage, 0 light, 1 damaged, 2 major, 3 knockout and 4 destructive
	/// knockout. Part -2 is the shield and -1 is a miss.
	/// </summary>
	public int TryDamage(int _attType, float _attVel, int _bodyPartHit, int _damage, int _oppStrength) {
		//return reactions based on: ignore, light dmg, big dmg, fall down, stagger, and knockout

		//combine int attack quality into a multiplier
		float _multiplier = 1;

		//combine damage natural velocity and velocity relative to enemy
		_multiplier += _attVel + cMotor.rb.velocity.x * (-cMotor.dir) * 0.1f;

		//raise damage slightly for special attack
		if (_attType == 1) {
			_multiplier += 0.5f;
		}

		//auto-randomize left and right
		if (_bodyPartHit == 2) {
			int i = Random.Range(0, 3);
			if (i < 2) {_bodyPartHit = 0;}
			else {_bodyPartHit = 3;}
		} else if (_bodyPartHit == 4) {
			int i = Random.Range(0, 3);
			if (i < 2) {_bodyPartHit = 0;}
			else {_bodyPartHit = 5;}
		}

		//check attk areas for damage mods
		if (_bodyPartHit == -2) {
			//hit the shield!
			_multiplier += (_oppStrength - endurance) * 0.2f;
			// Shield hits deal no body damage. Only the shield loses health.
			DamageShield(Mathf.RoundToInt(_damage * _multiplier));
			_damage = 0;
		} else if (_bodyPartHit == -1) {
			//attack whiffed...
			_damage = 0;
		} else if (_bodyPartHit == 0) {
			//main body is a solid hit
			_multiplier += 0.1f;
			_damage = CalculateDamage(_multiplier, _damage, torsoArmor, _oppStrength, endurance);
		} else if (_bodyPartHit == 1) {
			//head is a major hit
			_multiplier += 0.2f;
			_damage = CalculateDamage(_multiplier, _damage, headArmor, _oppStrength, endurance);
		} else if (_bodyPartHit == 3 || _bodyPartHit == 5) {
			//hand is minor, also used for weapons
			_multiplier -= 0.1f;
			_damage = CalculateDamage(_multiplier, _damage, handArmor, _oppStrength, endurance);
		} else if (_bodyPartHit == 6) {
			//legs also a solid hit
			_damage = CalculateDamage(_multiplier, _damage, legArmor, _oppStrength, endurance);
		} else if (_bodyPartHit == 7) {
			//feet also minor
			_multiplier -= 0.2f;
			_damage = CalculateDamage(_multiplier, _damage, feetArmor, _oppStrength, endurance);
		}

		//check for destructive blows
		if (_damage > 0) {
			bool dead = false;
			// The destructive chance is between 1/30 and 10/30. For example, strength 9 against
			// endurance 5 gives 5/30.
			if (Random.Range(0, 30) < Mathf.Clamp((_oppStrength+1 - endurance), 1, 10)) {
				dead = true;
				_damage += Random.Range(8, 12);
			}
			
			//make sure damage is a good value
			_damage = Mathf.Clamp(_damage, 5, 50);
			
			//apply damage
			health -= _damage;
			cMaster.lastDmgTaken = _damage;
			
			//check KO
			//0 means lightly damaged, 1 means damaged, 2 means major, 3 and 4 mean knockout
			if (health > 0) {
				if (_damage < 10){return 0;}
				else if (!dead) {return 1;}
				else return 2;
			} else {
				// Health is floored at 0, so it never shows a negative value.
				health = 0;
				if (!dead) {return 3;}
				else return 4;
			}
		} else {
			return -1;
		}
	}

	/// <summary>
	/// The result depends only on the multiplier times 10, clamped to 5-50. For example, 1.6 gives
	/// 16.
	/// </summary>
	private int CalculateDamage(float _multiplier, int _dmg, int _arm, int _str, int _end) {
		//10 is the base mid damage, result is clamped between 5 and 50
		int _mid = 10;
		float _carry = 0;

		//multiply damage by str/end and propensity
		_multiplier += (_str - _end)*0.2f;
		// More weapon damage than armor raises the multiplier by 0.1 per point.
		_multiplier += (_dmg - _arm)*0.1f;

		//adjust damage absorbed by this multiplier
		int _da = Mathf.RoundToInt((_dmg - _arm)*(0.1f)*(-_mid));
		cMaster.lastDmgAbsorbed = Mathf.Clamp(_da, 0, 99);

		//minor randomization
		int _rand = 0;
		_rand += Random.Range(-6, 7);
		_carry += _rand;

		//FINAL STEP: TOTAL AND...
		_carry = _mid * _multiplier;
		_carry = Mathf.Clamp(_carry, 5f, 50f);

		//return damage
		return Mathf.RoundToInt(_carry);
	}

	private void DamageShield(int _dmg) {
		//check blocking...
		if (cMotor.IsBlocking()) {
			// An active block cuts shield damage to a quarter. For example, 20 becomes 5.
			_dmg = Mathf.RoundToInt(_dmg * 0.25f);
		}

		//apply damage...
		shieldHealth -= _dmg;
		// At zero the shield is destroyed once. Health stays at 0 for later hits.
		if (shieldHealth <= 0) {
			shieldHealth = 0;
			cMaster.DestroyShield();
			SoundManager.instance.WoodBreak();
		} else {
			SoundManager.instance.HitWood();	
		}
	}

	public void RandomizeAll() {
		race = UnityEngine.Random.Range(0, ItemManager.instance.races);

		//set stats based on race
		strength = ItemManager.instance.GetStrength(race);
		endurance = ItemManager.instance.GetEndurance(race);

		//pick sprites
		torso = ItemManager.instance.GetRandomBodyPart(race, 0);
		head = ItemManager.instance.GetRandomBodyPart(race, 1);
		upperArm = ItemManager.instance.GetRandomBodyPart(race, 2);
		lowerArm = ItemManager.instance.GetRandomBodyPart(race, 3);
		legs = ItemManager.instance.GetRandomBodyPart(race, 4);
		feet = ItemManager.instance.GetRandomBodyPart(race, 5);

		//assign name
		name = ItemManager.instance.GetCharacterName(race, head);

		//pick armors and weapons
		armor = UnityEngine.Random.Range(0, ItemManager.instance.armor.Length);
		helmet = UnityEngine.Random.Range(0, ItemManager.instance.helmet.Length);
		gloves = UnityEngine.Random.Range(0, ItemManager.instance.gloves.Length);
		shield = UnityEngine.Random.Range(0, ItemManager.instance.shield.Length);
		weapon = UnityEngine.Random.Range(0, ItemManager.instance.weapon.Length);
		pants = UnityEngine.Random.Range(0, ItemManager.instance.pants.Length);
		shoes = UnityEngine.Random.Range(0, ItemManager.instance.shoes.Length);
	}

	public void GetOutfit(int o) {
		//cycle race to next
		race++;
		// Cycles through races 0-2, which assumes there are at least three.
		if (race > 2) {race = 0;}

		//assign name
		name = ItemManager.instance.GetRandomName(race);

		//set stats based on race
		strength = ItemManager.instance.GetStrength(race);
		endurance = ItemManager.instance.GetEndurance(race);

		//pick sprites
		torso = ItemManager.instance.GetRandomBodyPart(race, 0);
		head = ItemManager.instance.GetRandomBodyPart(race, 1);
		upperArm = ItemManager.instance.GetRandomBodyPart(race, 2);
		lowerArm = ItemManager.instance.GetRandomBodyPart(race, 3);
		legs = ItemManager.instance.GetRandomBodyPart(race, 4);
		feet = ItemManager.instance.GetRandomBodyPart(race, 5);

		//pick armors and weapons
		if (o == 0) {
			armor = 1;
			helmet = 1;
			gloves = 1;
			shield = 0;
			weapon = 0;
			pants = 1;
			shoes = 1;
		} else if (o == 1) {
			armor = 0;
			helmet = 2;
			gloves = 2;
			shield = 1;
			weapon = 1;
			pants = 2;
			shoes = 2;
		} else if (o == 2) {
			armor = 2;
			helmet = 1;
			gloves = 1;
			shield = 0;
			weapon = 0;
			pants = 1;
			shoes = 1;
		} else if (o == 3) {
			armor = 0;
			helmet = 2;
			gloves = 2;
			shield = 1;
			weapon = 1;
			pants = 3;
			shoes = 2;
		}
	}
}
