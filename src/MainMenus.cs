/*
 * Drives a three-panel title menu (main, store, options) from gamepad and keyboard input: it moves
 * a highlighted selection, switches panels and starts a game mode. Awake caches the child
 * renderers and texts by hierarchy path. Start sets the first highlights and the game mode read
 * from GameMaster. Update turns axis and button input into MoveCursor, AcceptButton and BackButton
 * calls. The highlight is tracked by index in mmBtnSelected and omBtnSelected, and SelectButton
 * clears the old tint through DeselectButton before tinting the new button. The game-mode carousel
 * shows the chosen mode in the centre slot with its neighbours on either side, wrapping at both
 * ends.
 */
using UnityEngine;

public class MainMenus : MonoBehaviour
{
    private Transform tr;
    private Camera uiCam;
    private SpriteRenderer titleSr;
    /// <summary>
    /// Panel index 0 is MainMenu, 1 is StoreMenu and 2 is OptionsMenu; curSubMenu and titleSprite
    /// use the same numbering.
    /// </summary>
    private GameObject[] subMenu = new GameObject[3];
    /// <summary>
    /// Indexed by panel number, so it needs one sprite per entry in subMenu.
    /// </summary>
    [SerializeField] private Sprite[] titleSprite;
    private int curSubMenu;
    // Main Menu
    private Transform[] mmGameModeBtn = new Transform[3];
    /// <summary>
    /// Slot 0 is the centre Play slot, slot 1 the left slot (previous mode) and slot 2 the right
    /// slot (next mode), in the same order as mmGameModeBtn.
    /// </summary>
    private SpriteRenderer[] mmGameModeBtnIconSr = new SpriteRenderer[3];
    private SpriteRenderer[] mmGameModeBtnBgSr = new SpriteRenderer[3];
    private TextMesh[] mmGameModeBtnText = new TextMesh[3];
    /// <summary>
    /// Names, descriptions and icons share one index, the game-mode number read from GameMaster and
    /// passed back to it, so the three arrays must stay the same length.
    /// </summary>
    private string[] mmGameModeName = { "CAREER", "ARCADE", "QUICK FIGHT" };
    private string[] mmGameModeDesc = { "Coming in a future version.", "Coming in a future version.", "Fight against the CPU or against another\nplayer in local multiplayer." };
    [SerializeField] private Sprite[] mmGameModeIconSprite = new Sprite[3];
    private TextMesh mmGameModeDescText; 
    private Transform mmWebsiteBtn;
    private Transform mmTwitterBtn;
    private Transform mmStoreBtn;
    private Transform mmOptionsBtn;
    private Transform mmQuitBtn;
    /// <summary>
    /// Main-menu index 0 is the Play slot, so index n from 1 to 5 tints mmBtnSr[n - 1], and 5 is
    /// Quit.
    /// </summary>
    private SpriteRenderer[] mmBtnSr = new SpriteRenderer[5];
    /// <summary>
    /// Kept within 0 to 2 by the wrapping in ScrollGameModeButton and SelectGameMode.
    /// </summary>
    private int mmGameModeSelected;
    // Store Menu
    private TextMesh smGoldText;
    private Transform smConfirmBtn;
    // Options Menu
    private Transform[] omOptionBtn = new Transform[5];
    private SpriteRenderer[] omOptionBtnSr = new SpriteRenderer[5];
    private Transform omConfirmBtn;
    private SpriteRenderer omConfirmBtnSr;
    /// <summary>
    /// A tint of selClr marks the highlighted button, and Color.white marks a button that is not
    /// highlighted.
    /// </summary>
    private Color selClr = new Color(1f, 0.5f, 0.5f, 1f);
    private Touch touch;
    private RaycastHit2D hit;
    private int mmBtnSelected;
    private int smBtnSelected;
    private int omBtnSelected;
    /// <summary>
    /// Seconds left before axis input may move the cursor again.
    /// </summary>
    private float btnSelectTimer;

    private void Awake()
    {
        tr = GetComponent<Transform>();
        uiCam = GameObject.Find("UICamera").GetComponent<Camera>();

        // Each lookup is a fixed hierarchy path, so a renamed or missing child makes Find return
        // null and the chained GetComponent throw.
        titleSr = tr.Find("Title").GetComponent<SpriteRenderer>();
        subMenu[0] = tr.Find("MainMenu").gameObject;
        subMenu[1] = tr.Find("StoreMenu").gameObject;
        subMenu[2] = tr.Find("OptionsMenu").gameObject;

        // Main Menu
        mmGameModeBtn[0] = tr.Find("MainMenu/MMGameModePlay");
        mmGameModeBtn[1] = tr.Find("MainMenu/MMGameModeLeft");
        mmGameModeBtn[2] = tr.Find("MainMenu/MMGameModeRight");
        mmGameModeBtnBgSr[0] = mmGameModeBtn[0].Find("BtnBg").GetComponent<SpriteRenderer>();
        mmGameModeBtnBgSr[1] = mmGameModeBtn[1].Find("BtnBg").GetComponent<SpriteRenderer>();
        mmGameModeBtnBgSr[2] = mmGameModeBtn[2].Find("BtnBg").GetComponent<SpriteRenderer>();
        mmGameModeBtnIconSr[0] = mmGameModeBtn[0].Find("BtnIcon").GetComponent<SpriteRenderer>();
        mmGameModeBtnIconSr[1] = mmGameModeBtn[1].Find("BtnIcon").GetComponent<SpriteRenderer>();
        mmGameModeBtnIconSr[2] = mmGameModeBtn[2].Find("BtnIcon").GetComponent<SpriteRenderer>();
        mmGameModeBtnText[0] = mmGameModeBtn[0].Find("BtnText").GetComponent<TextMesh>();
        mmGameModeBtnText[1] = mmGameModeBtn[1].Find("BtnText").GetComponent<TextMesh>();
        mmGameModeBtnText[2] = mmGameModeBtn[2].Find("BtnText").GetComponent<TextMesh>();

        mmGameModeDescText = tr.Find("MainMenu/MMGameModeDesc").GetComponent<TextMesh>();

        mmWebsiteBtn = tr.Find("MainMenu/MMWebsiteBtn");
        mmTwitterBtn = tr.Find("MainMenu/MMTwitterBtn");
        mmStoreBtn = tr.Find("MainMenu/MMStoreBtn");
        mmOptionsBtn = tr.Find("MainMenu/MMOptionsBtn");
        mmQuitBtn = tr.Find("MainMenu/MMQuitBtn");

        mmBtnSr[0] = mmWebsiteBtn.Find("BtnBg").GetComponent<SpriteRenderer>();
        mmBtnSr[1] = mmTwitterBtn.Find("BtnBg").GetComponent<SpriteRenderer>();
        mmBtnSr[2] = mmStoreBtn.Find("BtnBg").GetComponent<SpriteRenderer>();
        mmBtnSr[3] = mmOptionsBtn.Find("BtnBg").GetComponent<SpriteRenderer>();
        mmBtnSr[4] = mmQuitBtn.Find("BtnBg").GetComponent<SpriteRenderer>();

        // Store Menu
        smGoldText = tr.Find("StoreMenu/Gold").GetComponent<TextMesh>();
        smConfirmBtn = tr.Find("StoreMenu/SMConfirmBtn");

        // Options Menu
        omConfirmBtn = tr.Find("OptionsMenu/OMConfirmBtn");
        omConfirmBtnSr = omConfirmBtn.Find("BtnBg").GetComponent<SpriteRenderer>();
        // Expects children named OMOption0 to OMOption4.
        for (int i = 0; i < omOptionBtn.Length; i++)
        {
            omOptionBtn[i] = tr.Find("OptionsMenu/OMOption" + i);
            omOptionBtnSr[i] = omOptionBtn[i].Find("BtnBg").GetComponent<SpriteRenderer>();
        }        
    }

    // Use this for initialization
    void Start()
    {
        // Both selection indices start at 0, so Play and option row 0 are tinted to match. That
        // tint stays while the options panel is hidden, so DeselectButton can clear it later.
        mmGameModeBtnBgSr[0].color = selClr;
        omOptionBtnSr[0].color = selClr;

        // Must be 0 before SelectGameMode, which does nothing on the other panels.
        curSubMenu = 0;
        mmGameModeSelected = GameMaster.instance.gameMode;        
        SelectGameMode(mmGameModeSelected);

        // Hide all sub-menus other than MainMenu
        for (int i = 1; i < subMenu.Length; i++)
        {
            // Moved to the parent's origin so they appear there once ToSubMenu activates them.
            subMenu[i].transform.localPosition = Vector2.zero;
            subMenu[i].SetActive(false);
        }

        GameMaster.instance.FadeIn(4f);
    }
	
	// Update is called once per frame
    void Update()
    {
        // Axes are read only after the timer runs out. Each move resets it to 0.2 s, so a held
        // direction repeats about five times a second. Direction 0 comes from a positive vertical
        // axis, 1 from a positive horizontal, 2 from a negative vertical and 3 from a negative
        // horizontal, with 0.3 as the dead zone. The checks are not exclusive, so a diagonal, or
        // gamepad and keyboard together, can make several moves in one frame.
        if (btnSelectTimer <= 0)
        {
            // Xbox 360
            if (Input.GetAxis("XBLSV") > 0.3f)
                MoveCursor(0);
            if (Input.GetAxis("XBLSH") > 0.3f)
                MoveCursor(1);
            if (Input.GetAxis("XBLSV") < -0.3f)
                MoveCursor(2);
            if (Input.GetAxis("XBLSH") < -0.3f)
                MoveCursor(3);

            // Keyboard
            if (Input.GetAxis("KBV") > 0.3f)
                MoveCursor(0);
            if (Input.GetAxis("KBH") > 0.3f)
                MoveCursor(1);
            if (Input.GetAxis("KBV") < -0.3f)
                MoveCursor(2);
            if (Input.GetAxis("KBH") < -0.3f)
                MoveCursor(3);
        }
        else
        {
            // The countdown runs only in frames where no axis is read.
            btnSelectTimer -= Time.deltaTime;
        }

        // Button 0 accepts and button 1 goes back on either of the first two joysticks. The
        // else-if stops one joystick frame from doing both, but the keyboard keys below are
        // checked separately and can also fire in the same frame.
        if (Input.GetKeyDown(KeyCode.Joystick1Button0) || Input.GetKeyDown(KeyCode.Joystick2Button0))
        {
            AcceptButton();
        }
        else if (Input.GetKeyDown(KeyCode.Joystick1Button1) || Input.GetKeyDown(KeyCode.Joystick2Button1))
        {
            BackButton();
        }

        if (Input.GetButtonDown("KBOK"))
        {
            AcceptButton();
        }
        else if (Input.GetButtonDown("KBNO"))
        {
            BackButton();
        } 
    }

    /// <summary>
    /// Swaps the title sprite, hides the current panel and shows the target. The selection indices
    /// are not reset, so going back to a panel restores its earlier highlight. If the target is
    /// already current, it is turned off and then on again.
    /// </summary>
    private void ToSubMenu(int _subMenu)
    {
        titleSr.sprite = titleSprite[_subMenu];

        subMenu[curSubMenu].SetActive(false);
        subMenu[_subMenu].SetActive(true);

        if (_subMenu == 0)
        {
            // MainMenu
        }
        else if (_subMenu == 1)
        {
            // StoreMenu
        }
        else if (_subMenu == 2)
        {
            // OptionsMenu
        }

        // Updated last, because the deactivation above needs the old panel index.
        curSubMenu = _subMenu;
    }

    /// <summary>
    /// On the main menu, up or down switches between Play (0) and Quit (5), and left or right on
    /// Play scroll the mode carousel; other main-menu indices do not move here. On the options
    /// panel, up and down cycle through rows 0 to 4 and confirm (5), wrapping at both ends: from
    /// row 4 down goes to 5, from 5 down goes to 0, and from 0 up goes to 5.
    /// </summary>
    private void MoveCursor(int _dir)
    {
        // Set even when nothing changes, such as on the store panel.
        btnSelectTimer = 0.2f;

        if (curSubMenu == 0) // MainMenu
        {
            if (mmBtnSelected == 0) // From PlayButton
            {
                if (_dir == 0)
                    SelectButton(5);
                if (_dir == 1)
                    ScrollGameModeButton(1);
                if (_dir == 2)
                    SelectButton(5);
                if (_dir == 3)
                    ScrollGameModeButton(0);
            }
            else if (mmBtnSelected == 5) // From QuitButton
            {
                if (_dir == 0)
                    SelectButton(0);
                if (_dir == 2)
                    SelectButton(0);
            }
        }
        else if (curSubMenu == 1) // StoreMenu
        {

        }
        else if (curSubMenu == 2) // OptionsMenu
        {
            if (omBtnSelected < omOptionBtn.Length)
            {
                if (_dir == 0)
                {
                    if (omBtnSelected == 0)
                        SelectButton(omOptionBtn.Length);
                    else
                        SelectButton(omBtnSelected - 1);
                }
                if (_dir == 2)
                    SelectButton(omBtnSelected + 1);
            }
            else if (omBtnSelected == omOptionBtn.Length)
            {
                if (_dir == 0)
                    SelectButton(omBtnSelected - 1);
                if (_dir == 2)
                    SelectButton(0);
            }
        }
    }

    /// <summary>
    /// DeselectButton must run before the index is overwritten, because it reads the old index to
    /// clear that button's tint. The Move sound plays on every panel, including the store, where
    /// nothing else happens.
    /// </summary>
    private void SelectButton(int _btn)
    {
        DeselectButton();
        if (curSubMenu == 0) // MainMenu
        {
            SoundManager.instance.UISound((int)SoundManager.UISfx.Move);

            mmBtnSelected = _btn;

            // Index 0 tints the Play slot and any other index tints mmBtnSr[_btn - 1]; for
            // example, 5 tints mmBtnSr[4], which is Quit.
            if (_btn == 0)
                mmGameModeBtnBgSr[0].color = selClr;
            else
                mmBtnSr[_btn - 1].color = selClr;
        }
        else if (curSubMenu == 1) // StoreMenu
        {
            SoundManager.instance.UISound((int)SoundManager.UISfx.Move);
        }
        else if (curSubMenu == 2) // OptionsMenu
        {
            SoundManager.instance.UISound((int)SoundManager.UISfx.Move);

            omBtnSelected = _btn;

            // Indexes below 5 tint an option row, and 5 tints the confirm button.
            if (omBtnSelected < omOptionBtn.Length)
                omOptionBtnSr[_btn].color = selClr;
            else if (omBtnSelected == omOptionBtn.Length)
                omConfirmBtnSr.color = selClr;
        }
    }

    /// <summary>
    /// Clears only the current panel's highlight; the other panels keep their tint and their index.
    /// </summary>
    private void DeselectButton()
    {
        if (curSubMenu == 0) // MainMenu
        {
            if (mmBtnSelected == 0)
                mmGameModeBtnBgSr[0].color = Color.white; 
            else
                mmBtnSr[mmBtnSelected - 1].color = Color.white;
        }
        else if (curSubMenu == 1) // StoreMenu
        {

        }
        else if (curSubMenu == 2) // OptionsMenu
        {
            if (omBtnSelected < omOptionBtn.Length)
                omOptionBtnSr[omBtnSelected].color = Color.white;
            else if (omBtnSelected == omOptionBtn.Length)
                omConfirmBtnSr.color = Color.white;
        }
    }

    /// <summary>
    /// Acts on the highlighted index of the current panel. Play leaves the menu only when mode 2 is
    /// selected, by passing the mode and 0 to GameMaster.ToMenuScene; the other modes play the Back
    /// sound instead. Store and Options open panels 1 and 2. On the options panel, rows go to
    /// ChangeOption and the confirm button returns to the main panel.
    /// </summary>
    private void AcceptButton()
    {
        if (curSubMenu == 0)
        {
            if (mmBtnSelected == 0) // Play
            {
                if (mmGameModeSelected == 2) // Quick Fight
                {
                    GameMaster.instance.ToMenuScene(mmGameModeSelected, 0);
                    SoundManager.instance.UISound((int)SoundManager.UISfx.Confirm);
                }
                else
                    SoundManager.instance.UISound((int)SoundManager.UISfx.Back);
            }
            else if (mmBtnSelected == 1) // Website
            {
                SoundManager.instance.UISound((int)SoundManager.UISfx.Confirm);
            }
            else if (mmBtnSelected == 2) // Twitter
            {
                SoundManager.instance.UISound((int)SoundManager.UISfx.Confirm);
            }
            else if (mmBtnSelected == 3) // Store
            {
                ToSubMenu(1);
                SoundManager.instance.UISound((int)SoundManager.UISfx.Confirm);
            }
            else if (mmBtnSelected == 4) // Options
            {
                ToSubMenu(2);
                SoundManager.instance.UISound((int)SoundManager.UISfx.Confirm);
            }
            else if (mmBtnSelected == 5) // Quit
            {
                Application.Quit();
                SoundManager.instance.UISound((int)SoundManager.UISfx.Back);
            }
        }
        else if (curSubMenu == 1)
        {
        }
        else if (curSubMenu == 2)
        {
            if (omBtnSelected < omOptionBtn.Length)
            {
                ChangeOption(omBtnSelected);
                SoundManager.instance.UISound((int)SoundManager.UISfx.Confirm);
            }
            else if (omBtnSelected == omOptionBtn.Length)
            {
                ToSubMenu(0);
                SoundManager.instance.UISound((int)SoundManager.UISfx.Confirm);
            }
        }
    }

    /// <summary>
    /// The Back sound plays on every panel; only the store and options panels then return to the
    /// main panel.
    /// </summary>
    private void BackButton()
    {
        SoundManager.instance.UISound((int)SoundManager.UISfx.Back);

        if (curSubMenu == 0)
        {

        }
        else if (curSubMenu == 1)
        {
            ToSubMenu(0);
        }
        else if (curSubMenu == 2)
        {
            ToSubMenu(0);
        }
    }

    private void ChangeOption(int _option)
    {
        if (_option == 0) // Clear Data
        {
        }
        else if (_option == 1) // Preview Characters
        {
        }
    }

    /// <summary>
    /// Direction 0 (from left input) steps back, and any other value steps forward, wrapping at
    /// both ends. For example, scrolling forward from mode 2 gives 3, which wraps to 0; then next
    /// is 1 and previous is -1, which wraps to 2. The centre shows mode 0, the left slot mode 2 and
    /// the right slot mode 1.
    /// </summary>
    private void ScrollGameModeButton(int _dir)
    {
        if (curSubMenu == 0)
        {
            SoundManager.instance.UISound((int)SoundManager.UISfx.MoreOption);

            if (_dir == 0)
                mmGameModeSelected--;
            else
                mmGameModeSelected++;

            if (mmGameModeSelected > mmGameModeName.Length - 1)
                mmGameModeSelected = 0;
            else if (mmGameModeSelected < 0)
                mmGameModeSelected = mmGameModeName.Length - 1;

            // The right slot shows the next mode and the left slot the previous one. With 3 modes
            // and selection 0: right shows 1, left shows 2.
            int _nextGameMode = mmGameModeSelected + 1;
            int _prevGameMode = mmGameModeSelected - 1;

            if (_nextGameMode > mmGameModeName.Length - 1)
                _nextGameMode = 0;
            else if (_nextGameMode < 0)
                _nextGameMode = mmGameModeName.Length - 1;
            if (_prevGameMode > mmGameModeName.Length - 1)
                _prevGameMode = 0;
            else if (_prevGameMode < 0)
                _prevGameMode = mmGameModeName.Length - 1;

            // The centre slot and description follow the selection, while the side slots show its
            // neighbours.
            mmGameModeBtnText[0].text = mmGameModeName[mmGameModeSelected];
            mmGameModeBtnIconSr[0].sprite = mmGameModeIconSprite[mmGameModeSelected];

            mmGameModeBtnText[1].text = mmGameModeName[_prevGameMode];
            mmGameModeBtnIconSr[1].sprite = mmGameModeIconSprite[_prevGameMode];

            mmGameModeBtnText[2].text = mmGameModeName[_nextGameMode];
            mmGameModeBtnIconSr[2].sprite = mmGameModeIconSprite[_nextGameMode];

            mmGameModeDescText.text = mmGameModeDesc[mmGameModeSelected];
        }
    }

    /// <summary>
    /// Uses the same slot layout as ScrollGameModeButton but sets the mode directly and plays no
    /// sound. Out-of-range input wraps by a single step rather than a modulo: 4 becomes 0 and -5
    /// becomes 2.
    /// </summary>
    private void SelectGameMode(int _gameMode)
    {
        if (curSubMenu == 0)
        {
            mmGameModeSelected = _gameMode;

            if (mmGameModeSelected > mmGameModeName.Length - 1)
                mmGameModeSelected = 0;
            else if (mmGameModeSelected < 0)
                mmGameModeSelected = mmGameModeName.Length - 1;

            int _nextGameMode = mmGameModeSelected + 1;
            int _prevGameMode = mmGameModeSelected - 1;

            if (_nextGameMode > mmGameModeName.Length - 1)
                _nextGameMode = 0;
            else if (_nextGameMode < 0)
                _nextGameMode = mmGameModeName.Length - 1;
            if (_prevGameMode > mmGameModeName.Length - 1)
                _prevGameMode = 0;
            else if (_prevGameMode < 0)
                _prevGameMode = mmGameModeName.Length - 1;

            mmGameModeBtnText[0].text = mmGameModeName[mmGameModeSelected];
            mmGameModeBtnIconSr[0].sprite = mmGameModeIconSprite[mmGameModeSelected];

            mmGameModeBtnText[1].text = mmGameModeName[_prevGameMode];
            mmGameModeBtnIconSr[1].sprite = mmGameModeIconSprite[_prevGameMode];

            mmGameModeBtnText[2].text = mmGameModeName[_nextGameMode];
            mmGameModeBtnIconSr[2].sprite = mmGameModeIconSprite[_nextGameMode];

            mmGameModeDescText.text = mmGameModeDesc[mmGameModeSelected];
        }
    }
}
