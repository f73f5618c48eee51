/*
 * Runs one career arena battle from setup to the results screen. Start loads the saved player
 * loadout onto P1, gives P2 a random race, body and gear, spawns both, runs the intro and
 * subscribes to the battle master's end event. When that event fires, a coroutine slows time for
 * the finishing moment, updates saved health and plays the victory or defeat title. It then opens
 * the results panel, where fame and gold count up and achievements appear one by one. Update reads
 * taps only after menuStage becomes 1, and the two buttons leave the scene.
 */
using UnityEngine;
using System.Collections;

public class CareerBattleMenus : MonoBehaviour {

	private GameMaster gm;
	private ArenaMaster arenaMaster;
	private BattleMaster battleMaster;
	private BattleCamera battleCam;
	private Camera uiCam;
	private CareerAchievements careerAchievements;
	
	private CharacterMaster player;
	private CharacterMaster enemy;
	
	//battle outcome
	private GameObject title;
	private Transform titleTr;
	private Animator titleAnim;
	
	//career battle menu
	private int menuStage;
	private GameObject careerBattleEnded;
	private Transform beBtnForward;
	private Transform beBtnQuit;
	
	private TextMesh cpFameText;
	private TextMesh cpGoldText;
	private Transform cpProgressBar;

	//menu touch detection
	private Touch touch;
    private RaycastHit2D hit;
	
	/// <summary>
	/// Everything is found by exact scene and child names, so if an object is renamed, Find returns
	/// null and the chained GetComponent call throws.
	/// </summary>
	void Awake () {
		gm = FindObjectOfType<GameMaster>();
		arenaMaster = FindObjectOfType<ArenaMaster>();
		battleMaster = FindObjectOfType<BattleMaster>();
		battleCam = FindObjectOfType<BattleCamera>();
		uiCam = GameObject.Find("UICamera").GetComponent<Camera>();
		player = GameObject.Find("P1").GetComponent<CharacterMaster>();
		enemy = GameObject.Find("P2").GetComponent<CharacterMaster>();
		
		title = transform.Find("Title").gameObject;
		titleTr = title.GetComponent<Transform>();
		titleAnim = title.GetComponent<Animator>();
		
		//career battle menu
		careerBattleEnded = transform.Find("CareerBattleEnded").gameObject;
		careerAchievements = careerBattleEnded.GetComponent<CareerAchievements>();
		beBtnForward = careerBattleEnded.GetComponent<Transform>().Find("Forward").GetComponent<Transform>();
		beBtnQuit = careerBattleEnded.GetComponent<Transform>().Find("Quit").GetComponent<Transform>();
		
		cpFameText = careerBattleEnded.transform.Find("FameText").GetComponent<TextMesh>();
		cpGoldText = careerBattleEnded.transform.Find("Gold").GetComponent<TextMesh>();
		// The bar's x scale is used as a 0 to 1 fill fraction of the fame level.
		cpProgressBar = careerBattleEnded.transform.Find("FameText/ProgressBarBG/ProgressBar").GetComponent<Transform>();

	}

	void Start () {

		AssignPlayerGladiator();
		AssignEnemyGladiator();
		
		battleMaster.SpawnGladiators();
		// The results panel and title start hidden and are only shown by the end-of-battle and
		// title methods.
		careerBattleEnded.SetActive(false);
		title.SetActive(false);
		
		StartCareerBattle();
		
		// This runs after StartCareerBattle, but that coroutine yields before
		// battleMaster.StartBattle, so the handler is attached before the battle can end.
		battleMaster.careerBattleEnd += OnCareerBattleEnd;
		
		GameMaster.instance.FadeIn(4f);
		
	} //start
	
	void Update () {
	
		if (menuStage == 1) {
			for (int i = 0; i < Input.touches.Length; i++) {
		        touch = Input.GetTouch(i);
		        if (touch.phase == TouchPhase.Began) {
		            // A raycast with a zero direction hits whatever 2D collider lies under the
		            // touch point; when nothing is hit, hit.transform is null and neither button
		            // matches.
		            hit = Physics2D.Raycast(uiCam.ScreenToWorldPoint(touch.position), Vector2.zero);
					
					if (menuStage == 1 && hit.transform == beBtnForward) {
						GameMaster.instance.ToMenuScene(0, 1);
					} else if (menuStage == 1 && hit.transform == beBtnQuit) {
						GameMaster.instance.ToMenuScene(-1, 0);
					}
		        }
		    }
		} //if career battle ended menu
		
	} //update
	
	/// <summary>
	/// 0 shows the fight title for 1 second, while 1 (victory) and 2 (defeat) show theirs for 2
	/// seconds; any other value only activates the title object.
	/// </summary>
	public void PlayTitleAnim (int _anim) {
		title.SetActive(true);
		if (_anim == 0) { //fight
			titleAnim.SetTrigger("fight");
			StartCoroutine(StopTitleAnim(1f));
		} else if (_anim == 1) { //victory
			titleAnim.SetTrigger("vic");
			StartCoroutine(StopTitleAnim(2f));
		} else if (_anim == 2) { //defeat
			titleAnim.SetTrigger("def");
			StartCoroutine(StopTitleAnim(2f));
		}
	} //play title anim
	
	/// <summary>
	/// Only map index 0 has a trigger; for other values the title object is activated with no map
	/// animation.
	/// </summary>
	public void PlayMapTitleAnim (int _anim) {
		title.SetActive(true);
		if (_anim == 0) {
			titleAnim.SetTrigger("map1");
			StartCoroutine(StopTitleAnim(2f));
		}
	} //play map title anim
	
	/// <summary>
	/// Pending timers are never cancelled, so whichever one finishes first hides the title, even if
	/// a later call showed a different title.
	/// </summary>
	IEnumerator StopTitleAnim (float _time) {
		yield return new WaitForSeconds(_time);
		title.SetActive(false);
	} //StopTitleAnim

//================================================================================
//CAREER BATTLE
//================================================================================
	
	void StartCareerBattle () {
		StartCoroutine(StartCareerBattleEnum());		
	} //StartCareerBattle
	
	IEnumerator StartCareerBattleEnum () {
		
		// On a new map the camera starts in the sky, shows the map title, pans down and then shows
		// the fight title, about 2 seconds in all. Clearing the flag makes the next battle on the
		// same map take the short 0.5 second intro.
		if (GameMaster.instance.cNewMap == true) {
			GameMaster.instance.FadeIn(1f);
			battleCam.SkyPos();
			PlayMapTitleAnim(GameMaster.instance.cCurMap);
			yield return new WaitForSeconds(1f);
			battleCam.DownToArena();
			yield return new WaitForSeconds(1f);
			PlayTitleAnim(0);
			GameMaster.instance.cNewMap = false;
		} else {
			GameMaster.instance.FadeIn(4f);
			yield return new WaitForSeconds(0.5f);
			PlayTitleAnim(0);
		}
		
		battleMaster.StartBattle();
		
	} //StartCareerBattleEnum
	
	public void AssignPlayerGladiator () {
		
		// Saved health is clamped to 1..100 so the player never enters a fight at 0.
		player.cStats.health = Mathf.Clamp(GameMaster.instance.cPlayerStats.health, 1, 100);
	
		player.EquipArmor(GameMaster.instance.cPlayerStats.armor);
		player.EquipHelmet(GameMaster.instance.cPlayerStats.helmet);
		player.EquipGloves(GameMaster.instance.cPlayerStats.gloves);
		player.EquipWeapon(GameMaster.instance.cPlayerStats.weapon);
		player.EquipShield(GameMaster.instance.cPlayerStats.shield);
		player.EquipPants(GameMaster.instance.cPlayerStats.pants);
		player.EquipShoes(GameMaster.instance.cPlayerStats.shoes);
		// Derived melee and armor values are recalculated once, after all seven items are
		// equipped.
		player.cStats.UpdateMeleeAndArmorStats();
		
		battleMaster.AssignTeamOneGladiator(true);
		
	} //assign player gladiator

	public void AssignEnemyGladiator () {
		
		//stats
		enemy.cStats.health = 100;
		// Random.Range with ints excludes the maximum, so races = 4 yields 0..3. The item rolls
		// below likewise stay within 0..Length-1.
		int rndRace = Random.Range(0, ItemManager.instance.races);
		enemy.cStats.race = rndRace;
		enemy.cStats.name = ItemManager.instance.GetRandomName(rndRace);
		enemy.cStats.strength = ItemManager.instance.GetStrength(rndRace);
		enemy.cStats.endurance = ItemManager.instance.GetEndurance(rndRace);
		//body parts
		enemy.cStats.torso = ItemManager.instance.GetRandomBodyPart(rndRace, 0);
		enemy.cStats.head = ItemManager.instance.GetRandomBodyPart(rndRace, 1);
		enemy.cStats.upperArm = ItemManager.instance.GetRandomBodyPart(rndRace, 2);
		enemy.cStats.lowerArm = ItemManager.instance.GetRandomBodyPart(rndRace, 3);
		enemy.cStats.legs = ItemManager.instance.GetRandomBodyPart(rndRace, 4);
		enemy.cStats.feet = ItemManager.instance.GetRandomBodyPart(rndRace, 5);
		// Sprites are refreshed only after all six body parts have been chosen.
		enemy.cSprites.UpdateBodySprites();
		//items
		enemy.cStats.armor = Random.Range(0, ItemManager.instance.armor.Length);
		enemy.cStats.helmet = Random.Range(0, ItemManager.instance.helmet.Length);
		enemy.cStats.gloves = Random.Range(0, ItemManager.instance.gloves.Length);
		enemy.cStats.shield = Random.Range(0, ItemManager.instance.shield.Length);
		enemy.cStats.weapon = Random.Range(0, ItemManager.instance.weapon.Length);
		enemy.cStats.pants = Random.Range(0, ItemManager.instance.pants.Length);
		enemy.cStats.shoes = Random.Range(0, ItemManager.instance.shoes.Length);
		//items: equip
		enemy.EquipArmor(enemy.cStats.armor);
		enemy.EquipHelmet(enemy.cStats.helmet);
		enemy.EquipGloves(enemy.cStats.gloves);
		enemy.EquipWeapon(enemy.cStats.weapon);
		enemy.EquipShield(enemy.cStats.shield);
		enemy.EquipPants(enemy.cStats.pants);
		enemy.EquipShoes(enemy.cStats.shoes);
		enemy.cStats.UpdateMeleeAndArmorStats();
		
		battleMaster.AssignTeamTwoGladiator(false);
		
	} //assign enemy gladiator

	
	
    public void OnCareerBattleEnd (int _winner) {
        StartCoroutine(CareerBattleEndedEnum(_winner));
    } //OnCareerBattleEnd
    
    IEnumerator CareerBattleEndedEnum (int _winner) {
        
		battleCam.RestCamera();
        
        // The fight's remaining health is saved first, clamped so that a defeat does not store 0
        // before the outcome adjustments below.
        GameMaster.instance.cPlayerStats.health = Mathf.Clamp(player.cStats.health, 1, 100);
        
        yield return new WaitForSeconds(0.2f);
        
        // Time is slowed to 0.1 after a physics step. Because WaitForSeconds uses scaled time, the
        // 0.3 second wait lasts about 3 real seconds of slow motion.
        yield return new WaitForFixedUpdate();
        Time.timeScale = 0.1f;
        
        if (_winner == 1) {
            player.WonBattle();
        } else {
            enemy.WonBattle();
        }
        yield return new WaitForSeconds(0.3f);
        
        Time.timeScale = 1;

        if (_winner == 1) {
            PlayTitleAnim(1);
            // A win heals 30 capped at 100; for example 85 becomes 115 and is then cut to 100. A
            // loss resets health to a full 100.
            GameMaster.instance.cPlayerStats.health += 30;
            if (GameMaster.instance.cPlayerStats.health > 100) {
                GameMaster.instance.cPlayerStats.health = 100;
            }
        } else {
            PlayTitleAnim(2);
            GameMaster.instance.cPlayerStats.health = 100;
        }
        
        yield return new WaitForSeconds(2);
        
        CareerBattleEndedMenu();
        battleMaster.ToggleHUD(false);
        
    } //CareerBattleEndedEnum
    
    void CareerBattleEndedMenu () {
        careerBattleEnded.SetActive(true);
        
        menuStage = 1;
        
        // Shows the fame total from before this battle's rewards; CareerProgress then counts it
        // up.
        cpFameText.text = GameMaster.instance.cCurFame + " / " + GameMaster.instance.cNextFameLevel;
		
		Vector3 _progress = Vector3.one;
		// Float division gives the fill fraction; for example 150 / 200 sets x to 0.75.
		_progress.x = Mathf.Clamp((float)GameMaster.instance.cCurFame / (float)GameMaster.instance.cNextFameLevel, 0, 1);
		cpProgressBar.localScale = _progress;
        
        cpGoldText.text = GameMaster.instance.gold.ToString("n0");
        
        StartCoroutine(CareerProgress());
        StartCoroutine(CareerAchievements());
    } //CareerBattleEndedMenu
    
    /// <summary>
    /// The rewards are added to GameMaster at once, and the loop then only animates the display
    /// from the old values to the new ones. The timer grows by 0.2 per second, so after a 0.5
    /// second delay the count takes about 5 seconds. For example, with fame 150, a reward of 40 and
    /// a timer of 0.5, it shows 170.
    /// </summary>
    IEnumerator CareerProgress () {
        float _timer = 0f;
        int _curFame = GameMaster.instance.cCurFame;
        int _fame = _curFame;
        int _lastFame = _fame;
        int _fameReward = careerAchievements.GetTotalFameReward();
        int _nextFameLevel = GameMaster.instance.cNextFameLevel;
        int _curGold = GameMaster.instance.gold;
        int _gold = _curGold;
        int _lastGold = _gold;
        int _goldReward = careerAchievements.GetTotalGoldReward();
		Vector3 _progress = Vector3.one;
        
        GameMaster.instance.cCurFame += _fameReward;
        GameMaster.instance.gold += _goldReward;
        
        yield return new WaitForSeconds(0.5f);
        while (_timer < 1) {
            _timer += 0.2f * Time.deltaTime;
            if (_timer > 1) {_timer = 1;}
            
            _fame = _curFame + Mathf.RoundToInt(_fameReward * _timer);
			// If fame passes the next level, the bar stays full and the text can read like 210 /
			// 200.
			_progress.x = Mathf.Clamp((float)_fame / (float)_nextFameLevel, 0, 1);
			cpProgressBar.localScale = _progress;
            // The text is rebuilt only when the rounded value changes, not on every frame.
            if (_fame != _lastFame) {
                cpFameText.text = _fame + " / " + _nextFameLevel;
            }
            _lastFame = _fame;
            
            _gold = _curGold + Mathf.RoundToInt(_goldReward * _timer);
            if (_gold != _lastGold) {
                cpGoldText.text = _gold.ToString("n0");
            }
            _lastGold = _gold;
            
            // One interpolation step is taken per rendered frame.
            yield return new WaitForEndOfFrame();
        }
    } //CareerProgress
    
    /// <summary>
    /// Shows achievements 0 to 8, one every 0.3 seconds after a 0.4 second delay. Whenever
    /// ListItemRow returns 2 for the one just shown, it waits another 0.5 seconds and calls
    /// HideAchievements before moving to the next index.
    /// </summary>
    IEnumerator CareerAchievements () {
        int _achievement = 0; //achievement 0 - 8
        yield return new WaitForSeconds(0.4f);
        while (_achievement < 9) {
            careerAchievements.ShowAchievement(_achievement);
            yield return new WaitForSeconds(0.3f);
            if (careerAchievements.ListItemRow(_achievement) == 2) {
                yield return new WaitForSeconds(0.5f);
                careerAchievements.HideAchievements();
            }
            _achievement++;
        }
    } //CareerAchievements

} //CareerBattleMenus
