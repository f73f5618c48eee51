/*
 * Drives the career-mode menu scene. On Start it reads GameMaster.careerStage into menuStage and
 * shows one of two panels: a character-select panel (stage 0) or an equipment-upgrade panel (stage
 * 1). Each panel offers three buttons whose contents are generated at random through ItemManager.
 * Update raycasts each new touch against UI colliders and routes it, by menuStage and menuInfo, to
 * selection, confirm, back or the character-info panel. Selecting a button previews its cost by
 * rewriting the gold and cost texts; confirming calls GameMaster.MakePurchase, writes the choice
 * into GameMaster.instance.cPlayerStats and loads the battle scene. Awake must run first, because
 * every other method uses the references it caches.
 */
using UnityEngine;

public class CareerMenus : MonoBehaviour
{

    // the menuStage will conditionally load the pop-up menus

    // 0 = select free character
    // 1 = select shop item
    // 2 = not developed yet
    // 3 = not developed yet

    // Transform/Camera response
    private Transform tr;
    /// <summary>
    /// Turns touch screen positions into world points for the 2D raycast in Update, so it must be
    /// the camera that renders the menu colliders.
    /// </summary>
    private Camera uiCam;
    /// <summary>
    /// Copied from GameMaster.instance.careerStage in LoadMenu and read by Update and
    /// ToggleCharInfoMenu. Only 0 and 1 load a panel; any other value leaves every panel hidden,
    /// and Update then acts on no touch.
    /// </summary>
    private int menuStage;
    /// <summary>
    /// True while the character-info panel is open. Update checks it before menuStage, so while it
    /// is set only a touch on avatarBtn does anything, and that touch closes the panel.
    /// </summary>
    private bool menuInfo;

    // General Important References
    [SerializeField]
    private Sprite[] cTitleSprite = new Sprite[3];
    [SerializeField]
    private Sprite[] cBtnSprite = new Sprite[2];
    private SpriteRenderer cTitle;


    // General Character Info Display
    [SerializeField]
    private Sprite[] avatarInfoSprite = new Sprite[2];
    /// <summary>
    /// Parent of both header texts: cGold on the same object and cCost on its child "Cost".
    /// </summary>
    private Transform cGoldTr;
    /// <summary>
    /// Shows gold minus the price of the highlighted choice, so it previews the balance after
    /// buying rather than the stored amount.
    /// </summary>
    private TextMesh cGold;
    /// <summary>
    /// Holds "-price" for a priced selection and is empty for the free button 0.
    /// </summary>
    private TextMesh cCost;
    private Transform avatarBtn;
    private SpriteRenderer avatarHeadSr;
    private SpriteRenderer avatarHelmetSr;
    private SpriteRenderer avatarInfoSr;

    private bool cantBuy;


    // Player Info Display
    private Transform ciParent;
    private Transform ciHealthBar;
    private TextMesh ciHealthText;
    private TextMesh ciName;
    private TextMesh ciStrength;
    private TextMesh ciEndurance;
    private TextMesh ciStamina;
    private TextMesh ciWeapon;
    private TextMesh ciShield;
    private TextMesh ciHelmet;
    private TextMesh ciArmor;
    private TextMesh ciGloves;
    private TextMesh ciPants;
    private TextMesh ciShoes;
    /// <summary>
    /// Preview figure in the info panel: stage 0 copies a candidate's sprites into it, and stage 1
    /// builds it from cPlayerStats.
    /// </summary>
    private CharacterSprites ciCharacterSprites;
    private TextMesh ciFame;
    /// <summary>
    /// Its x scale is set to the fame fraction, from 0 to 1, in ToggleCharInfoMenu.
    /// </summary>
    private Transform ciProgressBar;

    // Character Select Menu variables
    private int csSelected; // this is updated on the button touch menu and related with range input in upgradeselect
    // references
    private Transform csParent;
    private Transform csSelectBtn;
    private Transform csBackBtn;
    /// <summary>
    /// The cs arrays are parallel, indexed by button 0 to 2. Their length of 3 bounds the loops in
    /// Awake, LoadCharacterSelection and CharacterButtonSelected.
    /// </summary>
    private Transform[] csCharacterBtn = new Transform[3];
    private SpriteRenderer[] csCharacterBtnSR = new SpriteRenderer[3];
    private GameObject[] csCharacterBtnDark = new GameObject[3];
    private CharacterSprites[] csCharacterSprites = new CharacterSprites[3];
    /// <summary>
    /// Stats components on the three preview characters. LoadCharacterSelection overwrites them on
    /// each load, and the chosen one is pasted into GameMaster's cPlayerStats.
    /// </summary>
    private CharacterStats[] csCharacter = new CharacterStats[3];
    private Transform[] csCharacterRArm = new Transform[3];
    private Transform[] csCharacterLArm = new Transform[3];
    private Transform[] csCharacterLArm2 = new Transform[3];
    private Transform[] csCharacterWeapon = new Transform[3];
    /// <summary>
    /// Scratch Euler angles reused by CharacterButtonSelected. Only z changes, and each
    /// Quaternion.Euler call reads the current z, so each assignment must come right before the
    /// rotation it is meant for.
    /// </summary>
    private Vector3 csCharacterRot = new Vector3(0, 0, 0);
    /// <summary>
    /// Filled as 0, 25 and 50 by index, so each price equals index * 25. That is the amount the
    /// gold preview subtracts in CharacterButtonSelected and ToggleCharInfoMenu.
    /// </summary>
    private int[] csPrice = new int[3];
    private TextMesh[] csPriceText = new TextMesh[3];
    private TextMesh[] csName = new TextMesh[3];

    // Upgrade Select Menu variables
    private int usSelected;
    private Transform usParent;
    private Transform usSelectBtn;
    private Transform usBackBtn;
    private Transform[] usUpgradeBtn = new Transform[3];
    private SpriteRenderer[] usUpgradeBtnSR = new SpriteRenderer[3];
    private GameObject[] usUpgradeBtnDark = new GameObject[3];
    private TextMesh[] usType = new TextMesh[3];
    private TextMesh[] usName = new TextMesh[3];
    private TextMesh[] usStat = new TextMesh[3];
    private TextMesh[] usDifference = new TextMesh[3];
    private TextMesh[] usPrice = new TextMesh[3];
    private SpriteRenderer[] usItemSprite = new SpriteRenderer[3];
    private SpriteRenderer[] usItemSprite2 = new SpriteRenderer[3];
    /// <summary>
    /// CareerUpgrade component on each upgrade button. After RandomUpgrade, its type, item, value,
    /// price, name, typeName and sprite are read for display, and EquipUpgrade applies type and
    /// item.
    /// </summary>
    private CareerUpgrade[] upgrade = new CareerUpgrade[3];
    /// <summary>
    /// Per-button body-part props. LoadUpgradeSelection turns all five off, then turns on at most
    /// one, chosen by upgrade type.
    /// </summary>
    private GameObject[] usPropHead = new GameObject[3];
    private GameObject[] usPropTorso = new GameObject[3];
    private GameObject[] usPropArms = new GameObject[3];
    private GameObject[] usPropLegs = new GameObject[3];
    private GameObject[] usPropFeet = new GameObject[3];
    private Transform[] usItemSpriteTr = new Transform[3];

    /// <summary>
    /// Local offsets for each button's item sprite, indexed by upgrade type as in
    /// LoadUpgradeSelection: 0 armor, 1 helmet, 2 gloves, 3 shield, 4 weapon, 5 pants, 6 shoes.
    /// </summary>
    Vector3[] usItemSpritePos = new Vector3[7] {
        new Vector3(0.056f, -0.002f, 0f),
        new Vector3(-0.043f, 0.115f, 0f),
        new Vector3(0.0925f, -0.018f, 0f),
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, -0.2f, 0f),
        new Vector3(-0.015f, 0.235f, 0f),
        new Vector3(-0.2f, -0.235f, 0f)
    };

    // Input/Touch Response
    private Touch touch;
    /// <summary>
    /// Result of the latest touch raycast. When no collider is under the point its transform is
    /// null, so it matches no button.
    /// </summary>
    private RaycastHit2D hit;

    // States
    private Color32 clrOrange = new Color32(255, 192, 0, 255);
    private Color32 clrRed = new Color32(222, 0, 0, 255);
    private Color clrGrey = new Color(0.7f, 0.7f, 0.7f);

    // ////////////////////////////////////////////////////////////////////////// //
    // ////////////////////////////////////////////////////////////////////////// //
    // ////////////////////////////////////////////////////////////////////////// //

    void Awake()
    {
        // Tranform reference
        tr = GetComponent<Transform>();
        // GameObject.Find returns null when nothing has that name, and the chained GetComponent
        // would then throw, so the scene needs an object named UICamera.
        uiCam = GameObject.Find("UICamera").GetComponent<Camera>();
        // General Important References
        cTitle = tr.Find("Title").GetComponent<SpriteRenderer>();

        cGoldTr = tr.Find("Gold").GetComponent<Transform>();
        cGold = cGoldTr.GetComponent<TextMesh>();
        cCost = cGoldTr.Find("Cost").GetComponent<TextMesh>();

        avatarBtn = tr.Find("AvatarBtn").GetComponent<Transform>();
        avatarHeadSr = avatarBtn.Find("AvatarHead").GetComponent<SpriteRenderer>();
        avatarHelmetSr = avatarBtn.Find("AvatarHead/AvatarHelmet").GetComponent<SpriteRenderer>();
        avatarInfoSr = avatarBtn.Find("AvatarInfo").GetComponent<SpriteRenderer>();

        // Player Info Display
        ciParent = GameObject.Find("CharInfo").GetComponent<Transform>();
        ciHealthBar = ciParent.Find("Health/HealthBarParent/HealthBar").GetComponent<Transform>();
        ciHealthText = ciParent.Find("Health/HealthText").GetComponent<TextMesh>();
        ciName = ciParent.Find("Name").GetComponent<TextMesh>();
        ciStrength = ciParent.Find("Strength").GetComponent<TextMesh>();
        ciEndurance = ciParent.Find("Endurance").GetComponent<TextMesh>();
        ciStamina = ciParent.Find("Stamina").GetComponent<TextMesh>();
        ciWeapon = ciParent.Find("Weapon").GetComponent<TextMesh>();
        ciShield = ciParent.Find("Shield").GetComponent<TextMesh>();
        ciHelmet = ciParent.Find("Helmet").GetComponent<TextMesh>();
        ciArmor = ciParent.Find("Armor").GetComponent<TextMesh>();
        ciGloves = ciParent.Find("Gloves").GetComponent<TextMesh>();
        ciPants = ciParent.Find("Pants").GetComponent<TextMesh>();
        ciShoes = ciParent.Find("Shoes").GetComponent<TextMesh>();
        ciCharacterSprites = ciParent.Find("Character").GetComponent<CharacterSprites>();
        ciFame = ciParent.Find("FameText").GetComponent<TextMesh>();
        ciProgressBar = ciParent.Find("FameText/ProgressBarBG/ProgressBar").GetComponent<Transform>();

        // Character Select Menu
        csParent = GameObject.Find("CharSelect").GetComponent<Transform>();
        csSelectBtn = csParent.Find("Select").GetComponent<Transform>();
        csBackBtn = csParent.Find("Back").GetComponent<Transform>();
        for (int i = 0; i < csCharacterBtn.Length; i++) {
            // Names such as CharacterBtn0 and Character0 are built from the loop index, so the
            // scene children must be numbered 0 to 2 to match the array length.
            csCharacterBtn[i] = csParent.Find("CharacterBtn" + i).GetComponent<Transform>();
            csCharacterBtnSR[i] = csParent.Find("CharacterBtn" + i).GetComponent<SpriteRenderer>();
            csCharacterBtnDark[i] = csParent.Find("CharacterBtn" + i + "/ScrollDark").gameObject;
            csCharacter[i] = csCharacterBtn[i].Find("Character" + i).GetComponent<CharacterStats>();
            csCharacterSprites[i] = csCharacterBtn[i].Find("Character" + i).GetComponent<CharacterSprites>();
            csPriceText[i] = csCharacterBtn[i].Find("Price").GetComponent<TextMesh>();
            csCharacterRArm[i] = csCharacterBtn[i].Find("Character" + i + "/Torso/UpperArmRight").GetComponent<Transform>();
            csCharacterLArm[i] = csCharacterBtn[i].Find("Character" + i + "/Torso/UpperArmLeft").GetComponent<Transform>();
            csCharacterLArm2[i] = csCharacterBtn[i].Find("Character" + i + "/Torso/UpperArmLeft/LowerArmLeft").GetComponent<Transform>();
            csCharacterWeapon[i] = csCharacterBtn[i].Find("Character" + i + "/Torso/UpperArmRight/LowerArmRight/HandRight/Weapon").GetComponent<Transform>();
            csName[i] = csCharacterBtn[i].Find("Name").GetComponent<TextMesh>();
        }


        // Upgrade Select Menu
        usParent = GameObject.Find("UpgradeSelect").GetComponent<Transform>();
        usSelectBtn = usParent.Find("Select").GetComponent<Transform>();
        usBackBtn = usParent.Find("Back").GetComponent<Transform>();
        for (int i = 0; i < usUpgradeBtn.Length; i++) {
            // UpgradeBtn0 to UpgradeBtn2 must each carry a CareerUpgrade component and the Type,
            // Name, Stat, Difference, Price, Sprite, Sprite2 and SpriteProps children.
            usUpgradeBtn[i] = usParent.Find("UpgradeBtn" + i).GetComponent<Transform>();
            usUpgradeBtnSR[i] = usParent.Find("UpgradeBtn" + i).GetComponent<SpriteRenderer>();
            usUpgradeBtnDark[i] = usParent.Find("UpgradeBtn" + i + "/ScrollDark").gameObject;
            usType[i] = usUpgradeBtn[i].Find("Type").GetComponent<TextMesh>();
            usName[i] = usUpgradeBtn[i].Find("Name").GetComponent<TextMesh>();
            usStat[i] = usUpgradeBtn[i].Find("Stat").GetComponent<TextMesh>();
            usDifference[i] = usUpgradeBtn[i].Find("Difference").GetComponent<TextMesh>();
            usPrice[i] = usUpgradeBtn[i].Find("Price").GetComponent<TextMesh>();
            usItemSprite[i] = usUpgradeBtn[i].Find("Sprite").GetComponent<SpriteRenderer>();
            usItemSpriteTr[i] = usUpgradeBtn[i].Find("Sprite").GetComponent<Transform>();
            usItemSprite2[i] = usUpgradeBtn[i].Find("Sprite2").GetComponent<SpriteRenderer>();
            upgrade[i] = usUpgradeBtn[i].GetComponent<CareerUpgrade>();
            usPropHead[i] = usUpgradeBtn[i].Find("SpriteProps/PropHead").gameObject;
            usPropTorso[i] = usUpgradeBtn[i].Find("SpriteProps/PropTorso").gameObject;
            usPropArms[i] = usUpgradeBtn[i].Find("SpriteProps/PropArms").gameObject;
            usPropLegs[i] = usUpgradeBtn[i].Find("SpriteProps/PropLegs").gameObject;
            usPropFeet[i] = usUpgradeBtn[i].Find("SpriteProps/PropFeet").gameObject;
        }
    }

    // Use this for initialization
    void Start()
    {
        // LoadMenu runs here rather than in Awake, after every reference is cached. It needs
        // GameMaster.instance and ItemManager.instance to exist already.
        GameMaster.instance.FadeIn(4);
        LoadMenu();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A)) {

        }
        else if (Input.GetKeyDown(KeyCode.D)) {
            // The D key pastes the highlighted candidate's stats and enters battle without calling
            // ConfirmCharacter or changing careerStage.
            GameMaster.instance.cPlayerStats.PasteCharacterStats(csCharacter[csSelected]);
            GameMaster.instance.ToBattleScene();
        }
            



        // Every touch in the frame is handled in turn, so two touches that begin in the same frame
        // can both act.
        for (int i = 0; i < Input.touches.Length; i++) {
            touch = Input.GetTouch(i);

            // Only the frame in which a touch begins counts, so a held finger presses a button
            // once.
            if (touch.phase == TouchPhase.Began) { // see if this results in less touch accuracy

                // A Raycast with a zero direction tests only the single world point under the
                // touch against 2D colliders.
                hit = Physics2D.Raycast(uiCam.ScreenToWorldPoint(touch.position), Vector2.zero);

                if (menuInfo == true) { // Character Info Menu
                    if (hit.transform == avatarBtn) {
                        ToggleCharInfoMenu(false);
                    }
                } else if (menuStage == 0) { // Select Character ---------------------------------- //
                    if (hit.transform == csSelectBtn) {
						// ConfirmCharacter passes the candidate's price to
						// GameMaster.MakePurchase. If that returns false, nothing else happens and
						// the menu stays as it was.
						if (ConfirmCharacter()) {
							// LoadMenu copies careerStage into menuStage, so setting it to 1 makes
							// the next load of this menu open the upgrade panel.
							GameMaster.instance.careerStage = 1; // direct GM to begin the next next stage
							GameMaster.instance.cPlayerStats.PasteCharacterStats(csCharacter[csSelected]); // not only are you displaying stats on menu, you're conveying them to the GameMaster stats singleton.
							GameMaster.instance.ToBattleScene(); // move to combat scene
						}
                    }
                    else if (hit.transform == csBackBtn) { // return.
                        // Back leaves through GameMaster without a purchase and without touching
                        // cPlayerStats or careerStage.
                        GameMaster.instance.ToMenuScene(-1, 0);
                    } else if (hit.transform == avatarBtn) {
                        ToggleCharInfoMenu(true);
                    } else {
                        for (int k = 0; k < csCharacterBtn.Length; k++) { // Select Character Button
                            // A candidate is selected only if it is affordable and not already
                            // highlighted. Touching a dimmed, unaffordable one leaves the previous
                            // highlight and cost preview in place.
                            if (hit.transform == csCharacterBtn[k] && AffordsCharacter(k) && k != csSelected) {
                                CharacterButtonSelected(k);
                            }
                        }
                    }
                } else if (menuStage == 1) { // Buy Upgrade -------------------------------------- //
                    if (hit.transform == usSelectBtn) {
                        // ConfirmUpgrade succeeds for free button 0 or when MakePurchase accepts
                        // the price. Only then does EquipUpgrade write the item into cPlayerStats
                        // before the battle scene loads.
                        if (ConfirmUpgrade()) {
                            EquipUpgrade(); // equip that thang
                            GameMaster.instance.ToBattleScene();
                        }
                    }
                    else if (hit.transform == usBackBtn) { // return.
                        GameMaster.instance.ToMenuScene(-1, 0);
                    } else if (hit.transform == avatarBtn) {
                        ToggleCharInfoMenu(true);
                    } else {
                        for (int k = 0; k < usUpgradeBtn.Length; k++) { // Select Item Button
                            // Same rule as the character buttons: the button must be affordable
                            // and not already highlighted.
                            if (hit.transform == usUpgradeBtn[k] && AffordsUpgrade(k) && k != usSelected) {
                                UpgradeButtonSelected(k);
                            }
                        }
                    }

                } else if (menuStage == 2) {
                    // not developed yet
                }
            }
        }
    }

    // ////////////////////////////////////////////////////////////////////////// //
    // ////////////////////////////////////////////////////////////////////////// //
    // ////////////////////////////////////////////////////////////////////////// //


    void LoadMenu() {
        menuStage = GameMaster.instance.careerStage;
        // The "n0" format adds group separators and no decimals; for example, 1234 becomes "1,234"
        // under a culture that uses commas.
        cGold.text = GameMaster.instance.gold.ToString("n0");
        cCost.text = string.Empty;
        // All panels, including the info panel, are hidden first, so at most one selection panel
        // is visible once the matching loader runs.
        DisableAllMenus();
        if (menuStage == 0) { // character selection
            LoadCharacterSelection();
        } else if (menuStage == 1) { // an upgrade (equipment) selection
            LoadUpgradeSelection();
        } else if (menuStage == 2) {
            // not included yet
        } else if (menuStage == 3) {
            // not included yet
        }

    }

    void DisableAllMenus() {
        ciParent.gameObject.SetActive(false);
        csParent.gameObject.SetActive(false);
        usParent.gameObject.SetActive(false);
    }

    // for character info section ------------------------------------------------------------ //
    void ToggleCharInfoMenu(bool _tog) {
        if (_tog == true) {
            if (menuStage == 0) {
                csParent.gameObject.SetActive(false);
                // gameobject references
                Vector3 h = Vector3.one;
                h.x = 1f;
                ciHealthBar.localScale = h;
                ciHealthText.text = "100 / 100";


                // The equipment fields are indices into ItemManager's tables. The weapon line
                // shows melee, the shield line health, and the other slots armor.
                string raceName = ItemManager.instance.GetNameOfRace(csCharacter[csSelected].race);
                ciName.text = csCharacter[csSelected].name + " (" + raceName + ")";
                ciStrength.text = string.Empty + csCharacter[csSelected].strength;
                ciEndurance.text = string.Empty + csCharacter[csSelected].endurance;
                ciStamina.text = string.Empty + csCharacter[csSelected].stamina;
                ciWeapon.text = string.Empty + ItemManager.instance.weapon[csCharacter[csSelected].weapon].melee;
                ciShield.text = string.Empty + ItemManager.instance.shield[csCharacter[csSelected].shield].health;
                ciHelmet.text = string.Empty + ItemManager.instance.helmet[csCharacter[csSelected].helmet].armor;
                ciArmor.text = string.Empty + ItemManager.instance.armor[csCharacter[csSelected].armor].armor;
                ciGloves.text = string.Empty + ItemManager.instance.gloves[csCharacter[csSelected].gloves].armor;
                ciPants.text = string.Empty + ItemManager.instance.pants[csCharacter[csSelected].pants].armor;
                ciShoes.text = string.Empty + ItemManager.instance.shoes[csCharacter[csSelected].shoes].armor;

                // The preview figure takes the candidate's current sprites rather than rebuilding
                // them from stats as stage 1 does.
                ciCharacterSprites.PasteAllSprites(csCharacterSprites[csSelected]);

                // While a priced candidate is highlighted, the header shows gold minus its price.
                // Opening the info panel shows the real balance instead, and closing puts the
                // preview back.
                if (csSelected > 0) {
                    cGold.text = GameMaster.instance.gold.ToString("n0");
                    cCost.text = string.Empty;
                }
                
            } else if (menuStage == 1) {
                usParent.gameObject.SetActive(false);
                // gameobject references
                Vector3 h = Vector3.one;
                // Health over 100 gives the bar width; for example, health 75 gives an x scale of
                // 0.75. This value is not clamped, unlike the fame bar.
                h.x = GameMaster.instance.cPlayerStats.health / 100f;
                ciHealthBar.localScale = h;
                // RoundToInt rounds halves to even, so health 72.5 shows as "72 / 100".
                ciHealthText.text = string.Empty + Mathf.RoundToInt(GameMaster.instance.cPlayerStats.health) + " / 100";

                string raceName = ItemManager.instance.GetNameOfRace(GameMaster.instance.cPlayerStats.race);
                ciName.text = GameMaster.instance.cPlayerStats.name + " (" + raceName + ")";
                ciStrength.text = string.Empty + GameMaster.instance.cPlayerStats.strength;
                ciEndurance.text = string.Empty + GameMaster.instance.cPlayerStats.endurance;
                ciStamina.text = string.Empty + GameMaster.instance.cPlayerStats.stamina;
                ciWeapon.text = string.Empty + ItemManager.instance.weapon[GameMaster.instance.cPlayerStats.weapon].melee;
                ciShield.text = string.Empty + ItemManager.instance.shield[GameMaster.instance.cPlayerStats.shield].health;
                ciHelmet.text = string.Empty + ItemManager.instance.helmet[GameMaster.instance.cPlayerStats.helmet].armor;
                ciArmor.text = string.Empty + ItemManager.instance.armor[GameMaster.instance.cPlayerStats.armor].armor;
                ciGloves.text = string.Empty + ItemManager.instance.gloves[GameMaster.instance.cPlayerStats.gloves].armor;
                ciPants.text = string.Empty + ItemManager.instance.pants[GameMaster.instance.cPlayerStats.pants].armor;
                ciShoes.text = string.Empty + ItemManager.instance.shoes[GameMaster.instance.cPlayerStats.shoes].armor;

                // The figure is rebuilt from cPlayerStats, so equipment bought in earlier stages
                // appears on it.
                ciCharacterSprites.StatsToSprites(GameMaster.instance.cPlayerStats);

                if (usSelected > 0) {
                    cGold.text = GameMaster.instance.gold.ToString("n0");
                    cCost.text = string.Empty;
                }
            }
            cTitle.sprite = cTitleSprite[2];
            avatarInfoSr.sprite = avatarInfoSprite[1];
            ciFame.text = string.Empty + GameMaster.instance.cCurFame + " / " + GameMaster.instance.cNextFameLevel;
            Vector3 m = Vector3.one;
            // The float casts avoid integer division. For example, 30 fame of 120 gives 0.25, and
            // 150 of 120 clamps to 1.
            m.x = Mathf.Clamp((float)GameMaster.instance.cCurFame / (float)GameMaster.instance.cNextFameLevel, 0, 1f);
            ciProgressBar.localScale = m;
        } else {
            if (menuStage == 0) {
                csParent.gameObject.SetActive(true);
                cTitle.sprite = cTitleSprite[0];
                if (csSelected > 0) {
                    // csSelected * 25 equals csPrice[csSelected]. For example, with 200 gold and
                    // candidate 2 highlighted, the header shows "150" and the cost "-50".
                    cGold.text = (GameMaster.instance.gold - csSelected * 25).ToString("n0");
                    cCost.text = "-" + (csSelected * 25).ToString("n0");
                }

            } else if (menuStage == 1) {
                usParent.gameObject.SetActive(true);
                cTitle.sprite = cTitleSprite[1];
                if (usSelected > 0) {
                    // Reapplies the same preview as UpgradeButtonSelected, subtracting the
                    // highlighted upgrade's price from the shown gold.
                    cGold.text = (GameMaster.instance.gold - upgrade[usSelected].price).ToString("n0");
                    cCost.text = "-" + upgrade[usSelected].price.ToString("n0");
                }
            }
            avatarInfoSr.sprite = avatarInfoSprite[0];
        }

        // Runs after both branches so the panel's visibility and menuInfo always change together.
        ciParent.gameObject.SetActive(_tog);
        menuInfo = _tog;
    }

    /// <summary>
    /// Generates three random candidates in place on the preview characters, prices them by index,
    /// dims any the player cannot afford and highlights the free one. It reads GameMaster gold, so
    /// the gold must be current before this runs.
    /// </summary>
    void LoadCharacterSelection() {
        csParent.gameObject.SetActive(true);
        cTitle.sprite = cTitleSprite[0];
        // generate 3 types of character stats from presets.
        for (int i = 0; i < csCharacter.Length; i++) {
            // generate character stats
            int rt = Random.Range(0, ItemManager.instance.races);
            csCharacter[i].race = rt;
            csCharacter[i].name = ItemManager.instance.GetRandomName(rt);
            csName[i].text = csCharacter[i].name;
            csCharacter[i].strength = ItemManager.instance.GetStrength(rt);
            csCharacter[i].endurance = ItemManager.instance.GetEndurance(rt);
            csCharacter[i].stamina = ItemManager.instance.GetStamina(rt);
            // generate sprites
            csCharacter[i].torso = ItemManager.instance.GetRandomBodyPart(rt, 0);
            csCharacter[i].head = ItemManager.instance.GetRandomBodyPart(rt, 1);
            csCharacter[i].upperArm = ItemManager.instance.GetRandomBodyPart(rt, 2);
            csCharacter[i].lowerArm = ItemManager.instance.GetRandomBodyPart(rt, 3);
            csCharacter[i].legs = ItemManager.instance.GetRandomBodyPart(rt, 4);
            csCharacter[i].feet = ItemManager.instance.GetRandomBodyPart(rt, 5);
            // generate equipment from loadouts (upgrades can come later)
            csCharacter[i].armor = 0;
            csCharacter[i].helmet = 0;
            csCharacter[i].gloves = 0;
            csCharacter[i].shield = 0;
            // The category codes match the upgrade types used below: 4 weapon, 1 helmet and 5
            // pants.
            csCharacter[i].weapon = ItemManager.instance.GetRandomEquipment(4);
            // weaponType is copied from the weapon table so it always matches the drawn weapon, as
            // EquipUpgrade also does.
            csCharacter[i].weaponType = ItemManager.instance.weapon[csCharacter[i].weapon].type;
            csCharacter[i].pants = 0;
            csCharacter[i].shoes = 0;
            // generate equipment further from preset loadouts
            if(i == 1) { // more valuable
                csCharacter[i].helmet = ItemManager.instance.GetRandomEquipment(1);
            } else if (i== 2) { // most valuable
                csCharacter[i].helmet = ItemManager.instance.GetRandomEquipment(1);
                csCharacter[i].pants = ItemManager.instance.GetRandomEquipment(5);
            }

            if (i == 0) {
                csPrice[0] = 0;
            } else if (i == 1) {
                csPrice[1] = 25;
            } else if (i == 2) {
                csPrice[2] = 50;
            }

            // Candidate 0 is free and always lit. A priced candidate stays dark with a red price
            // until affordable; for example, with 30 gold, candidate 1 (25) is lit and candidate 2
            // (50) is dark.
            if (i > 0) { 
                csPriceText[i].text = csPrice[i].ToString();
                if (AffordsCharacter(i)) {
                    csCharacterBtnDark[i].SetActive(false);
                } else {
                    csPriceText[i].color = Color.red;
                }
            }  else {
                csCharacterBtnDark[i].SetActive(false);
            }

            // Sprites refresh only after all stats and equipment for this candidate are set.
            csCharacterSprites[i].UpdateAllSprites();


        }
        // Highlighting the free candidate first guarantees an affordable default and resets the
        // header to the full balance.
        CharacterButtonSelected(0);


    }
    /// <summary>
    /// Makes _btn the selection: enlarges it, swaps its button sprite, poses its figure with arms
    /// raised and weapon turned, and previews its cost. Every other candidate returns to the
    /// smaller rest pose.
    /// </summary>
    void CharacterButtonSelected(int _btn) {
        csSelected = _btn;
        for (int i = 0; i < csCharacterBtn.Length; i++) {
			if (i == _btn) {
                // The avatar button takes sprite indices 1 and 9 from the chosen character's
                // CharacterSprites.
                avatarHeadSr.sprite = csCharacterSprites[i].GetCharacterSprite(1);
                avatarHelmetSr.sprite = csCharacterSprites[i].GetCharacterSprite(9);
                csCharacterBtn[i].localScale = Vector3.one * 0.95f;
                csCharacterBtnSR[i].sprite = cBtnSprite[1];

                // The raised pose is upper right arm 220, upper left arm 45, lower left arm 315
                // and weapon 140 degrees about z.
                csCharacterRot.z = 220;
                csCharacterRArm[i].localRotation = Quaternion.Euler(csCharacterRot);
                csCharacterRot.z = 45;
                csCharacterLArm[i].localRotation = Quaternion.Euler(csCharacterRot);
                csCharacterRot.z = 315;
                csCharacterLArm2[i].localRotation = Quaternion.Euler(csCharacterRot);
                csCharacterRot.z = 140;
                csCharacterWeapon[i].localRotation = Quaternion.Euler(csCharacterRot);

                if (i > 0) {
                    // The price is computed as i * 25, matching csPrice; for example, 100 gold
                    // with candidate 1 shows "75" and "-25".
                    cGold.text = (GameMaster.instance.gold - i * 25).ToString("n0");
                    cCost.text = "-" + (i * 25).ToString("n0");
                } else {
                    cGold.text = GameMaster.instance.gold.ToString("n0");
                    cCost.text = string.Empty;
                }
			} else {
                // Unselected figures rest with all arms at 0 degrees and the weapon at 90.
                csCharacterBtnSR[i].sprite = cBtnSprite[0];
                csCharacterBtn[i].localScale = Vector3.one * 0.9f;
                csCharacterRot.z = 0;
                csCharacterRArm[i].localRotation = Quaternion.Euler(csCharacterRot);
                csCharacterLArm[i].localRotation = Quaternion.Euler(csCharacterRot);
                csCharacterLArm2[i].localRotation = Quaternion.Euler(csCharacterRot);
                csCharacterRot.z = 90;
                csCharacterWeapon[i].localRotation = Quaternion.Euler(csCharacterRot);
            }
        }
    }
    /// <summary>
    /// Candidate 0 is always affordable. Others need gold of at least their price, so exactly 25
    /// gold affords candidate 1.
    /// </summary>
    bool AffordsCharacter(int _c) {
        if (_c > 0) {
            if (GameMaster.instance.gold >= csPrice[_c]) {
                return true;
            } else {
                return false;
            }
        } else {
            return true;
        }
    }
	/// <summary>
	/// Calls MakePurchase even for the free candidate 0, with a price of 0, and the candidate is
	/// accepted only if that call returns true.
	/// </summary>
	bool ConfirmCharacter() {
		if (GameMaster.instance.MakePurchase(csPrice[csSelected])) {
			return true;
		} else {
			return false;
		}
	}

    /// <summary>
    /// Rolls three upgrades, fills each button's texts and sprite, and places the item sprite and
    /// body prop by type. It shows how much each upgrade beats the player's current item in the
    /// same slot, then highlights free button 0.
    /// </summary>
    void LoadUpgradeSelection() {
        usParent.gameObject.SetActive(true);
        cTitle.sprite = cTitleSprite[1];
        // The avatar shows the player's own head and helmet from cPlayerStats, not a candidate's.
        avatarHeadSr.sprite = ItemManager.instance.GetBodyPartSprite(GameMaster.instance.cPlayerStats.race, 1, GameMaster.instance.cPlayerStats.head);
        avatarHelmetSr.sprite = ItemManager.instance.helmet[GameMaster.instance.cPlayerStats.helmet].sprite;

        // generate upgrade items
        for (int i = 0; i < usUpgradeBtn.Length; i++) {
            upgrade[i].RandomUpgrade();
            usType[i].text = upgrade[i].typeName;
            // Names longer than 11 characters are split across two lines by FitText.
            usName[i].text = FitText(upgrade[i].name, 11); 
            usStat[i].text = upgrade[i].value.ToString();
            // Button 0 gets no price text and is never dimmed, since ConfirmUpgrade treats it as
            // free.
            if (i > 0) {
                usPrice[i].text = upgrade[i].price.ToString();
                if (AffordsUpgrade(i)) {
                    usUpgradeBtnDark[i].SetActive(false);
                } else {
                    usPrice[i].color = Color.red;
                }
            } else {
                usUpgradeBtnDark[i].SetActive(false);
            }

            usItemSprite[i].sprite = upgrade[i].sprite;

            // turn off equipment props by default
            usPropHead[i].SetActive(false);
            usPropTorso[i].SetActive(false);
            usPropArms[i].SetActive(false);
            usPropLegs[i].SetActive(false);
            usPropFeet[i].SetActive(false);
            // The shown difference is the new value minus the value of the item now in the same
            // slot. For example, armor valued 12 over current armor 8 shows "(+4)". The shield
            // compares health and the weapon melee, while any type outside 0 to 6 keeps 0.
            int difference = 0;
            if (upgrade[i].type == 0) { // armor
                usPropTorso[i].SetActive(true);
                usItemSpriteTr[i].localPosition = usItemSpritePos[0];
                difference = upgrade[i].value - ItemManager.instance.armor[GameMaster.instance.cPlayerStats.armor].armor;
            } else if (upgrade[i].type == 1) { // helmet
                usPropHead[i].SetActive(true);
                usItemSpriteTr[i].localPosition = usItemSpritePos[1];
                difference = upgrade[i].value - ItemManager.instance.helmet[GameMaster.instance.cPlayerStats.helmet].armor;
            } else if (upgrade[i].type == 2) { // gloves
                usPropArms[i].SetActive(true);
                // Only gloves fill the second sprite as well.
                usItemSprite2[i].sprite = upgrade[i].sprite;
                usItemSpriteTr[i].localPosition = usItemSpritePos[2];
                difference = upgrade[i].value - ItemManager.instance.gloves[GameMaster.instance.cPlayerStats.gloves].armor;
            } else if (upgrade[i].type == 3) { // shield
                usItemSpriteTr[i].localPosition = usItemSpritePos[3];
                difference = upgrade[i].value - ItemManager.instance.shield[GameMaster.instance.cPlayerStats.shield].health;
            } else if (upgrade[i].type == 4) { // weapon
                usItemSpriteTr[i].localPosition = usItemSpritePos[4];
                difference = upgrade[i].value - ItemManager.instance.weapon[GameMaster.instance.cPlayerStats.weapon].melee;
            } else if (upgrade[i].type == 5) { // pants
                usPropLegs[i].SetActive(true);
                usItemSpriteTr[i].localPosition = usItemSpritePos[5];
                difference = upgrade[i].value - ItemManager.instance.pants[GameMaster.instance.cPlayerStats.pants].armor;
            } else if (upgrade[i].type == 6) { // shoes
                usPropFeet[i].SetActive(true);
                usItemSpriteTr[i].localPosition = usItemSpritePos[6];
                difference = upgrade[i].value - ItemManager.instance.shoes[GameMaster.instance.cPlayerStats.shoes].armor;
            }
            usDifference[i].text = "(+" + difference + ")";
        }
        // Highlighting button 0 resets the header to the full balance.
        UpgradeButtonSelected(0);


    }
    /// <summary>
    /// Highlights _btn at full scale with the selected sprite and previews its price against gold;
    /// the other buttons shrink to 0.9 with the plain sprite.
    /// </summary>
    void UpgradeButtonSelected(int _btn) {
        usSelected = _btn;
        for (int i = 0; i < usUpgradeBtn.Length; i++) {
            if (i == _btn) {
                usUpgradeBtnSR[i].sprite = cBtnSprite[1];
                usUpgradeBtn[i].localScale = Vector3.one;
                if (i > 0) {
                    cGold.text = (GameMaster.instance.gold - upgrade[i].price).ToString("n0");
                    // Unlike the gold text, the cost here is not formatted with "n0", so 1500
                    // shows as "-1500".
                    cCost.text = "-" + upgrade[i].price;
                } else {
                    cGold.text = GameMaster.instance.gold.ToString("n0");
                    cCost.text = string.Empty;
                }
            } else {
                usUpgradeBtnSR[i].sprite = cBtnSprite[0];
                usUpgradeBtn[i].localScale = Vector3.one * 0.9f;
            }
        }
    }
    /// <summary>
    /// Button 0 is always affordable; the others need gold at least equal to their rolled price.
    /// </summary>
    bool AffordsUpgrade(int _u) {
        if (_u > 0) {
            if (GameMaster.instance.gold >= upgrade[_u].price) {
                return true;
            } else {
                return false;
            }
        } else {
            return true;
        }
    }
    /// <summary>
    /// Button 0 returns true without calling MakePurchase. Other buttons depend on its result, and
    /// Update equips only on true.
    /// </summary>
    bool ConfirmUpgrade() {
        if (usSelected > 0) {
            if (GameMaster.instance.MakePurchase(upgrade[usSelected].price)) {
                return true;
            } else {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Writes the chosen item index into the slot matching the upgrade's type, using the same 0 to
    /// 6 codes as LoadUpgradeSelection. A type outside that range changes nothing.
    /// </summary>
    void EquipUpgrade() {
        if (upgrade[usSelected].type == 0) {
            GameMaster.instance.cPlayerStats.armor = upgrade[usSelected].item;
        } else if (upgrade[usSelected].type == 1) {
            GameMaster.instance.cPlayerStats.helmet = upgrade[usSelected].item;
        } else if (upgrade[usSelected].type == 2) {
            GameMaster.instance.cPlayerStats.gloves = upgrade[usSelected].item;
        } else if (upgrade[usSelected].type == 3) {
            GameMaster.instance.cPlayerStats.shield = upgrade[usSelected].item;
        } else if (upgrade[usSelected].type == 4) {
            GameMaster.instance.cPlayerStats.weapon = upgrade[usSelected].item;
            // Keeps weaponType in step with the new weapon, as LoadCharacterSelection does for
            // candidates.
            GameMaster.instance.cPlayerStats.weaponType = ItemManager.instance.weapon[upgrade[usSelected].item].type;
        } else if (upgrade[usSelected].type == 5) {
            GameMaster.instance.cPlayerStats.pants = upgrade[usSelected].item;
        } else if (upgrade[usSelected].type == 6) {
            GameMaster.instance.cPlayerStats.shoes = upgrade[usSelected].item;
        }
    }

    /// <summary>
    /// Strings of at most _width characters return unchanged; longer ones get one break at index
    /// _width, so the first line keeps exactly _width characters. For example, "Iron Shield Plus"
    /// at 11 becomes "Iron Shield", then " Plus" on the next line, because the kept space starts
    /// the second line.
    /// </summary>
    string FitText(string _string, int _width) {
        if (_string.Length > _width) {
            // If the character at the cut is not a space, a hyphen is added because the cut splits
            // a word. For example "Longswordsman" at width 11 is broken as "Longswordsm-" then
            // "an". Only one break is ever made, so a very long name can still
            // overflow the second line.
            if (_string[_width] != ' ') {
                _string = _string.Insert(_width, "-\n");
            } else {
                _string = _string.Insert(_width, "\n");
            }
            return _string;
        } else {
            return _string;
        }
    }
}
