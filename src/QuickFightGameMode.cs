/*
 * Runs a single quick-fight scene: it sets up both fighters from the quick-fight data on
 * GameMaster, spawns them through BattleMaster, plays an opening sequence and then drives the
 * pause, pre-fight tutorial and game-over menus. Awake caches scene objects by name and the later
 * methods use them, so the child names under this object and the P1, P2 and UICamera objects have
 * to exist. The integer menuStage is the shared state: 0 is fighting with no menu, 1 the game-over
 * menu, 2 the pause menu and 3 the controls tutorial. Update, cursor movement and button handling
 * all branch on it, and BattleMaster's quickBattleEnd event starts the end sequence.
 */
using UnityEngine;
using System.Collections;

public class QuickFightGameMode : MonoBehaviour {

    // Main Components
    private Transform tr;
    private BattleMaster battleMaster;      // Battle Manager
    private BattleCamera battleCam;         // Battle Camera
    private Camera uiCam;                   // UI Camera
    private CharacterMaster cOne;           // Player Reference
    private CharacterMaster cTwo;           // Enemy Reference
    
    /// <summary>
    /// False during the opening sequence and after the fight ends; the pause input in Update is
    /// read only while this is true.
    /// </summary>
    private bool pausable;                  // If we can pause the battle

    // Menus menu
    private int menuStage = 0;
    private GameObject gameOverMenu;
    private GameObject pauseMenu;
    private GameObject preFightMenu;
    private TextMesh goWinnerText;
    private TextMesh goP1NameText;
    private TextMesh goP2NameText;
    private bool[] shownTutorial = new bool[3]; // Store if we have shown Tutorial. Index '0' = xbox, '1' = key, '2' = arrows/WASD 
    private GameObject[] p1ControlsTut = new GameObject[5]; // [0] 2 Person Battle Panel, [1] xbox, [2] key, [3] arrows, [4] WASD
    private GameObject[] p2ControlsTut = new GameObject[5]; // [0] 2 Person Battle Panel, [1] xbox, [2] key, [3] arrows, [4] WASD
    private TextMesh[] goP1StatText = new TextMesh[5]; // [0] wins, [1] hits, [2] blocks, [3] taken, [4] absorbed
    private TextMesh[] goP2StatText = new TextMesh[5]; // [0] wins, [1] hits,[2] blocks, [3] taken, [4] absorbed

    // Button Things
    private Transform[] goBtn = new Transform[2];
    /// <summary>
    /// Index 0 is the restart button and 1 the back-to-menu button, which is the order AcceptButton
    /// acts on them.
    /// </summary>
    private SpriteRenderer[] goBtnSr = new SpriteRenderer[2];
    /// <summary>
    /// Index of the highlighted game-over button; SelectButton and DeselectButton keep the selClr
    /// tint on the button this names.
    /// </summary>
    private int goBtnSelected = 0;

    /// <summary>
    /// Pause buttons in the order 0 resume, 1 back to menu, 2 restart; pmDesc, pmBtnSr and
    /// AcceptButton use the same indexes.
    /// </summary>
    private Transform[] pmBtn = new Transform[3];
    private SpriteRenderer[] pmBtnSr = new SpriteRenderer[3];
    private TextMesh pmDescText;
    private string[] pmDesc = new string[] {"Resume Fight", "Quit to Menu" , "Restart Fight"};
    private int pmBtnSelected = 0;
    /// <summary>
    /// Seconds left before another axis tilt can move the cursor. It is counted down with unscaled
    /// time, so it still runs while the pause menu holds timeScale at 0.
    /// </summary>
    private float btnSelectTimer;

    private GameObject title;
    private Transform titleTr;
    private Animator titleAnim;

    // Colors
    private Color clrRed = new Color(1.0f, 0.3f, 0.3f);
    private Color clrGreen = new Color(0.3f, 1.0f, 0.3f);
    private Color clrYellow = new Color(1.0f, 0.8f, 0.3f);

    // Selected Sprite Color
    private Color selClr = new Color(1f,0.5f,0.5f,1.0f);

    /// <summary>
    /// Each object this mode drives is looked up once here. Transform.Find paths are relative to
    /// this object. A missing name yields null, and the chained gameObject or GetComponent call
    /// then throws.
    /// </summary>
    void Awake() {
        tr = GetComponent<Transform>();
        battleMaster = FindObjectOfType<BattleMaster>();
        battleCam = FindObjectOfType<BattleCamera>();
        uiCam = GameObject.Find("UICamera").GetComponent<Camera>();
        cOne = GameObject.Find("P1").GetComponent<CharacterMaster>();
        cTwo = GameObject.Find("P2").GetComponent<CharacterMaster>();

        gameOverMenu = tr.Find("GameOverMenu").gameObject;
        pauseMenu = tr.Find("PauseMenu").gameObject;
        preFightMenu = tr.Find("PreFightMenu").gameObject;
        // Each tutorial array holds the player's panel at [0] and its four control layouts at [1]
        // to [4]. LoadControllerPopups maps the controller codes onto these indexes.
        p1ControlsTut[0] = tr.Find("PreFightMenu/P1Controls").gameObject;
        p1ControlsTut[1] = tr.Find("PreFightMenu/P1Controls/XBOXController").gameObject;
        p1ControlsTut[2] = tr.Find("PreFightMenu/P1Controls/Keyboard").gameObject;
        p1ControlsTut[3] = tr.Find("PreFightMenu/P1Controls/KeyboardArrows").gameObject;
        p1ControlsTut[4] = tr.Find("PreFightMenu/P1Controls/KeyboardWASD").gameObject;
        p2ControlsTut[0] = tr.Find("PreFightMenu/P2Controls").gameObject;
        p2ControlsTut[1] = tr.Find("PreFightMenu/P2Controls/XBOXController").gameObject;
        p2ControlsTut[2] = tr.Find("PreFightMenu/P2Controls/Keyboard").gameObject;
        p2ControlsTut[3] = tr.Find("PreFightMenu/P2Controls/KeyboardArrows").gameObject;
        p2ControlsTut[4] = tr.Find("PreFightMenu/P2Controls/KeyboardWASD").gameObject;

        goBtn[0] = tr.Find("GameOverMenu/GORestartBtn");
        goBtn[1] = tr.Find("GameOverMenu/GOBackBtn");
        goBtnSr[0] = goBtn[0].GetComponent<SpriteRenderer>();
        goBtnSr[1] = goBtn[1].GetComponent<SpriteRenderer>();
        // The stat texts are looked up as children of each player's name text, so each player's
        // stat column sits under that player's name.
        goWinnerText = gameOverMenu.transform.Find("WinnerText").GetComponent<TextMesh>();
        goP1NameText = gameOverMenu.transform.Find("P1Name").GetComponent<TextMesh>();
        goP2NameText = gameOverMenu.transform.Find("P2Name").GetComponent<TextMesh>();
        goP1StatText[0] = goP1NameText.transform.Find("Wins").GetComponent<TextMesh>();
        goP1StatText[1] = goP1NameText.transform.Find("Hits").GetComponent<TextMesh>();
        goP1StatText[2] = goP1NameText.transform.Find("Blocks").GetComponent<TextMesh>();
        goP1StatText[3] = goP1NameText.transform.Find("DmgTaken").GetComponent<TextMesh>();
        goP1StatText[4] = goP1NameText.transform.Find("DmgAbsorbed").GetComponent<TextMesh>();
        goP2StatText[0] = goP2NameText.transform.Find("Wins").GetComponent<TextMesh>();
        goP2StatText[1] = goP2NameText.transform.Find("Hits").GetComponent<TextMesh>();
        goP2StatText[2] = goP2NameText.transform.Find("Blocks").GetComponent<TextMesh>();
        goP2StatText[3] = goP2NameText.transform.Find("DmgTaken").GetComponent<TextMesh>();
        goP2StatText[4] = goP2NameText.transform.Find("DmgAbsorbed").GetComponent<TextMesh>();

        pmBtn[0] = tr.Find("PauseMenu/PMResumeBtn");
        pmBtn[1] = tr.Find("PauseMenu/PMBackBtn");
        pmBtn[2] = tr.Find("PauseMenu/PMRestartBtn");
        pmBtnSr[0] = pmBtn[0].GetComponent<SpriteRenderer>();
        pmBtnSr[1] = pmBtn[1].GetComponent<SpriteRenderer>();
        pmBtnSr[2] = pmBtn[2].GetComponent<SpriteRenderer>();
        pmDescText = tr.Find("PauseMenu/Desc").GetComponent<TextMesh>();

        title = tr.Find("Title").gameObject;
        titleTr = title.GetComponent<Transform>();
        titleAnim = title.GetComponent<Animator>();
    }

    void Start() {

        // Tints the first button of both menus so the colors match goBtnSelected and
        // pmBtnSelected, which start at 0.
        goBtnSelected = 0;
        goBtnSr[0].color = selClr;
        pmBtnSr[0].color = selClr;

        // Hides every panel and layout of both tutorials; LoadControllerPopups later turns on only
        // the ones for the chosen controllers. Both arrays have five entries, so one loop covers
        // them.
        for (int i = 0; i < p1ControlsTut.Length; i++) {
            p1ControlsTut[i].SetActive(false);
            p2ControlsTut[i].SetActive(false);
        }

        AssignP1Gladiator();                // Assigns and properly equips player 1
        AssignP2Gladiator();                // Assigns and properly equips player 2

        battleMaster.SpawnGladiators();     // Spawns the actual characters

        gameOverMenu.SetActive(false);
        pauseMenu.SetActive(false);
        preFightMenu.SetActive(false);
        title.SetActive(false);
        // StartQuickFightBattle only starts a coroutine, so the menus hidden above stay hidden
        // until its timed steps show one of them.
        StartQuickFightBattle();

        // StartBattle is reached only after at least one wait inside the coroutine, so this
        // subscription is in place before it.
        battleMaster.quickBattleEnd += OnQuickBattleEnd;     // Subscribe to event

        // The coroutine has already called FadeIn once before its first wait, with 1 second on a
        // first battle or 4 seconds otherwise, so this call comes after that one.
        GameMaster.instance.FadeIn(4.0f);
        GameMaster.instance.gameMode = 2;   // Set this gamemode so we know where to go back to
    }

    void Update() {
        // While fighting, only the pause input is read, and only once pausable is set. Joystick
        // button 7 on either pad or the KBNO button calls BackButton, which pauses at stage 0.
        if (menuStage == 0) {
            if (pausable) {
                if (Input.GetKeyDown(KeyCode.Joystick1Button7) || Input.GetKeyDown(KeyCode.Joystick2Button7)) {
                    BackButton();
                }
                if (Input.GetButtonDown("KBNO")){
                    BackButton();
                }

            }
        } else if (menuStage > 0) {
            // An axis past 0.3 moves the cursor: positive vertical gives direction 0, positive
            // horizontal 1, negative vertical 2 and negative horizontal 3. Each move resets the
            // timer to 0.2 seconds, so a held stick steps once per 0.2 seconds instead of every
            // frame.
            if (btnSelectTimer <= 0.0f) {
                if (Input.GetAxisRaw("XBLSV") > 0.3f) {
                    MoveCursor(0);
                }
                if (Input.GetAxisRaw("XBLSH") > 0.3f) {
                    MoveCursor(1);
                }
                if (Input.GetAxisRaw("XBLSV") < -0.3f) {
                    MoveCursor(2);
                }
                if (Input.GetAxisRaw("XBLSH") < -0.3f) {
                    MoveCursor(3);
                }
                if (Input.GetAxisRaw("KBV") > 0.3f) {
                    MoveCursor(0);
                }
                if (Input.GetAxisRaw("KBH") > 0.3f) {
                    MoveCursor(1);
                }
                if (Input.GetAxisRaw("KBV") < -0.3f) {
                    MoveCursor(2);
                }
                if (Input.GetAxisRaw("KBH") < -0.3f) {
                    MoveCursor(3);
                }
            } else {
                btnSelectTimer -= Time.unscaledDeltaTime;
            }

            // Accept and back are checked every frame, whatever the cursor timer says. Button 0
            // accepts and button 1 goes back on either pad, and the keyboard KBOK and KBNO buttons
            // do the same.
            if (Input.GetKeyDown(KeyCode.Joystick1Button0) || Input.GetKeyDown(KeyCode.Joystick2Button0)) {
                AcceptButton();
            } else if (Input.GetKeyDown(KeyCode.Joystick1Button1) || Input.GetKeyDown(KeyCode.Joystick2Button1)) {
                BackButton();
            }
            if (Input.GetButtonDown("KBOK")) {
                AcceptButton();
            } else if (Input.GetButtonDown("KBNO")) {
                BackButton();
            }
        }
    }

    /// <summary>
    /// Copies player one's quick-fight stats onto the P1 character, equips each saved item index
    /// and refreshes the derived stats and sprites. It then registers the fighter with
    /// BattleMaster.
    /// </summary>
    public void AssignP1Gladiator() {

        // Set our current stats
        cOne.cStats.health = Mathf.Clamp(GameMaster.instance.qfP1Stats.health, 1, 100);
        // Health is clamped into 1..100 before the stats are pasted, so a stored 0 becomes 1 and
        // 150 becomes 100.
        cOne.cStats.PasteCharacterStats(GameMaster.instance.qfP1Stats);

        // Give the player Outfit
        cOne.EquipArmor(GameMaster.instance.qfP1Stats.armor);
        cOne.EquipHelmet(GameMaster.instance.qfP1Stats.helmet);
        cOne.EquipGloves(GameMaster.instance.qfP1Stats.gloves);
        cOne.EquipWeapon(GameMaster.instance.qfP1Stats.weapon);
        cOne.EquipShield(GameMaster.instance.qfP1Stats.shield);
        cOne.EquipPants(GameMaster.instance.qfP1Stats.pants);
        cOne.EquipShoes(GameMaster.instance.qfP1Stats.shoes);
        
        // Update our gladiators appearance
        cOne.cStats.UpdateMeleeAndArmorStats();
        cOne.cSprites.UpdateAllSprites();

        // Store it
        if (GameMaster.instance.qfP1Controller > 0) { 
            // A controller code above 0 is passed as true. The same test decides in
            // LoadControllerPopups whether this player gets a controls panel.
            battleMaster.AssignTeamOneGladiator(true);   // Assign the player to battle
        } else {
            battleMaster.AssignTeamOneGladiator(false);   // Assign the player to battle
        }  
    }

    /// <summary>
    /// Mirrors AssignP1Gladiator for P2, except that the gear indexes are read back from
    /// cTwo.cStats after the paste rather than from the quick-fight record.
    /// </summary>
    public void AssignP2Gladiator() {
        // Set our current stats
        cTwo.cStats.health = Mathf.Clamp(GameMaster.instance.qfP2Stats.health, 1, 100);
        cTwo.cStats.PasteCharacterStats(GameMaster.instance.qfP2Stats);

        // Give the player Outfit
        cTwo.EquipArmor(cTwo.cStats.armor);
        cTwo.EquipHelmet(cTwo.cStats.helmet);
        cTwo.EquipGloves(cTwo.cStats.gloves);
        cTwo.EquipWeapon(cTwo.cStats.weapon);
        cTwo.EquipShield(cTwo.cStats.shield);
        cTwo.EquipPants(cTwo.cStats.pants);
        cTwo.EquipShoes(cTwo.cStats.shoes);

        // Update gladiators appearance
        cTwo.cStats.UpdateMeleeAndArmorStats();
        cTwo.cSprites.UpdateAllSprites();

        // Store it
        if (GameMaster.instance.qfP2Controller > 0) { 
            battleMaster.AssignTeamTwoGladiator(true);   // Assign the opponent to battle  
        } else {
            battleMaster.AssignTeamTwoGladiator(false);   // Assign the opponent to battle  
        }
    }

    /// <summary>
    /// Handler for BattleMaster.quickBattleEnd. It starts a coroutine because the end sequence
    /// waits and changes time scale over several frames. A _winner of 1 means P1, and any other
    /// value is treated as P2 below.
    /// </summary>
    public void OnQuickBattleEnd(int _winner) {
        StartCoroutine(QuickBattleEndedEnum(_winner));
    }

    // Delay the start of the battle for the lighting to go down
    private void StartQuickFightBattle() {
        // Pausing stays off until the coroutine reaches the point where the fight starts.
        pausable = false;
        StartCoroutine(StartQuickFightBattleEnum());
    }

    /// <summary>
    /// Both win counters at 0 marks the first fight of the session. In that case the camera jumps
    /// to the sky, the map title plays, the camera descends, and the pre-fight menu then decides
    /// whether a tutorial comes first. Later fights fade in, wait 0.5 seconds, show the fight title
    /// and start at once.
    /// </summary>
    private IEnumerator StartQuickFightBattleEnum() {
        // Special sequence for first battle of the session
        if (GameMaster.instance.qfP1Wins == 0 && GameMaster.instance.qfP2Wins == 0) {
            GameMaster.instance.FadeIn(1.0f);
            battleCam.SkyPos(); // Move camera to the sky for the cool effect
            PlayMapTitleAnim(0);
            yield return new WaitForSeconds(1.0f);
            battleCam.DownToArena(); // Move camera down to the arena
            yield return new WaitForSeconds(1.0f);

            // The pre-fight menu either shows a tutorial and starts the fight when it closes, or
            // starts the fight at once through ClosePreFightMenu.
            LoadPreFightMenu();
        } else {
            GameMaster.instance.FadeIn(4.0f);
            yield return new WaitForSeconds(0.5f);
            PlayTitleAnim(0);
            pausable = true;
            battleMaster.StartBattle();
        }
        
    }

    private void LoadPreFightMenu() {

        // Check if we should show the controls tut or another tut
        bool showTut = false;
        // Controller codes 1 and 2 use tutorial flag 0, code 3 uses flag 1, and codes 4 or 5 use
        // flag 2. The else-if chain checks only the first matching group, so with P1 on code 1 and
        // P2 on code 3 only flag 0 is consulted. A flag is set as soon as its tutorial is chosen,
        // so later calls skip it.
        if (GameMaster.instance.qfP1Controller == 1 || 
            GameMaster.instance.qfP1Controller == 2 ||
            GameMaster.instance.qfP2Controller == 1 || 
            GameMaster.instance.qfP2Controller == 2) {
            if (!GameMaster.instance.shownTutorial[0]) {
                showTut = true;
                GameMaster.instance.shownTutorial[0] = true;
            }
        } else if (GameMaster.instance.qfP1Controller == 3 || GameMaster.instance.qfP2Controller == 3) {
            if (!GameMaster.instance.shownTutorial[1]) {
                showTut = true;
                GameMaster.instance.shownTutorial[1] = true;
            }
        } else if (GameMaster.instance.qfP1Controller == 4 || 
                    GameMaster.instance.qfP1Controller == 5 ||
                    GameMaster.instance.qfP2Controller == 4 || 
                    GameMaster.instance.qfP2Controller == 5) {
            if (!GameMaster.instance.shownTutorial[2]) {
                showTut = true;
                GameMaster.instance.shownTutorial[2] = true;
            }
        }

        // Stage 3 makes Update send accept and back to ClosePreFightMenu, so the fight waits for a
        // button press.
        if (showTut) {
            menuStage = 3;
            preFightMenu.SetActive(true);
            LoadControllerPopups();
        } else {
            ClosePreFightMenu();
        }
    }

    /// <summary>
    /// Starts the first fight after the pre-fight menu: it returns to stage 0, allows pausing,
    /// starts BattleMaster and plays the fight title.
    /// </summary>
    private void ClosePreFightMenu() {
        menuStage = 0;
        preFightMenu.SetActive(false);
        pausable = true;
        battleMaster.StartBattle();
        PlayTitleAnim(0);

    }

    // Check the controllers to load the tutorial
    private void LoadControllerPopups() {
        // Counts the players who get a panel, meaning any code above 0. When exactly one player
        // gets a panel, that panel is moved to local position (0, -2, 0). For example, P1 on code
        // 3 and P2 on code 0 gives a count of 1, so only the P1 panel shows and it is moved.
        int controllerPopupsLoaded = 0;

        if (GameMaster.instance.qfP1Controller > 0) {
            p1ControlsTut[0].SetActive(true);
            if (GameMaster.instance.qfP1Controller == 1 || GameMaster.instance.qfP1Controller == 2) {
                p1ControlsTut[1].SetActive(true);
            } else if (GameMaster.instance.qfP1Controller == 3) {
                p1ControlsTut[2].SetActive(true);
            }  else if (GameMaster.instance.qfP1Controller == 4) {
                p1ControlsTut[3].SetActive(true);
            } else if (GameMaster.instance.qfP1Controller == 5) {
                p1ControlsTut[4].SetActive(true);
            }
            controllerPopupsLoaded++;
        }
        if (GameMaster.instance.qfP2Controller > 0) {
            p2ControlsTut[0].SetActive(true);
            if (GameMaster.instance.qfP2Controller == 1 || GameMaster.instance.qfP2Controller == 2) {
                p2ControlsTut[1].SetActive(true);
            } else if (GameMaster.instance.qfP2Controller == 3) {
                p2ControlsTut[2].SetActive(true);
            } else if (GameMaster.instance.qfP2Controller == 4) {
                p2ControlsTut[3].SetActive(true);
            } else if (GameMaster.instance.qfP2Controller == 5) {
                p2ControlsTut[4].SetActive(true);
            }
            controllerPopupsLoaded++;
        }

        if (controllerPopupsLoaded == 1) {
            Vector3 v = Vector3.zero;
            v.y = -2.0f;
            if (GameMaster.instance.qfP1Controller > 0) {
                p1ControlsTut[0].transform.localPosition = v;
            } else if (GameMaster.instance.qfP2Controller > 0) {
                p2ControlsTut[0].transform.localPosition = v;
            }
        }

    }

    /// <summary>
    /// Stage 2 switches Update to menu input. The HUD is hidden and both characters' controls are
    /// frozen. A timeScale of 0 stops scaled time, which is why the cursor timer uses unscaled
    /// time.
    /// </summary>
    public void PauseBattle() {
        menuStage = 2;
        pauseMenu.SetActive(true);

        battleMaster.ToggleHUD(false);
        cOne.FreezeControls(true);
        cTwo.FreezeControls(true);

        Time.timeScale = 0.0f;
    }

    /// <summary>
    /// Undoes PauseBattle, restoring timeScale first so the game resumes at normal speed.
    /// </summary>
    public void ResumeBattle() {
        Time.timeScale = 1.0f;

        menuStage = 0;
        pauseMenu.SetActive(false);
        battleMaster.ToggleHUD(true);
        cOne.FreezeControls(false);
        cTwo.FreezeControls(false);
    }

    /// <summary>
    /// AcceptButton resets timeScale to 1 before calling this from the pause menu; the game-over
    /// path comes after the end sequence has already restored it.
    /// </summary>
    public void RestartBattle() {
        GameMaster.instance.ToBattleScene();
    }

    /// <summary>
    /// After the camera rests and 0.2 seconds pass, the wait for the next physics step lines the
    /// slow motion up with it. At timeScale 0.2 the winner's WonBattle plays at a fifth of normal
    /// speed. Because WaitForSeconds uses scaled time, the 0.3 second wait below lasts about 0.3 /
    /// 0.2 = 1.5 real seconds.
    /// </summary>
    private IEnumerator QuickBattleEndedEnum(int _winner) {
        pausable = false;   // Cant pause when the battle is over
        battleCam.RestCamera();
        yield return new WaitForSeconds(0.2f);

        yield return new WaitForFixedUpdate();          // Try for maximum frame snap
        Time.timeScale = 0.2f;
        if (_winner == 1) {
            cOne.WonBattle();
        } else {
            cTwo.WonBattle();
        }

        yield return new WaitForSeconds(0.3f);
        Time.timeScale = 1.0f;   // Undo changes to let the sword go slow

        // The victory title plays only when the winning character reports IsPlayer. Otherwise the
        // defeat title plays, including when a non-player P2 beats P1.
        if (_winner == 1 && cOne.IsPlayer()) {
            PlayTitleAnim(1);
        } else if (_winner == 2 && cTwo.IsPlayer()) {
            PlayTitleAnim(1);
        } else {
            PlayTitleAnim(2);
        }

        yield return new WaitForSeconds(2.0f);

        // The game-over menu appears 2 seconds after the title starts, and the HUD is hidden along
        // with it.
        QuickBattleEndedMenu(_winner);
        battleMaster.ToggleHUD(false);
    }

    // Shows if a player won or lost the battle and presents a button to go back
    private void QuickBattleEndedMenu(int _winner) {
        // Fills both stat columns, coloring each value green when that player leads, red when
        // behind and yellow when tied. It then sets stage 1 so the game-over buttons take input.
        gameOverMenu.SetActive(true);

        // Winner Header
        if (_winner == 1) {
            goWinnerText.text = cOne.cStats.name + " wins!";
        } else {
            goWinnerText.text = cTwo.cStats.name + " wins!";
        }

        // P1 Results
        goP1NameText.text = cOne.cStats.name;
        // Row 0 compares the session wins stored on GameMaster; the other rows compare
        // BattleMaster's p1Stat and p2Stat arrays.
        for (int i = 0; i < goP1StatText.Length; i++) {
            if (i == 0) {
                if (GameMaster.instance.qfP1Wins > GameMaster.instance.qfP2Wins) {
                    goP1StatText[i].color = clrGreen;
                } else if (GameMaster.instance.qfP2Wins > GameMaster.instance.qfP1Wins) {
                    goP1StatText[i].color = clrRed;
                } else {
                    goP1StatText[i].color = clrYellow;
                }
                goP1StatText[i].text = GameMaster.instance.qfP1Wins.ToString();
            } else if (i == 1) {

                // Row 1 shows p1Stat[0] with p1Stat[1] in parentheses. Its color compares index 0
                // first and falls back to index 1 on a tie, so 5 (2) against 5 (3) is red.
                if (battleMaster.p1Stat[i-1] > battleMaster.p2Stat[i-1]) {
                    goP1StatText[i].color = clrGreen;
                } else if (battleMaster.p2Stat[i-1] > battleMaster.p1Stat[i-1]) {
                    goP1StatText[i].color = clrRed;
                } else if (battleMaster.p1Stat[1] > battleMaster.p2Stat[1]) {
                    goP1StatText[i].color = clrGreen;
                } else if (battleMaster.p2Stat[1] > battleMaster.p1Stat[1]) {
                    goP1StatText[i].color = clrRed;
                } else {
                    goP1StatText[i].color = clrYellow;
                }
                goP1StatText[i].text = battleMaster.p1Stat[i-1] + " (" + battleMaster.p1Stat[1] +")";
            } else {            // Damage Taken we want lower number
                // Row 3 is scored in reverse, so the higher value is red. Rows 2 to 4 each read
                // the stat index equal to the row.
                if (i == 3) {
                    if (battleMaster.p1Stat[i] > battleMaster.p2Stat[i]) {
                        goP1StatText[i].color = clrRed;
                    } else if (battleMaster.p2Stat[i] > battleMaster.p1Stat[i]) {
                        goP1StatText[i].color = clrGreen;
                    } else {
                        goP1StatText[i].color = clrYellow;
                    }
                } else {
                    if (battleMaster.p1Stat[i] > battleMaster.p2Stat[i]) {
                        goP1StatText[i].color = clrGreen;
                    } else if (battleMaster.p2Stat[i] > battleMaster.p1Stat[i]) {
                        goP1StatText[i].color = clrRed;
                    } else {
                        goP1StatText[i].color = clrYellow;
                    }
                }
                goP1StatText[i].text = battleMaster.p1Stat[i].ToString();
            }
        }

        // p2 results
        goP2NameText.text = cTwo.cStats.name;
        // The P2 column applies the same rules from the other side, so a value green for one
        // player is red for the other and ties are yellow for both.
        for (int i = 0; i < goP2StatText.Length; i++) {
            if (i == 0) {
                if (GameMaster.instance.qfP2Wins > GameMaster.instance.qfP1Wins) {
                    goP2StatText[i].color = clrGreen;
                } else if (GameMaster.instance.qfP1Wins > GameMaster.instance.qfP2Wins) {
                    goP2StatText[i].color = clrRed;
                } else {
                    goP2StatText[i].color = clrYellow;
                }
                goP2StatText[i].text = GameMaster.instance.qfP2Wins.ToString();
            } else if (i == 1) {

                if (battleMaster.p2Stat[i-1] > battleMaster.p1Stat[i-1]) {
                    goP2StatText[i].color = clrGreen;
                } else if (battleMaster.p1Stat[i-1] > battleMaster.p2Stat[i-1]) {
                    goP2StatText[i].color = clrRed;
                } else if (battleMaster.p2Stat[1] > battleMaster.p1Stat[1]) {
                    goP2StatText[i].color = clrGreen;
                } else if (battleMaster.p1Stat[1] > battleMaster.p2Stat[1]) {
                    goP2StatText[i].color = clrRed;
                } else {
                    goP2StatText[i].color = clrYellow;
                }
                goP2StatText[i].text = battleMaster.p2Stat[i-1] + " (" + battleMaster.p2Stat[1] +")";
            } else {
                if (i == 3) {
                    if (battleMaster.p2Stat[i] > battleMaster.p1Stat[i]) {
                        goP2StatText[i].color = clrRed;
                    } else if (battleMaster.p1Stat[i] > battleMaster.p2Stat[i]) {
                        goP2StatText[i].color = clrGreen;
                    } else {
                        goP2StatText[i].color = clrYellow;
                    }
                } else {
                    if (battleMaster.p2Stat[i] > battleMaster.p1Stat[i]) {
                        goP2StatText[i].color = clrGreen;
                    } else if (battleMaster.p1Stat[i] > battleMaster.p2Stat[i]) {
                        goP2StatText[i].color = clrRed;
                    } else {
                        goP2StatText[i].color = clrYellow;
                    }
                }
                goP2StatText[i].text = battleMaster.p2Stat[i].ToString();
            } 
        }

        // Stage 1 makes MoveCursor, SelectButton, AcceptButton and BackButton act on the game-over
        // buttons.
        menuStage = 1;

    }

    /// <summary>
    /// Code 0 triggers the fight title with its sound and hides it after 1 second. Codes 1 and 2
    /// trigger the victory and defeat titles and hide them after 2 seconds. Other codes activate
    /// the title without a trigger or a scheduled hide.
    /// </summary>
    public void PlayTitleAnim(int _anim) {
        title.SetActive(true);
        if (_anim == 0) {
            titleAnim.SetTrigger("fight");

            StartCoroutine(StopTitleAnim(1.0f));

            SoundManager.instance.TitleSound(0);

        } else if (_anim == 1) {
            titleAnim.SetTrigger("vic");
            StartCoroutine(StopTitleAnim(2.0f));

        } else if (_anim == 2) {
            titleAnim.SetTrigger("def");
            StartCoroutine(StopTitleAnim(2.0f));

        }
    }

    /// <summary>
    /// Only code 0 is handled; it plays the map title and hides it after 2 seconds.
    /// </summary>
    public void PlayMapTitleAnim(int _anim) {
        title.SetActive(true);
        if (_anim == 0) {
            titleAnim.SetTrigger("map1");
            StartCoroutine(StopTitleAnim(2.0f));
        } 
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so a pending hide stalls while the pause menu holds
    /// timeScale at 0. Each call schedules its own hide.
    /// </summary>
    private IEnumerator StopTitleAnim(float _time) {
        yield return new WaitForSeconds(_time);
        title.SetActive(false);
    }

    /// <summary>
    /// Only directions 1 and 3 change the selection; 0 and 2 just restart the 0.2 second timer, and
    /// so does stage 3. On the two game-over buttons, either direction swaps them. In the pause
    /// menu, 1 steps forward and 3 steps back through 0, 1, 2 with wrap, so 3 from button 0 selects
    /// 2.
    /// </summary>
    private void MoveCursor(int _dir) {

        btnSelectTimer = 0.2f;
        // Game Over Menu
        if (menuStage == 1) {
            if (goBtnSelected == 0) {
                if (_dir == 1) {
                    SelectButton(1);
                }
                if (_dir == 3) {
                    SelectButton(1);
                }
            } else if (goBtnSelected == 1) {
                if (_dir == 1) {
                    SelectButton(0);
                }
                if (_dir == 3) {
                    SelectButton(0);
                }
            }
        } else if (menuStage == 2) {
            if (pmBtnSelected == 0) {       // Remember we have 3 options
                if (_dir == 3) {
                    SelectButton(2);
                }
                if (_dir == 1) {
                    SelectButton(1);
                }
            } else if (pmBtnSelected == 1) {
                if (_dir == 1) {
                    SelectButton(2);
                }
                if (_dir == 3) {
                    SelectButton(0);
                }
            } else  if (pmBtnSelected == 2) {
                if (_dir == 1) {
                    SelectButton(0);
                }
                if (_dir == 3) {
                    SelectButton(1);
                }
            }
        }
    }

    /// <summary>
    /// DeselectButton has to run first, while goBtnSelected or pmBtnSelected still names the old
    /// button, so that button returns to white before the index changes. The pause branch also
    /// shows the matching pmDesc text.
    /// </summary>
    private void SelectButton(int _btn) {
        DeselectButton();

        if (menuStage == 1) {
            SoundManager.instance.UISound((int)SoundManager.UISfx.Move);
            goBtnSelected = _btn;
            if (goBtnSelected ==0) {
                goBtnSr[0].color = selClr;
            }
            else if (goBtnSelected ==1) {
                goBtnSr[1].color = selClr;
            }
        } else if (menuStage == 2) {
            SoundManager.instance.UISound((int)SoundManager.UISfx.Move);
            pmBtnSelected = _btn;
            for (int i = 0; i < pmBtn.Length; i++) {
                if (pmBtnSelected == i) {
                    pmBtnSr[i].color = selClr;
                    pmDescText.text = pmDesc[i];
                    break;
                }
            }
        }
    }

    private void DeselectButton() {
        if (menuStage == 1) {
            for (int i = 0; i < goBtnSr.Length; i++) {
                if (goBtnSelected == i) {
                    goBtnSr[i].color = Color.white;
                    break;
                }
            }
        } else if (menuStage == 2) {
            for (int i = 0; i < pmBtnSr.Length; i++) {
                if (pmBtnSelected  == i) {
                    pmBtnSr[i].color = Color.white;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The pause menu's back action resets timeScale to 1 before leaving, because the pause set it
    /// to 0. Resume restores it through ResumeBattle. At stage 3 this closes the tutorial and
    /// starts the fight.
    /// </summary>
    private void AcceptButton() {
        if (menuStage == 1) {
            if(goBtnSelected == 0) {
                RestartBattle();
                SoundManager.instance.UISound((int)SoundManager.UISfx.Confirm);
            }
            if (goBtnSelected == 1) {
                GameMaster.instance.ToMenuScene(2, 0);
                SoundManager.instance.UISound((int)SoundManager.UISfx.Back);
            }
            
        } else if (menuStage == 2) {
            if(pmBtnSelected == 0) {    // Resume
                ResumeBattle();
                SoundManager.instance.UISound((int)SoundManager.UISfx.Confirm);
            }
            if (pmBtnSelected == 1) {   // Back
                Time.timeScale = 1.0f;
                GameMaster.instance.ToMenuScene(2, 0);
                SoundManager.instance.UISound((int)SoundManager.UISfx.Back);
            }
            if (pmBtnSelected == 2) {   // Restart
                Time.timeScale = 1.0f;
                RestartBattle();
                SoundManager.instance.UISound((int)SoundManager.UISfx.Confirm);
            }
        } else if (menuStage == 3) {
            ClosePreFightMenu();
            SoundManager.instance.UISound((int)SoundManager.UISfx.Confirm);
        }
    }

    /// <summary>
    /// The Back sound plays on every call, and stage 3 plays it a second time after closing the
    /// tutorial. Back pauses at stage 0 and resumes at stage 2, so the same input toggles the pause
    /// menu. At stage 1 it leaves for the menu scene, the same as the game-over back button.
    /// </summary>
    private void BackButton() {
        SoundManager.instance.UISound((int)SoundManager.UISfx.Back);
        if (menuStage == 0) {
            PauseBattle();
        } else if (menuStage == 1) {
            GameMaster.instance.ToMenuScene(2, 0);
        } else if (menuStage == 2) {
            ResumeBattle();
        } else if (menuStage == 3) {
            ClosePreFightMenu();
            SoundManager.instance.UISound((int)SoundManager.UISfx.Back);
        }
    }
}
