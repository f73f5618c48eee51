/*
 * Sets up and runs a single arcade battle between the saved player build and a randomized enemy.
 * Awake caches scene objects found by type or by the names "UICamera", "P1" and "P2". Start sets
 * game mode 1, builds both gladiators and hands them to BattleMaster, has BattleMaster spawn them
 * and start the fight, then subscribes to its arcadeBattleEnd event. When that event fires, a
 * coroutine stores the player's health, plays a slow-motion winner moment, applies health recovery
 * and hides the HUD. GameMaster.instance.aPlayerStats carries the player's build and health from
 * one battle to the next.
 */
using UnityEngine;
using System.Collections;

public class ArcadeGameMode : MonoBehaviour {

	GameMaster gm;
	ArenaMaster arenaMaster;
	BattleMaster battleMaster;
	BattleCamera battleCam;
	Camera uiCam;
	CareerAchievements careerAchievements;

	CharacterMaster player, enemy;

	/// <summary>
	/// The lookups run in Awake so Start, which runs after every Awake in the scene, can use them;
	/// if "P1", "P2" or "UICamera" is missing, Find returns null and the GetComponent call throws.
	/// </summary>
	void Awake() {
		gm = FindObjectOfType<GameMaster>();
		arenaMaster = FindObjectOfType<ArenaMaster>();
		battleMaster = FindObjectOfType<BattleMaster>();
		battleCam = FindObjectOfType<BattleCamera>();
		uiCam = GameObject.Find("UICamera").GetComponent<Camera>();

		player = GameObject.Find ("P1").GetComponent<CharacterMaster>();
        enemy = GameObject.Find("P2").GetComponent<CharacterMaster>();
	}

	// Use this for initialization
	void Start () {
		//set the game mode
		GameMaster.instance.gameMode = 1;

		//set up the player and a random enemy
		AssignPlayerGladiator();
		AssignEnemyGladiator();

		//spawn the gladiators!
		battleMaster.SpawnGladiators();

		//start the match!
		battleMaster.StartBattle();

		//listen for the result of matchend!
		battleMaster.arcadeBattleEnd += OnArcadeBattleEnd;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Health is clamped to 1..100, so a stored 0 enters as 1 and 150 enters as 100; strength is
	/// always 9, and each saved equipment index goes to its matching Equip call.
	/// </summary>
	public void AssignPlayerGladiator() {
		//set player stats and apply stats to BattleMaster's T1 as back-up
		player.cStats.health = Mathf.Clamp (GameMaster.instance.aPlayerStats.health, 1, 100);
		player.cStats.strength = 9;

		player.EquipArmor(GameMaster.instance.aPlayerStats.armor);
		player.EquipHelmet(GameMaster.instance.aPlayerStats.helmet);
		player.EquipGloves(GameMaster.instance.aPlayerStats.gloves);
		player.EquipWeapon(GameMaster.instance.aPlayerStats.weapon);
		player.EquipShield(GameMaster.instance.aPlayerStats.shield);
		player.EquipPants(GameMaster.instance.aPlayerStats.pants);
		player.EquipShoes(GameMaster.instance.aPlayerStats.shoes);
		// Reads the weapon, shield and armor indices in cStats to fill melee, range, shield and
		// armor values, so it runs after the Equip calls.
		player.cStats.UpdateMeleeAndArmorStats();

		//give character stats to battlemaster
		battleMaster.AssignTeamOneGladiator(true);
	}

	/// <summary>
	/// Random.Range on ints excludes the upper bound, so with 3 races the race is 0, 1 or 2, and
	/// with 4 armors the index is 0..3.
	/// </summary>
	public void AssignEnemyGladiator() {
		//randomize character
		enemy.cStats.health = 100;
		int race = UnityEngine.Random.Range(0, ItemManager.instance.races);
		enemy.cStats.race = race;

		//assign randomized stats
		enemy.cStats.name = ItemManager.instance.GetRandomName(race);
		//set stats based on race
		enemy.cStats.strength = ItemManager.instance.GetStrength(race);
		enemy.cStats.endurance = ItemManager.instance.GetEndurance(race);

		//pick sprites
		enemy.cStats.torso = ItemManager.instance.GetRandomBodyPart(race, 0);
		enemy.cStats.head = ItemManager.instance.GetRandomBodyPart(race, 1);
		enemy.cStats.upperArm = ItemManager.instance.GetRandomBodyPart(race, 2);
		enemy.cStats.lowerArm = ItemManager.instance.GetRandomBodyPart(race, 3);
		enemy.cStats.legs = ItemManager.instance.GetRandomBodyPart(race, 4);
		enemy.cStats.feet = ItemManager.instance.GetRandomBodyPart(race, 5);
		// Reads the race and part ids set just above, so it must come after them.
		enemy.cSprites.UpdateBodySprites();

		//pick armors and weapons
		enemy.cStats.armor = UnityEngine.Random.Range(0, ItemManager.instance.armor.Length);
		enemy.cStats.helmet = UnityEngine.Random.Range(0, ItemManager.instance.helmet.Length);
		enemy.cStats.gloves = UnityEngine.Random.Range(0, ItemManager.instance.gloves.Length);
		enemy.cStats.shield = UnityEngine.Random.Range(0, ItemManager.instance.shield.Length);
		enemy.cStats.weapon = UnityEngine.Random.Range(0, ItemManager.instance.weapon.Length);
		enemy.cStats.pants = UnityEngine.Random.Range(0, ItemManager.instance.pants.Length);
		enemy.cStats.shoes = UnityEngine.Random.Range(0, ItemManager.instance.shoes.Length);

		//apply armor sprites, weapons
		enemy.EquipArmor(enemy.cStats.armor);
		enemy.EquipHelmet(enemy.cStats.helmet);
		enemy.EquipGloves(enemy.cStats.gloves);
		enemy.EquipWeapon(enemy.cStats.weapon);
		enemy.EquipShield(enemy.cStats.shield);
		enemy.EquipPants(enemy.cStats.pants);
		enemy.EquipShoes(enemy.cStats.shoes);
		// Recomputes the enemy's combat values from the indices rolled above before BattleMaster
		// takes the stats.
		enemy.cStats.UpdateMeleeAndArmorStats();

		//give character stats to battlemaster
		battleMaster.AssignTeamTwoGladiator(false);
	}

	/// <summary>
	/// Wraps the coroutine so the end sequence can wait across frames; a _winner of 1 means the
	/// player won, and any other value counts as an enemy win.
	/// </summary>
	public void OnArcadeBattleEnd(int _winner) {
		StartCoroutine(OnArcadeBattleEndEnum(_winner));
	}

	IEnumerator OnArcadeBattleEndEnum(int _winner) {
		battleCam.RestCamera();
		// Saves the health left at the end, clamped so a knocked-out player (health 0) is stored
		// as 1.
		GameMaster.instance.aPlayerStats.health = Mathf.Clamp (player.cStats.health, 1, 100);
		yield return new WaitForSeconds(0.2f);

		yield return new WaitForFixedUpdate();

		// WaitForSeconds uses scaled time, so at 0.1 the 0.3 s wait below lasts about 3 real
		// seconds.
		Time.timeScale = 0.1f;

		if (_winner == 1) {
			player.WonBattle();
		} else {
			enemy.WonBattle();
		}

		//apply slo-mo for display effect
		yield return new WaitForSeconds(0.3f);

		Time.timeScale = 1f;

		//calculate health recovery
		if (_winner == 1) {
			// A win adds 30 capped at 100: 85 becomes 100 and 40 becomes 70; a loss resets to 100.
			GameMaster.instance.aPlayerStats.health += 30;
			if (GameMaster.instance.aPlayerStats.health > 100) {
				GameMaster.instance.aPlayerStats.health = 100;
			}
		} else {
			GameMaster.instance.aPlayerStats.health = 100;
		}


		// Real-time pause before the end menu and hiding the HUD.
		yield return new WaitForSeconds(2f);

		ArcadeBattleEndedMenu();
		battleMaster.ToggleHUD(false);
	}

	void ArcadeBattleEndedMenu() {
		Debug.Log ("Arcade Battle Ended!");
	}
}
