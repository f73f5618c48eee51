/*
 * Runs the quick-fight setup screen, which has a start page and a customize page. On the start
 * page each of two players picks an input device and sees a preview of their fighter. On the
 * customize page one player's fighter is edited category by category through a three-slot
 * carousel. Awake caches the renderers and texts of the child hierarchy by path, Start restores or
 * randomizes both fighters and controls from GameMaster, and Update turns stick, key and button
 * input into MoveCursor, AcceptButton and BackButton calls. Those branch on curSubMenu into
 * SelectButton, SetQFControls, ToSubMenu and ScrollItem, and leaving the customize page copies its
 * edited CharacterStats back to the start page and to GameMaster's qfP1Stats or qfP2Stats, which
 * Start reads again on a later visit.
 */
using UnityEngine;

/// <summary>
/// The pages, buttons and previews are children of this object, and Awake finds them by fixed
/// paths. Renaming or moving one in the hierarchy makes Awake throw when it dereferences the
/// missing child.
/// </summary>
public class QuickFightMenus : MonoBehaviour {
	private Transform tr;
	private Camera uiCam;
	/// <summary>
	/// Indexed by UIManager.Menu values. Awake stores the start, game settings and customize pages
	/// at 0, 1 and 2, and Start and ToSubMenu index this array with curSubMenu, so the Menu values
	/// must equal those slots.
	/// </summary>
	private GameObject[] subMenu = new GameObject[3];
	/// <summary>
	/// Header sprite for each page, in subMenu order: ToSubMenu shows entry 0 for the start page, 1
	/// for settings and 2 for customize.
	/// </summary>
	[SerializeField]//visible on inspector but don't touch
	private Sprite[]titleSprite=new Sprite[3];
	private SpriteRenderer title;
	
	//--main menu part
	private int p1Outfit;
	private int p2Outfit=2;
	
	private Transform smConfirmBtn;
	private Transform smBackBtn;
	private Transform smGameSettingsBtn;	
	private Transform smP1Btn;
	private Transform smP2Btn;	
	
	/// <summary>
	/// Indexed by UIManager.BtnSel values. Awake fills P2, P1, their two control buttons, Back,
	/// game settings and Confirm in that order, and SelectButton and DeselectButton tint
	/// smBtnSr[smBtnSelected], so each BtnSel value must be its button's slot.
	/// </summary>
	private SpriteRenderer[] smBtnSr =new SpriteRenderer[7];
	
	private CharacterStats smP1Stats;
	private CharacterStats smP2Stats;	
	private CharacterSprites smP1Sprites;
	private CharacterSprites smP2Sprites;
	private TextMesh smP1Name;
	private TextMesh smP2Name;
	private Transform smP1ControlBtn;
	private Transform smP2ControlBtn;
	private TextMesh smP1ControlBtnText;
	private TextMesh smP2ControlBtnText;
	
	/// <summary>
	/// The current page as a UIManager.Menu value. Every input handler branches on it, and
	/// ToSubMenu reads the old value before it overwrites it.
	/// </summary>
	private int curSubMenu=0;
	
	//--game settings part
	private Transform gsmConfirmBtn;
	
	//--customize menu part
	private Transform cmItemSelect;
	/// <summary>
	/// The tab column. ToSubMenu mirrors it for player 2.
	/// </summary>
	private Transform cmSideTabs;	
	private TextMesh cmItemCategoryText;
	private TextMesh cmItemCounterText;
	private TextMesh cmItemNameText;
	private TextMesh cmItemStatText;
	
	/// <summary>
	/// cmPlayer is the fighter panel that ToSubMenu moves to one side or the other. cmCharacter is
	/// the fighter inside it, flipped on x for player 2.
	/// </summary>
	private Transform cmPlayer;
	private Transform cmCharacter;
	private TextMesh cmCharName;
	/// <summary>
	/// The player (a UIManager.PlSel value) whose fighter was loaded into the customize preview.
	/// ToSubMenu uses it to decide which start-page slot and which GameMaster stats receive the
	/// edits when the page is left.
	/// </summary>
	private int cmEditingPlayer=0;
	private CharacterStats cmCharacterStats;
	private CharacterSprites cmCharacterSprites;
	/// <summary>
	/// The category the carousel shows. It is kept across visits, and ToSubMenu redraws it on
	/// re-entry.
	/// </summary>
	private int cmCurCategory=0;
	/// <summary>
	/// Side tabs in UIManager.CmcBtnSel order, from 0 (the character tab) to 7 (the boots tab).
	/// SelectButton slides them in and out by this index.
	/// </summary>
	private Transform[] cmCategoryBtn=new Transform[8];	
	private SpriteRenderer cmItemSelectBg;
	private Transform cmConfirmBtn;
	private Transform cmRandomizeBtn;
	
	/// <summary>
	/// Indexed by UIManager.CmcBtnSel values: slots 0 to 7 are the category tabs, 8 is Confirm and
	/// 9 is Randomize, matching the order in which Awake fills them.
	/// </summary>
	private SpriteRenderer[] cmBtnSr =new SpriteRenderer[10];	
	
	/// <summary>
	/// Three carousel slots. ScrollItem puts the current option in slot 0, the previous one in slot
	/// 1 and the next one in slot 2. cmItem2 is a second sprite per slot, and only the gloves
	/// category fills it.
	/// </summary>
	private SpriteRenderer[] cmItem=new SpriteRenderer[3];
	private SpriteRenderer[] cmItem2=new SpriteRenderer[3];
	/// <summary>
	/// Body-part props for each carousel slot, one array per part. SelectItemCategory turns on only
	/// the group that matches the armour category.
	/// </summary>
	private GameObject[] cmPropHead=new GameObject[3];
	private GameObject[] cmPropTorso=new GameObject[3];
	private GameObject[] cmPropArms=new GameObject[3];
	private GameObject[] cmPropLegs=new GameObject[3];
	private GameObject[] cmPropFeet=new GameObject[3];	
	/// <summary>
	/// Local offset for the carousel sprites, one entry per category in UIManager.Cmc order (eight
	/// entries for the eight tabs). ScrollItem moves every slot to cmItemSpritePos[cmCurCategory]
	/// before drawing.
	/// </summary>
	private Vector3[] cmItemSpritePos={
		new Vector3(0,-0.17f,0),
		new Vector3(-0.043f,0.115f,0),
		new Vector3(0.056f,-0.002f,0),
		new Vector3(0,-0.2f,0),
		new Vector3(0,0,0),
		new Vector3(0.09f,-0.015f,0),
		new Vector3(-0.015f,0.235f,0),
		new Vector3(-0.2f,-0.235f,0)
	};
	
	//--input part
	private Touch touch;
	private RaycastHit2D hit;
	
	/// <summary>
	/// The highlighted button on each page, as a BtnSel or CmcBtnSel value, used as an index into
	/// smBtnSr or cmBtnSr.
	/// </summary>
	private int smBtnSelected;
	private int gsmBtnSelected;
	private int cmBtnSelected;
	
	/// <summary>
	/// The customize button that was highlighted before the current one. SelectButton uses it to
	/// slide that tab back and restore its draw order. It starts at 0, the character tab.
	/// </summary>
	private int cmLastBtnSelected;
	/// <summary>
	/// Tint for the highlighted button. A button that loses the highlight is set back to
	/// Color.white.
	/// </summary>
	private Color selClr=new Color(1,.5f,.5f,1);
	
	/// <summary>
	/// Seconds left before directional input is read again. MoveCursor sets it to 0.2, so a held
	/// stick or key repeats about five times a second instead of every frame.
	/// </summary>
	private float btnSelectTimer;
	
	
	/// <summary>
	/// Resolves every object used later by its hierarchy path before any Start runs, so Start and
	/// the input handlers can use the cached fields without further lookups.
	/// </summary>
	void Awake(){
		tr=GetComponent<Transform>();
		
		// Found by name in the whole scene, unlike the other references, which are children of
		// this object.
		uiCam=GameObject.Find("UICamera").GetComponent<Camera>();
		
		//fetching submenus
		subMenu[0]=tr.Find("StartMenu").gameObject;
		subMenu[1]=tr.Find("GameSettingsMenu").gameObject;
		subMenu[2]=tr.Find("CustomizeMenu").gameObject;
		
		//fetching stuff in the start menu				
		title=tr.Find("Title").GetComponent<SpriteRenderer>();
		smConfirmBtn=tr.Find("StartMenu/SMConfirmBtn");
		smBackBtn=tr.Find("StartMenu/SMBackBtn");
		smGameSettingsBtn=tr.Find("StartMenu/SMGameSettingsBtn");
		smP1Btn=tr.Find("StartMenu/SMP1Btn");
		smP2Btn=tr.Find("StartMenu/SMP2Btn");		
		
		// Each start-page preview keeps CharacterStats and CharacterSprites on a child named
		// Character. RandomizePlayer, LoadCurrentPlayers and ToSubMenu write into these.
		smP1Stats=smP1Btn.Find("Character").GetComponent<CharacterStats>();
		smP2Stats=smP2Btn.Find("Character").GetComponent<CharacterStats>();		
		smP1Sprites=smP1Btn.Find("Character").GetComponent<CharacterSprites>();	
		smP2Sprites=smP2Btn.Find("Character").GetComponent<CharacterSprites>();	
		smP1Name=smP1Btn.Find("CharName").GetComponent<TextMesh>();		
		smP2Name=smP2Btn.Find("CharName").GetComponent<TextMesh>();		
		
		smP1ControlBtn=tr.Find("StartMenu/SMP1ControlBtn");
		smP1ControlBtnText=tr.Find("StartMenu/SMP1ControlBtn/BtnText").GetComponent<TextMesh>();		
		smP2ControlBtn=tr.Find("StartMenu/SMP2ControlBtn");
		smP2ControlBtnText=tr.Find("StartMenu/SMP2ControlBtn/BtnText").GetComponent<TextMesh>();		
		
		// The fill order follows the BtnSel values, not the on-screen layout, so P2 comes first.
		smBtnSr[0]=smP2Btn.Find("BtnBg").GetComponent<SpriteRenderer>();		
		smBtnSr[1]=smP1Btn.Find("BtnBg").GetComponent<SpriteRenderer>();		
		smBtnSr[2]=smP2ControlBtn.Find("BtnBg").GetComponent<SpriteRenderer>();		
		smBtnSr[3]=smP1ControlBtn.Find("BtnBg").GetComponent<SpriteRenderer>();		
		smBtnSr[4]=smBackBtn.GetComponent<SpriteRenderer>();		
		smBtnSr[5]=smGameSettingsBtn.GetComponent<SpriteRenderer>();		
		smBtnSr[6]=smConfirmBtn.GetComponent<SpriteRenderer>();		
		
		//fetching stuff in the game settings menu		
		gsmConfirmBtn=tr.Find("GameSettingsMenu/GSMConfirmBtn");
		
		//fetching stuff in the customize menu
		cmItemSelect=tr.Find("CustomizeMenu/CMItemSelect");
		cmSideTabs=tr.Find("CustomizeMenu/CMSideTabs");
		// This tab order sets the CmcBtnSel and Cmc indices that SelectButton and
		// SelectItemCategory rely on.
		cmCategoryBtn[0]=cmSideTabs.Find("IconHead");
		cmCategoryBtn[1]=cmSideTabs.Find("IconHelmet");
		cmCategoryBtn[2]=cmSideTabs.Find("IconArmor");
		cmCategoryBtn[3]=cmSideTabs.Find("IconWeapon");
		cmCategoryBtn[4]=cmSideTabs.Find("IconShield");
		cmCategoryBtn[5]=cmSideTabs.Find("IconGloves");
		cmCategoryBtn[6]=cmSideTabs.Find("IconPants");
		cmCategoryBtn[7]=cmSideTabs.Find("IconShoes");
		cmConfirmBtn=tr.Find("CustomizeMenu/CMConfirmBtn");		
		cmRandomizeBtn=tr.Find("CustomizeMenu/CMRandomizeBtn");		
		
		cmItemCategoryText=cmItemSelect.Find("ItemCategory").GetComponent<TextMesh>();
		cmItemCounterText=cmItemSelect.Find("ItemCounter").GetComponent<TextMesh>();
		cmItemNameText=cmItemSelect.Find("ItemName").GetComponent<TextMesh>();
		cmItemStatText=cmItemSelect.Find("ItemStat").GetComponent<TextMesh>();
		
		cmPlayer=tr.Find("CustomizeMenu/CMPlayer");
		cmCharacter=tr.Find("CustomizeMenu/CMPlayer/Character");
		cmCharName=tr.Find("CustomizeMenu/CMPlayer/CharName").GetComponent<TextMesh>();
		cmCharacterStats=cmCharacter.GetComponent<CharacterStats>();		
		cmCharacterSprites=cmCharacter.GetComponent<CharacterSprites>();
		
		// Carousel background. SelectButton tints it while a category tab has focus and whitens it
		// when focus moves to Confirm or Randomize.
		cmItemSelectBg=cmItemSelect.Find("BtnBg").GetComponent<SpriteRenderer>();
		
		cmBtnSr[0]=cmCategoryBtn[0].GetComponent<SpriteRenderer>();
		cmBtnSr[1]=cmCategoryBtn[1].GetComponent<SpriteRenderer>();
		cmBtnSr[2]=cmCategoryBtn[2].GetComponent<SpriteRenderer>();
		cmBtnSr[3]=cmCategoryBtn[3].GetComponent<SpriteRenderer>();
		cmBtnSr[4]=cmCategoryBtn[4].GetComponent<SpriteRenderer>();
		cmBtnSr[5]=cmCategoryBtn[5].GetComponent<SpriteRenderer>();
		cmBtnSr[6]=cmCategoryBtn[6].GetComponent<SpriteRenderer>();
		cmBtnSr[7]=cmCategoryBtn[7].GetComponent<SpriteRenderer>();
		cmBtnSr[8]=cmConfirmBtn.GetComponent<SpriteRenderer>();		
		cmBtnSr[9]=cmRandomizeBtn.GetComponent<SpriteRenderer>();		
		
		// Each slot Item0 to Item2 has a primary Item sprite and a secondary Item2 sprite.
		for(int i=0;i<cmItem.Length;i++){
			cmItem[i]=cmItemSelect.Find("Item"+i+"/Item").GetComponent<SpriteRenderer>();			
			cmItem2[i]=cmItemSelect.Find("Item"+i+"/Item2").GetComponent<SpriteRenderer>();			
		}
			
		//fetching sprite props for the scroll items
		for(int i=0;i<cmPropHead.Length;i++){
			// All five prop arrays have the length of cmPropHead (3), so one loop fills them all.
			cmPropHead[i]=cmItemSelect.Find("Item"+i+"/SpriteProps/PropHead").gameObject;
			cmPropTorso[i]=cmItemSelect.Find("Item"+i+"/SpriteProps/PropTorso").gameObject;
			cmPropArms[i]=cmItemSelect.Find("Item"+i+"/SpriteProps/PropArms").gameObject;
			cmPropLegs[i]=cmItemSelect.Find("Item"+i+"/SpriteProps/PropLegs").gameObject;
			cmPropFeet[i]=cmItemSelect.Find("Item"+i+"/SpriteProps/PropFeet").gameObject;
		}
	}
	/// <summary>
	/// Runs after Awake, so every cached reference exists. It sets the first highlights, restores
	/// or assigns the controllers, shows only the start page, and loads or randomizes both
	/// fighters.
	/// </summary>
	private void Start(){
		// The tint is set directly here rather than through SelectButton, because SelectButton
		// branches on curSubMenu, which is only set further down.
		smBtnSelected=(int)UIManager.BtnSel.P1;
		smBtnSr[smBtnSelected].color=selClr;
		
		cmBtnSelected=(int)UIManager.CmcBtnSel.Character;//start off on the characters tab
		cmBtnSr[cmBtnSelected].color=selClr;
		
		// A controller above 0 for either player means the controls were set before, so only the
		// labels are refreshed. Otherwise player 1 is given GameMaster's primary controller.
		// Passing 0 for player 2 takes the switch-off branch when its controller is already 0, and
		// that branch writes the join-prompt label.
		if(GameMaster.instance.qfP1Controller>0 || GameMaster.instance.qfP2Controller>0){
			smP1ControlBtnText.text=GetControllerName(GameMaster.instance.qfP1Controller);
			smP2ControlBtnText.text=GetControllerName(GameMaster.instance.qfP2Controller);
		}
		else{
			SetQFControls(1,GameMaster.instance.primaryController);
			SetQFControls(2,0);
		}
		
		// Every page is centred at the origin and all but the start page are hidden. ToSubMenu
		// keeps a single page active by disabling the old page before enabling the new one.
		curSubMenu=(int)UIManager.Menu.Start;
		for(int i=0;i<subMenu.Length;i++){
			subMenu[i].transform.localPosition=Vector2.zero;
			if(i!=curSubMenu)
				subMenu[i].SetActive(false);
		}
		
		// An empty name in GameMaster's player 1 stats is taken to mean no fighters exist yet, so
		// both are randomized, which also stores them in GameMaster. Otherwise the stored fighters
		// are shown.
		if(GameMaster.instance.qfP1Stats.name.Length==0){
			RandomizePlayer((int)UIManager.PlSel.P1);
			RandomizePlayer((int)UIManager.PlSel.P2);
		}
		else{
			LoadCurrentPlayers();
		}
		
		// Starts the fade-in that GameMaster provides.
		GameMaster.instance.FadeIn(4);
	}
	/// <summary>
	/// Reads directional input only after the repeat timer has run out, and each MoveCursor call
	/// restarts the timer. Each axis past ±0.3 counts as a press, so a diagonal makes two
	/// MoveCursor calls in one frame. Accept and back are read every frame whatever the timer says.
	/// Within one device, accept takes precedence over back, but the joystick and keyboard checks
	/// are separate.
	/// </summary>
	private void Update(){
		if(btnSelectTimer<=0){
			if(Input.GetAxis("XBLSV")>0.3f)
				MoveCursor((int)UIManager.Dir.Up);
			if(Input.GetAxis("XBLSH")>0.3f)
				MoveCursor((int)UIManager.Dir.Right);
			if(Input.GetAxis("XBLSV")<-0.3f)
				MoveCursor((int)UIManager.Dir.Down);
			if(Input.GetAxis("XBLSH")<-0.3f)
				MoveCursor((int)UIManager.Dir.Left);
			
			if(Input.GetAxis("KBV")>0.3f)
				MoveCursor((int)UIManager.Dir.Up);
			if(Input.GetAxis("KBH")>0.3f)
				MoveCursor((int)UIManager.Dir.Right);
			if(Input.GetAxis("KBV")<-0.3f)
				MoveCursor((int)UIManager.Dir.Down);
			if(Input.GetAxis("KBH")<-0.3f)
				MoveCursor((int)UIManager.Dir.Left);
		}
		else{
			// The timer only counts down while it is positive, so directions are read again on the
			// first frame after it reaches zero or below.
			btnSelectTimer-=Time.deltaTime;
		}
		
		// Button 0 and button 1 on either of the first two joysticks act as accept and back,
		// regardless of which player the joystick is assigned to.
		if(Input.GetKeyDown(KeyCode.Joystick1Button0) || Input.GetKeyDown(KeyCode.Joystick2Button0))
			AcceptButton();
		else if(Input.GetKeyDown(KeyCode.Joystick1Button1) || Input.GetKeyDown(KeyCode.Joystick2Button1))
			BackButton();
		
		if(Input.GetButtonDown("KBOK"))
			AcceptButton();
		else if(Input.GetButtonDown("KBNO"))
			BackButton();
	}
	/// <summary>
	/// Maps a controller code to its label: 1 and 2 are joysticks, 3 is the whole keyboard, and 4
	/// and 5 are its arrow and WASD halves for two players sharing it. Code 0 or any other value
	/// shows the join prompt.
	/// </summary>
	private string GetControllerName(int _controller){
		if(_controller==1){
			return "Joystick 1";
		}
		else if(_controller==2){
			return "Joystick 2";
		}
		else if(_controller==3){
			return "Keyboard";
		}
		else if(_controller==4){
			return "Keyboard Arrows";
		}
		else if(_controller==5){
			return "Keyboard WASD";
		}
		else{
			return "[Press to Join]";
		}
	}
	/// <summary>
	/// Toggles _controller for _player (1 or 2), keeps the two assignments from clashing, and
	/// writes GameMaster's qfP1Controller and qfP2Controller along with both labels. Passing the
	/// player's current controller unassigns it, and if the other player was on half the keyboard
	/// (4 or 5) they get the whole keyboard (3). Otherwise, any code other than 3 that the other
	/// player holds is taken from them, and the keyboard is shared or handed over as the cases
	/// below show.
	/// </summary>
	private void SetQFControls(int _player, int _controller){
		if(_player==1){
				if(_controller==GameMaster.instance.qfP1Controller){//switch off
					GameMaster.instance.qfP1Controller=0;
					smP1ControlBtnText.text=GetControllerName(0);
					
					if(GameMaster.instance.qfP2Controller==4 || GameMaster.instance.qfP2Controller==5){//switch off p2 wasd
						GameMaster.instance.qfP2Controller=3;
						smP2ControlBtnText.text=GetControllerName(3);
					}
				}
				else{//switch on
					if(_controller==GameMaster.instance.qfP2Controller && _controller!=3){//switch off p2 control
						GameMaster.instance.qfP2Controller=0;
						smP2ControlBtnText.text=GetControllerName(0);
					}
					else if(_controller==3){
						// This player already holds half the keyboard, so the whole keyboard goes
						// to the other player and this one is left unassigned. The return skips
						// the shared assignment below.
						if(GameMaster.instance.qfP1Controller==4 || GameMaster.instance.qfP1Controller==5){
							GameMaster.instance.qfP1Controller=0;
							smP1ControlBtnText.text=GetControllerName(0);
							GameMaster.instance.qfP2Controller=3;
							smP2ControlBtnText.text=GetControllerName(3);
							return;
						}
						else if(GameMaster.instance.qfP2Controller==3){
							// The other player holds the whole keyboard, so it is split: they take
							// 4 and this request becomes 5. For example, if P2 is on 3 and P1 asks
							// for 3, P2 ends on 4 (Keyboard Arrows) and P1 on 5 (Keyboard WASD).
							_controller=5;
							GameMaster.instance.qfP2Controller=4;
							smP2ControlBtnText.text=GetControllerName(4);
						}
					}
					// Every switch-on path that doesn't return ends here, so _controller may
					// already have been rewritten to 5.
					GameMaster.instance.qfP1Controller=_controller;
					smP1ControlBtnText.text=GetControllerName(GameMaster.instance.qfP1Controller);
				}
		}
		else if(_player==2){
			// Mirrors the player 1 branch with the roles swapped.
			if(_controller==GameMaster.instance.qfP2Controller){//switch off
				GameMaster.instance.qfP2Controller=0;
				smP2ControlBtnText.text=GetControllerName(0);
				
				if(GameMaster.instance.qfP1Controller==4 || GameMaster.instance.qfP1Controller==5){//switch off p1 wasd
					GameMaster.instance.qfP1Controller=3;
					smP1ControlBtnText.text=GetControllerName(3);
				}
			}
			else{//switch on
				if(_controller==GameMaster.instance.qfP1Controller && _controller!=3){//switch off p1 control
					GameMaster.instance.qfP1Controller=0;
					smP1ControlBtnText.text=GetControllerName(0);
				}
				else if(_controller==3){
					if(GameMaster.instance.qfP2Controller==4 || GameMaster.instance.qfP2Controller==5){
						GameMaster.instance.qfP2Controller=0;
						smP2ControlBtnText.text=GetControllerName(0);
						GameMaster.instance.qfP1Controller=3;
						smP1ControlBtnText.text=GetControllerName(3);
						return;
					}
					else if(GameMaster.instance.qfP1Controller==3){
						// The same split as for player 1, seen from the other side: player 1 keeps
						// 4 and player 2 takes 5.
						_controller=5;
						GameMaster.instance.qfP1Controller=4;
						smP1ControlBtnText.text=GetControllerName(4);
					}
				}
				GameMaster.instance.qfP2Controller=_controller;
				smP2ControlBtnText.text=GetControllerName(GameMaster.instance.qfP2Controller);
			}
		}
	}
	/// <summary>
	/// Moves the highlight one step in _dir (a UIManager.Dir value) on the current page and plays
	/// the matching sound. On the start page the six buttons form a grid that wraps both ways: P2
	/// and P1 in the top row, their control buttons below them, then Back and Confirm. Left and
	/// right just swap columns. The settings page only plays the move sound.
	/// </summary>
	private void MoveCursor(int _dir){
		// This is set before any branch, so a settings-page move or a carousel scroll also
		// restarts the repeat delay.
		btnSelectTimer=0.2f;
		
		if(curSubMenu==(int)UIManager.Menu.Start){
			if(smBtnSelected==(int)UIManager.BtnSel.P2){
				if(_dir==(int)UIManager.Dir.Up){
					SelectButton((int)UIManager.BtnSel.Back);
				}
				if(_dir==(int)UIManager.Dir.Right){
					SelectButton((int)UIManager.BtnSel.P1);
				}
				if(_dir==(int)UIManager.Dir.Down){
					SelectButton((int)UIManager.BtnSel.P2Control);
				}
				if(_dir==(int)UIManager.Dir.Left){
					SelectButton((int)UIManager.BtnSel.P1);
				}
			}
			else if(smBtnSelected==(int)UIManager.BtnSel.P1){
				if(_dir==(int)UIManager.Dir.Up){
					SelectButton((int)UIManager.BtnSel.Confirm);
				}
				if(_dir==(int)UIManager.Dir.Right){
					SelectButton((int)UIManager.BtnSel.P2);
				}
				if(_dir==(int)UIManager.Dir.Down){
					SelectButton((int)UIManager.BtnSel.P1Control);
				}
				if(_dir==(int)UIManager.Dir.Left){
					SelectButton((int)UIManager.BtnSel.P2);
				}
			}
			else if(smBtnSelected==(int)UIManager.BtnSel.P2Control){
				if(_dir==(int)UIManager.Dir.Up){
					SelectButton((int)UIManager.BtnSel.P2);
				}
				if(_dir==(int)UIManager.Dir.Right){
					SelectButton((int)UIManager.BtnSel.P1Control);
				}
				if(_dir==(int)UIManager.Dir.Down){
					SelectButton((int)UIManager.BtnSel.Back);
				}
				if(_dir==(int)UIManager.Dir.Left){
					SelectButton((int)UIManager.BtnSel.P1Control);
				}
			}
			else if(smBtnSelected==(int)UIManager.BtnSel.P1Control){
				if(_dir==(int)UIManager.Dir.Up){
					SelectButton((int)UIManager.BtnSel.P1);
				}
				if(_dir==(int)UIManager.Dir.Right){
					SelectButton((int)UIManager.BtnSel.P2Control);
				}
				if(_dir==(int)UIManager.Dir.Down){
					SelectButton((int)UIManager.BtnSel.Confirm);
				}
				if(_dir==(int)UIManager.Dir.Left){
					SelectButton((int)UIManager.BtnSel.P2Control);
				}
			}
			else if(smBtnSelected==(int)UIManager.BtnSel.Back){
				if(_dir==(int)UIManager.Dir.Up){
					SelectButton((int)UIManager.BtnSel.P2Control);
				}
				if(_dir==(int)UIManager.Dir.Right){
					SelectButton((int)UIManager.BtnSel.Confirm);
				}
				if(_dir==(int)UIManager.Dir.Down){
					SelectButton((int)UIManager.BtnSel.P2);
				}
				if(_dir==(int)UIManager.Dir.Left){
					SelectButton((int)UIManager.BtnSel.Confirm);
				}
			}
			else if(smBtnSelected==(int)UIManager.BtnSel.Confirm){
				if(_dir==(int)UIManager.Dir.Up){
					SelectButton((int)UIManager.BtnSel.P1Control);
				}
				if(_dir==(int)UIManager.Dir.Right){
					SelectButton((int)UIManager.BtnSel.Back);
				}
				if(_dir==(int)UIManager.Dir.Down){
					SelectButton((int)UIManager.BtnSel.P1);
				}
				if(_dir==(int)UIManager.Dir.Left){
					SelectButton((int)UIManager.BtnSel.Back);
				}
			}
			SoundManager.instance.UISound((int)SoundManager.UISfx.Move);
		}
		else if(curSubMenu==(int)UIManager.Menu.Settings){
			SoundManager.instance.UISound((int)SoundManager.UISfx.Move);
		}
		else if(curSubMenu==(int)UIManager.Menu.Customize){
			// On the customize page, up and down walk the tab column and left and right scroll the
			// carousel. The column wraps through Randomize: up from the character tab and down
			// from boots both land on Randomize, and Confirm and Randomize both go up to boots and
			// down to the character tab, with left and right swapping between the two.
			if(cmBtnSelected==(int)UIManager.CmcBtnSel.Character){
				if(_dir==(int)UIManager.Dir.Up){
					SelectButton((int)UIManager.CmcBtnSel.Randomize);
					SoundManager.instance.UISound((int)SoundManager.UISfx.Move);
				}
				else if(_dir==(int)UIManager.Dir.Right){
					ScrollItem(1);
					SoundManager.instance.UISound((int)SoundManager.UISfx.MoreOption);
				}
				else if(_dir==(int)UIManager.Dir.Down){
					// cmBtnSelected+1 relies on the tabs having consecutive CmcBtnSel values
					// starting at Character.
					SelectButton(cmBtnSelected+1);
					SoundManager.instance.UISound((int)SoundManager.UISfx.Tab);
				}
				else if(_dir==(int)UIManager.Dir.Left){
					ScrollItem(-1);
					SoundManager.instance.UISound((int)SoundManager.UISfx.MoreOption);
				}
			}
			else if(cmBtnSelected>(int)UIManager.CmcBtnSel.Character && cmBtnSelected<(int)UIManager.CmcBtnSel.Boots){
				if(_dir==(int)UIManager.Dir.Up){
					SelectButton(cmBtnSelected-1);
					SoundManager.instance.UISound((int)SoundManager.UISfx.Tab);
				}
				else if(_dir==(int)UIManager.Dir.Right){
					ScrollItem(1);
					SoundManager.instance.UISound((int)SoundManager.UISfx.MoreOption);
				}
				else if(_dir==(int)UIManager.Dir.Down){
					SelectButton(cmBtnSelected+1);
					SoundManager.instance.UISound((int)SoundManager.UISfx.Tab);
				}
				else if(_dir==(int)UIManager.Dir.Left){
					ScrollItem(-1);
					SoundManager.instance.UISound((int)SoundManager.UISfx.MoreOption);
				}
			}
			else if(cmBtnSelected==(int)UIManager.CmcBtnSel.Boots){
				if(_dir==(int)UIManager.Dir.Up){
					SelectButton(cmBtnSelected-1);
					SoundManager.instance.UISound((int)SoundManager.UISfx.Tab);
				}
				else if(_dir==(int)UIManager.Dir.Right){
					ScrollItem(1);
					SoundManager.instance.UISound((int)SoundManager.UISfx.MoreOption);
				}
				else if(_dir==(int)UIManager.Dir.Down){
					SelectButton((int)UIManager.CmcBtnSel.Randomize);
					SoundManager.instance.UISound((int)SoundManager.UISfx.Move);
				}
				else if(_dir==(int)UIManager.Dir.Left){
					ScrollItem(-1);
					SoundManager.instance.UISound((int)SoundManager.UISfx.MoreOption);
				}
			}
			else if(cmBtnSelected==(int)UIManager.CmcBtnSel.Confirm){
				if(_dir==(int)UIManager.Dir.Up){
					SelectButton((int)UIManager.CmcBtnSel.Boots);
					SoundManager.instance.UISound((int)SoundManager.UISfx.Tab);
				}
				else if(_dir==(int)UIManager.Dir.Right){
					SelectButton((int)UIManager.CmcBtnSel.Randomize);
					SoundManager.instance.UISound((int)SoundManager.UISfx.Move);
				}
				else if(_dir==(int)UIManager.Dir.Down){
					SelectButton((int)UIManager.CmcBtnSel.Character);
					SoundManager.instance.UISound((int)SoundManager.UISfx.Tab);
				}
				else if(_dir==(int)UIManager.Dir.Left){
					SelectButton((int)UIManager.CmcBtnSel.Randomize);
					SoundManager.instance.UISound((int)SoundManager.UISfx.Move);
				}
			}
			else if(cmBtnSelected==(int)UIManager.CmcBtnSel.Randomize){
				if(_dir==(int)UIManager.Dir.Up){
					SelectButton((int)UIManager.CmcBtnSel.Boots);
					SoundManager.instance.UISound((int)SoundManager.UISfx.Tab);
				}
				else if(_dir==(int)UIManager.Dir.Right){
					SelectButton((int)UIManager.CmcBtnSel.Confirm);
					SoundManager.instance.UISound((int)SoundManager.UISfx.Move);
				}
				else if(_dir==(int)UIManager.Dir.Down){
					SelectButton((int)UIManager.CmcBtnSel.Character);
					SoundManager.instance.UISound((int)SoundManager.UISfx.Tab);
				}
				else if(_dir==(int)UIManager.Dir.Left){
					SelectButton((int)UIManager.CmcBtnSel.Confirm);
					SoundManager.instance.UISound((int)SoundManager.UISfx.Move);
				}
			}
		}
	}
	/// <summary>
	/// Moves the highlight on the current page to _btn, clearing the old tint first through
	/// DeselectButton. On the customize page, a tab that gains focus slides to x 0.20 and draws at
	/// sorting order -12, above every other tab. The previous tab slides back to 0.30 with order
	/// -13 minus its index, so lower tabs sit further back; for example, tab 3 returns to -16.
	/// </summary>
	private void SelectButton(int _btn){
		DeselectButton();			
		
		if(curSubMenu==(int)UIManager.Menu.Start){
			smBtnSelected=_btn;
			smBtnSr[smBtnSelected].color=selClr;
		}
		else if(curSubMenu==(int)UIManager.Menu.Settings){
		}
		else if(curSubMenu==(int)UIManager.Menu.Customize){
			cmBtnSelected=_btn;
			cmBtnSr[cmBtnSelected].color=selClr;
			
			//category tab behavior
			if(cmBtnSelected<(int)UIManager.CmcBtnSel.Confirm){
				Vector3 pos=Vector3.zero;
				pos=cmCategoryBtn[cmBtnSelected].localPosition;
				pos.x=.20f;
				cmCategoryBtn[cmBtnSelected].localPosition=pos;				
				cmBtnSr[cmBtnSelected].sortingOrder=-12;
				
				if(cmLastBtnSelected<(int)UIManager.CmcBtnSel.Confirm){
					pos=cmCategoryBtn[cmLastBtnSelected].localPosition;
					pos.x=.30f;
					cmCategoryBtn[cmLastBtnSelected].localPosition=pos;					
					cmBtnSr[cmLastBtnSelected].sortingOrder=-13-cmLastBtnSelected;
				}
				else{
					cmItemSelectBg.color=selClr;
				}
				
				SelectItemCategory(cmBtnSelected);
			}
			else{
				if(cmLastBtnSelected<(int)UIManager.CmcBtnSel.Confirm){
					Vector3 pos=Vector3.zero;
					pos=cmCategoryBtn[cmLastBtnSelected].localPosition;
					pos.x=.30f;
					cmCategoryBtn[cmLastBtnSelected].localPosition=pos;				
					cmBtnSr[cmLastBtnSelected].sortingOrder=-13-cmLastBtnSelected;
					
					cmItemSelectBg.color=Color.white;
				}
			}
			
			// Updated last, after the old tab has been restored from it.
			cmLastBtnSelected=cmBtnSelected;
		}
	}
	/// <summary>
	/// Whitens the button the current page marks as highlighted. The settings page has no tracked
	/// button.
	/// </summary>
	private void DeselectButton(){		
		if(curSubMenu==(int)UIManager.Menu.Start){
			smBtnSr[smBtnSelected].color=Color.white;
		}
		else if(curSubMenu==(int)UIManager.Menu.Settings){
		}
		else if(curSubMenu==(int)UIManager.Menu.Customize){
			cmBtnSr[cmBtnSelected].color=Color.white;
		}
	}
	/// <summary>
	/// Acts on the highlighted button of the current page. On the start page, the fighter buttons
	/// open the customize page for that player, the control buttons toggle whichever device
	/// GameMaster.GetActiveController returns, Back loads the main menu scene and Confirm starts
	/// the battle.
	/// </summary>
	private void AcceptButton(){
		if(curSubMenu==(int)UIManager.Menu.Start){
			if(smBtnSelected==(int)UIManager.BtnSel.P2){
				ToSubMenu((int)UIManager.Menu.Customize,(int)UIManager.PlSel.P2);
				SoundManager.instance.UISound((int)SoundManager.UISfx.Confirm);
			}
			else if(smBtnSelected==(int)UIManager.BtnSel.P1){
				ToSubMenu((int)UIManager.Menu.Customize,(int)UIManager.PlSel.P1);
				SoundManager.instance.UISound((int)SoundManager.UISfx.Confirm);
			}
			else if(smBtnSelected==(int)UIManager.BtnSel.P2Control){
				SetQFControls(2,GameMaster.instance.GetActiveController());
				SoundManager.instance.UISound((int)SoundManager.UISfx.Confirm);
			}
			else if(smBtnSelected==(int)UIManager.BtnSel.P1Control){
				SetQFControls(1,GameMaster.instance.GetActiveController());
				SoundManager.instance.UISound((int)SoundManager.UISfx.Confirm);
			}
			else if(smBtnSelected==(int)UIManager.BtnSel.Back){
				GameMaster.instance.ToMenuScene((int)UIManager.Menu.Main,0);
				SoundManager.instance.UISound((int)SoundManager.UISfx.Back);
			}
			else if(smBtnSelected==(int)UIManager.BtnSel.GameSettings){
				SoundManager.instance.UISound((int)SoundManager.UISfx.Confirm);
			}
			else if(smBtnSelected==(int)UIManager.BtnSel.Confirm){
				GameMaster.instance.ToBattleScene();
				SoundManager.instance.UISound((int)SoundManager.UISfx.Confirm);			
			}
		}
		else if(curSubMenu==(int)UIManager.Menu.Settings){			
		}
		else if(curSubMenu==(int)UIManager.Menu.Customize){			
			// On the customize page, accept on a tab jumps to Confirm, and a second accept there
			// returns to the start page and commits the edit. Randomize rerolls the fighter being
			// edited.
			if(cmBtnSelected<(int)UIManager.CmcBtnSel.Confirm){
				SelectButton((int)UIManager.CmcBtnSel.Confirm);
				SoundManager.instance.UISound((int)SoundManager.UISfx.Confirm);
			}
			else if(cmBtnSelected==(int)UIManager.CmcBtnSel.Confirm){
				ToSubMenu((int)UIManager.Menu.Start,(int)UIManager.PlSel.P1);
				SoundManager.instance.UISound((int)SoundManager.UISfx.Confirm);
			}
			else if(cmBtnSelected==(int)UIManager.CmcBtnSel.Randomize){
				RandomizePlayer((int)UIManager.PlSel.None);
				SoundManager.instance.UISound((int)SoundManager.UISfx.Confirm);
			}
		}
	}
	/// <summary>
	/// Plays the back sound, then leaves one level: the start page goes to the main menu scene, and
	/// the other pages return to the start page. Going back from the customize page still commits
	/// the edits, because ToSubMenu copies them whenever it leaves that page.
	/// </summary>
	private void BackButton(){
		SoundManager.instance.UISound((int)SoundManager.UISfx.Back);
		
		if(curSubMenu==(int)UIManager.Menu.Start){
			GameMaster.instance.ToMenuScene((int)UIManager.Menu.Main,0);
		}
		else if(curSubMenu==(int)UIManager.Menu.Settings){
			ToSubMenu((int)UIManager.Menu.Start,(int)UIManager.PlSel.P1);
		}
		else if(curSubMenu==(int)UIManager.Menu.Customize){
			ToSubMenu((int)UIManager.Menu.Start,(int)UIManager.PlSel.P1);
		}
	}
	/// <summary>
	/// Switches pages. _plSel matters only when the target is the customize page. The branches
	/// compare against the old curSubMenu, so it is overwritten at the very end; setting it earlier
	/// would skip the copy-back from the customize page.
	/// </summary>
	private void ToSubMenu(int _subMenu,int _plSel=(int)UIManager.PlSel.P1){
		subMenu[curSubMenu].SetActive(false);
		subMenu[_subMenu].SetActive(true);
		
		if(_subMenu==(int)UIManager.Menu.Start){
			if(curSubMenu==(int)UIManager.Menu.Customize){
				// Coming back from the customize page copies the preview into the edited player's
				// start-page fighter, redraws it, and stores it in GameMaster.
				if(cmEditingPlayer==(int)UIManager.PlSel.P1){					
					smP1Stats.PasteCharacterStats(cmCharacterStats);
					smP1Sprites.UpdateAllSprites();
					smP1Name.text=smP1Stats.name;
					
					GameMaster.instance.qfP1Stats.PasteCharacterStats(smP1Stats);			
				}
				else if(cmEditingPlayer==(int)UIManager.PlSel.P2){
					smP2Stats.PasteCharacterStats(cmCharacterStats);
					smP2Sprites.UpdateAllSprites();
					smP2Name.text=smP2Stats.name;
					
					GameMaster.instance.qfP2Stats.PasteCharacterStats(smP2Stats);
				}				
			}
			
			title.sprite=titleSprite[0];
		}
		else if(_subMenu==(int)UIManager.Menu.Settings){			
			title.sprite=titleSprite[1];
		}
		else if(_subMenu==(int)UIManager.Menu.Customize){
			title.sprite=titleSprite[2];
				
			// Player 1 is edited with the fighter on the right (x 1.5) and the carousel on the
			// left. Player 2 gets the mirror image, with the tabs and the fighter flipped by a
			// scale of -1 on x.
			if(_plSel==(int)UIManager.PlSel.P1){
				cmEditingPlayer=(int)UIManager.PlSel.P1;
				Vector3 pos=cmPlayer.position;
				pos.x=1.5f;
				cmPlayer.position=pos;
				
				pos=cmItemSelect.localPosition;
				pos.x=-0.96f;
				cmItemSelect.localPosition=pos;
				
				pos=cmSideTabs.localPosition;
				pos.x=0.34f;
				cmSideTabs.localPosition=pos;				
				cmSideTabs.localScale=Vector3.one;
				
				cmCharacter.localScale=Vector3.one;
				
				// The preview is loaded from GameMaster, not from the start-page fighter. Both
				// hold the same values, because each write to a start-page fighter here is
				// mirrored into GameMaster or read from it.
				cmCharacterStats.PasteCharacterStats(GameMaster.instance.qfP1Stats);
				cmCharacterSprites.UpdateAllSprites();
				cmCharName.text=cmCharacterStats.name;
			}
			else if(_plSel==(int)UIManager.PlSel.P2){
				cmEditingPlayer=(int)UIManager.PlSel.P2;
				Vector3 pos=cmPlayer.position;
				pos.x=-1.5f;
				cmPlayer.position=pos;
				
				pos=cmItemSelect.localPosition;
				pos.x=0.96f;
				cmItemSelect.localPosition=pos;
				
				pos=cmSideTabs.localPosition;
				pos.x=-0.34f;
				cmSideTabs.localPosition=pos;	
				Vector3 scl=Vector3.one;
				scl.x=-1;
				cmSideTabs.localScale=scl;
				
				cmCharacter.localScale=scl;
				
				cmCharacterStats.PasteCharacterStats(GameMaster.instance.qfP2Stats);
				cmCharacterSprites.UpdateAllSprites();
				cmCharName.text=cmCharacterStats.name;
			}
			
			// The carousel background is tinted only if focus is still on a tab from the last
			// visit.
			if(cmBtnSelected<(int)UIManager.CmcBtnSel.Confirm){
				cmItemSelectBg.color=selClr;
			}
			// Redraws the remembered category for the newly loaded fighter without changing any
			// choice.
			SelectItemCategory(cmCurCategory);
		}
		
		curSubMenu=_subMenu;
	}
	/// <summary>
	/// PlSel.None rerolls the fighter on the customize page and redraws the carousel with
	/// ScrollItem(0); that fighter reaches GameMaster only when the page is left. PlSel.P1 rerolls
	/// the start-page fighter and copies it into GameMaster at once. Any other value is treated as
	/// player 2.
	/// </summary>
	private void RandomizePlayer(int _player){
		if(_player==(int)UIManager.PlSel.None){//current player editing
			cmCharacterStats.RandomizeAll();					
			cmCharacterSprites.UpdateAllSprites();
			cmCharName.text=cmCharacterStats.name;
			ScrollItem(0);
		}
		else if(_player==(int)UIManager.PlSel.P1){
			smP1Stats.RandomizeAll();
			smP1Sprites.UpdateAllSprites();
			smP1Name.text=smP1Stats.name;
			
			GameMaster.instance.qfP1Stats.PasteCharacterStats(smP1Stats);
		}
		else{
			smP2Stats.RandomizeAll();
			smP2Sprites.UpdateAllSprites();
			smP2Name.text=smP2Stats.name;
			
			GameMaster.instance.qfP2Stats.PasteCharacterStats(smP2Stats);
		}
	}
	/// <summary>
	/// Copies both stored fighters from GameMaster onto the start-page previews and refreshes their
	/// sprites and names. Start uses it instead of randomizing when GameMaster already holds a
	/// named player 1.
	/// </summary>
	void LoadCurrentPlayers(){
		smP1Stats.PasteCharacterStats(GameMaster.instance.qfP1Stats);
		smP1Sprites.UpdateAllSprites();
		smP1Name.text=smP1Stats.name;
		
		smP2Stats.PasteCharacterStats(GameMaster.instance.qfP2Stats);
		smP2Sprites.UpdateAllSprites();
		smP2Name.text=smP2Stats.name;
	}
	
	/// <summary>
	/// Shows the carousel for _category, a UIManager.Cmc value. It hides every prop in all three
	/// slots, shows the one group that fits the armour kind (head, torso, arms, legs or feet), sets
	/// the heading, and calls ScrollItem(0) so the current choice is drawn without being changed.
	/// Characters, weapons and shields show no prop.
	/// </summary>
	private void SelectItemCategory(int _category){
		for(int i=0;i<cmPropHead.Length;i++){//reset props
			cmPropHead[i].SetActive(false);
			cmPropTorso[i].SetActive(false);
			cmPropArms[i].SetActive(false);
			cmPropLegs[i].SetActive(false);
			cmPropFeet[i].SetActive(false);
		}
		
		if(_category==(int)UIManager.Cmc.Character){
			cmItemCategoryText.text="CHARACTERS";
		}
		else if(_category==(int)UIManager.Cmc.Helmet){
			for(int i=0;i<cmPropHead.Length;i++){
				cmPropHead[i].SetActive(true);
			}
			
			cmItemCategoryText.text="HEAD ARMOR";
		}
		else if(_category==(int)UIManager.Cmc.Armor){
			// Every loop uses cmPropHead.Length as the bound, which works because all five prop
			// arrays hold three slots.
			for(int i=0;i<cmPropHead.Length;i++){
				cmPropTorso[i].SetActive(true);
			}
			
			cmItemCategoryText.text="TORSO ARMOR";
		}
		else if(_category==(int)UIManager.Cmc.Weapon){
			cmItemCategoryText.text="WEAPONS";
		}
		else if(_category==(int)UIManager.Cmc.Shield){
			cmItemCategoryText.text="SHIELDS";
		}
		else if(_category==(int)UIManager.Cmc.Gloves){
			for(int i=0;i<cmPropHead.Length;i++){
				cmPropArms[i].SetActive(true);
			}
			
			cmItemCategoryText.text="HAND ARMOR";
		}
		else if(_category==(int)UIManager.Cmc.Pants){
			for(int i=0;i<cmPropHead.Length;i++){
				cmPropLegs[i].SetActive(true);
			}
			
			cmItemCategoryText.text="LEG ARMOR";
		}
		else if(_category==(int)UIManager.Cmc.Boots){
			for(int i=0;i<cmPropHead.Length;i++){
				cmPropFeet[i].SetActive(true);
			}
			
			cmItemCategoryText.text="FOOT ARMOR";
		}
		
		// Stored before ScrollItem runs, because ScrollItem reads cmCurCategory to pick its branch
		// and the sprite offset.
		cmCurCategory=_category;		
		ScrollItem(0);
	}
	/// <summary>
	/// Steps the edited fighter's choice in the current category by _dir (-1, 0 or 1), with
	/// wrap-around, and writes it into cmCharacterStats. It then redraws the three slots, the name,
	/// the stat line and the counter, and updates the preview sprite. A _dir of 0 only redraws; any
	/// other value also plays the scroll sound.
	/// </summary>
	private void ScrollItem(int _dir){
		// Moves every slot to the category's offset and clears the second sprite, which only the
		// gloves branch sets again.
		for(int i=0;i<cmItem.Length;i++){
			cmItem[i].transform.localPosition=cmItemSpritePos[cmCurCategory];
			cmItem2[i].sprite=null;
		}
		int lastOption=0;
		int numOption=0;
		
		// Characters are browsed as one ring across all races: the heads of race 0, then race 1,
		// then race 2, then back to race 0. Only a single step past either end of a race is
		// handled, which is enough for a _dir of -1 to 1 and for the ±1 neighbours.
		if(cmCurCategory==(int)UIManager.Cmc.Character){
			int tmpRace=0;
			string tmpName=string.Empty;
			
			tmpRace=cmCharacterStats.race;
			lastOption=cmCharacterStats.head;
			numOption=ItemManager.instance.roman.head.Length+ItemManager.instance.gaul.head.Length+ItemManager.instance.nubian.head.Length;
			
			// For example, with 3 Roman heads, Roman head 2 and _dir 1 give 3, which is past the
			// end, so the choice becomes Gaul head 0. Roman head 0 with _dir -1 becomes the last
			// Nubian head.
			lastOption=lastOption+_dir;
			if(tmpRace==(int)UIManager.Races.Roman){//0,1,2 -> 2,0,1
				if(lastOption<0){
					tmpRace=2;
					lastOption=ItemManager.instance.nubian.head.Length-1;
				}
				else if(lastOption>ItemManager.instance.roman.head.Length-1){
					tmpRace=1;
					lastOption=0;
				}
			}
			else if(tmpRace==(int)UIManager.Races.Gaul){
				if(lastOption<0){
					tmpRace=0;
					lastOption=ItemManager.instance.roman.head.Length-1;
				}
				else if(lastOption>ItemManager.instance.gaul.head.Length-1){
					tmpRace=2;
					lastOption=0;
				}
			}
			else if(tmpRace==(int)UIManager.Races.Nubian){
				if(lastOption<0){
					tmpRace=1;
					lastOption=ItemManager.instance.gaul.head.Length-1;
				}
				else if(lastOption>ItemManager.instance.nubian.head.Length-1){
					tmpRace=0;
					lastOption=0;
				}
			}
			cmItem[0].sprite=ItemManager.instance.GetBodyPartSprite(tmpRace,(int)UIManager.BodyPart.Head,lastOption);
			
			
			// The neighbours are computed from the already wrapped choice, so the previous slot of
			// Gaul head 0 shows the last Roman head.
			int lastOption_=lastOption-1;
			int tmpRace_=tmpRace;
			if(tmpRace_==(int)UIManager.Races.Roman){//0,1,2 -> 2,0,1
				if(lastOption_<0){
					tmpRace_=2;
					lastOption_=ItemManager.instance.nubian.head.Length-1;
				}
				else if(lastOption_>ItemManager.instance.roman.head.Length-1){
					tmpRace_=1;
					lastOption_=0;
				}
			}
			else if(tmpRace_==(int)UIManager.Races.Gaul){
				if(lastOption_<0){
					tmpRace_=0;
					lastOption_=ItemManager.instance.roman.head.Length-1;
				}
				else if(lastOption_>ItemManager.instance.gaul.head.Length-1){
					tmpRace_=2;
					lastOption_=0;
				}
			}
			else if(tmpRace_==(int)UIManager.Races.Nubian){
				if(lastOption_<0){
					tmpRace_=1;
					lastOption_=ItemManager.instance.gaul.head.Length-1;
				}
				else if(lastOption_>ItemManager.instance.nubian.head.Length-1){
					tmpRace_=0;
					lastOption_=0;
				}
			}
			cmItem[1].sprite=ItemManager.instance.GetBodyPartSprite(tmpRace_,(int)UIManager.BodyPart.Head,lastOption_);
			
			
			int lastOption__=lastOption+1;
			int tmpRace__=tmpRace;
			if(tmpRace__==(int)UIManager.Races.Roman){//0,1,2 -> 2,0,1
				if(lastOption__<0){
					tmpRace__=2;
					lastOption__=ItemManager.instance.nubian.head.Length-1;
				}
				else if(lastOption__>ItemManager.instance.roman.head.Length-1){
					tmpRace__=1;
					lastOption__=0;
				}
			}
			else if(tmpRace__==(int)UIManager.Races.Gaul){
				if(lastOption__<0){
					tmpRace__=0;
					lastOption__=ItemManager.instance.roman.head.Length-1;
				}
				else if(lastOption__>ItemManager.instance.gaul.head.Length-1){
					tmpRace__=2;
					lastOption__=0;
				}
			}
			else if(tmpRace__==(int)UIManager.Races.Nubian){
				if(lastOption__<0){
					tmpRace__=1;
					lastOption__=ItemManager.instance.gaul.head.Length-1;
				}
				else if(lastOption__>ItemManager.instance.nubian.head.Length-1){
					tmpRace__=0;
					lastOption__=0;
				}
			}
			cmItem[2].sprite=ItemManager.instance.GetBodyPartSprite(tmpRace__,(int)UIManager.BodyPart.Head,lastOption__);
			
			
			// Each race keeps one name per head, so the name is read with the same wrapped race
			// and index as the head.
			if(tmpRace==(int)UIManager.Races.Roman){//0,1,2 -> 2,0,1
				tmpName=ItemManager.instance.roman.name[lastOption];
			}
			else if(tmpRace==(int)UIManager.Races.Gaul){
				tmpName=ItemManager.instance.gaul.name[lastOption];
			}
			else if(tmpRace==(int)UIManager.Races.Nubian){
				tmpName=ItemManager.instance.nubian.name[lastOption];
			}
			
			cmItemNameText.text=tmpName;
			cmCharName.text=tmpName;
			// Strength and endurance depend only on the race, not on the head.
			cmItemStatText.text="STR: "+ItemManager.instance.GetStrength(tmpRace)+" | END: "+ItemManager.instance.GetEndurance(tmpRace);		
			
			
			// Name, race, its strength and endurance, and head are written back together so the
			// body sprites and stats match the selected head.
			cmCharacterStats.name=tmpName;			
			cmCharacterStats.race=tmpRace;
			cmCharacterStats.strength=ItemManager.instance.GetStrength(tmpRace);
			cmCharacterStats.endurance=ItemManager.instance.GetEndurance(tmpRace);
			cmCharacterStats.head=lastOption;
			
			cmCharacterSprites.UpdateBodySprites();
			
			//add count the head types of the races before it
			if(tmpRace>(int)UIManager.Races.Roman){
				lastOption+=ItemManager.instance.roman.head.Length;
			}
			if(tmpRace>(int)UIManager.Races.Gaul){
				lastOption+=ItemManager.instance.gaul.head.Length;
			}
		}
		else if(cmCurCategory==(int)UIManager.Cmc.Helmet){
			// Each equipment category follows one pattern: step, wrap within 0 to Length-1, fill
			// the three slots, then store the index. For example, with 5 helmets, index 4 and _dir
			// 1 give 5, which wraps to 0, so the slots show 0, 4 and 1.
			lastOption=cmCharacterStats.helmet;
			numOption=ItemManager.instance.helmet.Length;
			
			lastOption=lastOption+_dir;
			if(lastOption<0){
				lastOption=numOption-1;
			}
			else if(lastOption>numOption-1){
				lastOption=0;
			}
			
			cmItem[0].sprite=ItemManager.instance.GetEquipmentSprite((int)UIManager.Cmc.Helmet,lastOption);
			
			int lastOption_=lastOption-1;
			if(lastOption_<0){
				lastOption_=numOption-1;
			}
			else if(lastOption_>numOption-1){
				lastOption_=0;
			}
			cmItem[1].sprite=ItemManager.instance.GetEquipmentSprite((int)UIManager.Cmc.Helmet,lastOption_);
			
			int lastOption__=lastOption+1;
			if(lastOption__<0){
				lastOption__=numOption-1;
			}
			else if(lastOption__>numOption-1){
				lastOption__=0;
			}
			cmItem[2].sprite=ItemManager.instance.GetEquipmentSprite((int)UIManager.Cmc.Helmet,lastOption__);
			
			
			cmItemNameText.text=ItemManager.instance.helmet[lastOption].name;
			cmItemStatText.text="ARM: "+ItemManager.instance.helmet[lastOption].armor;
			
			cmCharacterStats.helmet=lastOption;
			// The worn sprite is set straight from the new index, so the preview changes without
			// redrawing every sprite.
			cmCharacterSprites.SetCharacterSprite((int)UIManager.EquipmentSprite.Helmet,ItemManager.instance.GetEquipmentSprite((int)UIManager.Cmc.Helmet,lastOption));
		}
		else if(cmCurCategory==(int)UIManager.Cmc.Armor){
			lastOption=cmCharacterStats.armor;
			numOption=ItemManager.instance.armor.Length;
			
			lastOption=lastOption+_dir;
			if(lastOption<0){
				lastOption=numOption-1;
			}
			else if(lastOption>numOption-1){
				lastOption=0;
			}
			
			cmItem[0].sprite=ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Armor,lastOption);
			
			int lastOption_=lastOption-1;
			if(lastOption_<0){
				lastOption_=numOption-1;
			}
			else if(lastOption_>numOption-1){
				lastOption_=0;
			}
			cmItem[1].sprite=ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Armor,lastOption_);
			
			int lastOption__=lastOption+1;
			if(lastOption__<0){
				lastOption__=numOption-1;
			}
			else if(lastOption__>numOption-1){
				lastOption__=0;
			}
			cmItem[2].sprite=ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Armor,lastOption__);
			
			cmItemNameText.text=ItemManager.instance.armor[lastOption].name;
			cmItemStatText.text="ARM: "+ItemManager.instance.armor[lastOption].armor;
			
			cmCharacterStats.armor=lastOption;
			cmCharacterSprites.SetCharacterSprite((int)UIManager.EquipmentSprite.Armor,ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Armor,lastOption));
		}
		else if(cmCurCategory==(int)UIManager.Cmc.Weapon){
			lastOption=cmCharacterStats.weapon;
			numOption=ItemManager.instance.weapon.Length;
			
			lastOption=lastOption+_dir;
			if(lastOption<0){
				lastOption=numOption-1;
			}
			else if(lastOption>numOption-1){
				lastOption=0;
			}
			
			cmItem[0].sprite=ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Weapon,lastOption);
			
			int lastOption_=lastOption-1;
			if(lastOption_<0){
				lastOption_=numOption-1;
			}
			else if(lastOption_>numOption-1){
				lastOption_=0;
			}
			cmItem[1].sprite=ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Weapon,lastOption_);
			
			int lastOption__=lastOption+1;
			if(lastOption__<0){
				lastOption__=numOption-1;
			}
			else if(lastOption__>numOption-1){
				lastOption__=0;
			}
			cmItem[2].sprite=ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Weapon,lastOption__);
			
			cmItemNameText.text=ItemManager.instance.weapon[lastOption].name;
			// Damage comes from the weapon's melee value, and range is shown with two decimals.
			cmItemStatText.text="DMG: "+ItemManager.instance.weapon[lastOption].melee+" | RNG: "+ItemManager.instance.weapon[lastOption].range.ToString("F2");
			
			cmCharacterStats.weapon=lastOption;
			cmCharacterSprites.SetCharacterSprite((int)UIManager.EquipmentSprite.Weapon,ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Weapon,lastOption));
		}
		else if(cmCurCategory==(int)UIManager.Cmc.Shield){
			lastOption=cmCharacterStats.shield;
			numOption=ItemManager.instance.shield.Length;
			
			lastOption=lastOption+_dir;
			if(lastOption<0){
				lastOption=numOption-1;
			}
			else if(lastOption>numOption-1){
				lastOption=0;
			}
			
			cmItem[0].sprite=ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Shield,lastOption);
			
			int lastOption_=lastOption-1;
			if(lastOption_<0){
				lastOption_=numOption-1;
			}
			else if(lastOption_>numOption-1){
				lastOption_=0;
			}
			cmItem[1].sprite=ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Shield,lastOption_);
			
			int lastOption__=lastOption+1;
			if(lastOption__<0){
				lastOption__=numOption-1;
			}
			else if(lastOption__>numOption-1){
				lastOption__=0;
			}
			cmItem[2].sprite=ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Shield,lastOption__);
			
			cmItemNameText.text=ItemManager.instance.shield[lastOption].name;
			// The shield line shows its health as RES and its radius with two decimals.
			cmItemStatText.text="RES: "+ItemManager.instance.shield[lastOption].health+" | RAD: "+ItemManager.instance.shield[lastOption].radius.ToString("F2");
			
			cmCharacterStats.shield=lastOption;
			cmCharacterSprites.SetCharacterSprite((int)UIManager.EquipmentSprite.Shield,ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Shield,lastOption));
		}
		else if(cmCurCategory==(int)UIManager.Cmc.Gloves){
			lastOption=cmCharacterStats.gloves;
			numOption=ItemManager.instance.gloves.Length;
			
			lastOption=lastOption+_dir;
			if(lastOption<0){
				lastOption=numOption-1;
			}
			else if(lastOption>numOption-1){
				lastOption=0;
			}
			
			cmItem[0].sprite=ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Gloves,lastOption);
			// Gloves draw the same sprite twice in each slot, matching the preview below, which
			// sets it on both arms.
			cmItem2[0].sprite=ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Gloves,lastOption);
			
			int lastOption_=lastOption-1;
			if(lastOption_<0){
				lastOption_=numOption-1;
			}
			else if(lastOption_>numOption-1){
				lastOption_=0;
			}
			cmItem[1].sprite=ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Gloves,lastOption_);
			cmItem2[1].sprite=ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Gloves,lastOption_);
			
			int lastOption__=lastOption+1;
			if(lastOption__<0){
				lastOption__=numOption-1;
			}
			else if(lastOption__>numOption-1){
				lastOption__=0;
			}
			cmItem[2].sprite=ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Gloves,lastOption__);
			cmItem2[2].sprite=ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Gloves,lastOption__);
			
			cmItemNameText.text=ItemManager.instance.gloves[lastOption].name;
			cmItemStatText.text="ARM: "+ItemManager.instance.gloves[lastOption].armor;
			
			cmCharacterStats.gloves=lastOption;
			cmCharacterSprites.SetCharacterSprite((int)UIManager.EquipmentSprite.LeftArm,ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Gloves,lastOption));
			cmCharacterSprites.SetCharacterSprite((int)UIManager.EquipmentSprite.RightArm,ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Gloves,lastOption));
		}
		else if(cmCurCategory==(int)UIManager.Cmc.Pants){
			lastOption=cmCharacterStats.pants;
			numOption=ItemManager.instance.pants.Length;
			
			lastOption=lastOption+_dir;
			if(lastOption<0){
				lastOption=numOption-1;
			}
			else if(lastOption>numOption-1){
				lastOption=0;
			}
			
			cmItem[0].sprite=ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Pants,lastOption);
			
			int lastOption_=lastOption-1;
			if(lastOption_<0){
				lastOption_=numOption-1;
			}
			else if(lastOption_>numOption-1){
				lastOption_=0;
			}
			cmItem[1].sprite=ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Pants,lastOption_);
			
			int lastOption__=lastOption+1;
			if(lastOption__<0){
				lastOption__=numOption-1;
			}
			else if(lastOption__>numOption-1){
				lastOption__=0;
			}
			cmItem[2].sprite=ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Pants,lastOption__);
			
			cmItemNameText.text=ItemManager.instance.pants[lastOption].name;
			cmItemStatText.text="ARM: "+ItemManager.instance.pants[lastOption].armor;
			
			cmCharacterStats.pants=lastOption;
			// Pants change only the BackLeg sprite through this call.
			cmCharacterSprites.SetCharacterSprite((int)UIManager.EquipmentSprite.BackLeg,ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Pants,lastOption));
		}
		else if(cmCurCategory==(int)UIManager.Cmc.Boots){
			lastOption=cmCharacterStats.shoes;
			numOption=ItemManager.instance.shoes.Length;
			
			lastOption=lastOption+_dir;
			if(lastOption<0){
				lastOption=numOption-1;
			}
			else if(lastOption>numOption-1){
				lastOption=0;
			}
			
			cmItem[0].sprite=ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Shoes,lastOption);
			
			int lastOption_=lastOption-1;
			if(lastOption_<0){
				lastOption_=numOption-1;
			}
			else if(lastOption_>numOption-1){
				lastOption_=0;
			}
			cmItem[1].sprite=ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Shoes,lastOption_);
			
			int lastOption__=lastOption+1;
			if(lastOption__<0){
				lastOption__=numOption-1;
			}
			else if(lastOption__>numOption-1){
				lastOption__=0;
			}
			cmItem[2].sprite=ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Shoes,lastOption__);
			
			cmItemNameText.text=ItemManager.instance.shoes[lastOption].name;
			cmItemStatText.text="ARM: "+ItemManager.instance.shoes[lastOption].armor;
			
			cmCharacterStats.shoes=lastOption;
			cmCharacterSprites.SetCharacterSprite((int)UIManager.EquipmentSprite.Shoes,ItemManager.instance.GetEquipmentSprite((int)UIManager.Equipment.Shoes,lastOption));
		}
		
		// Shown 1-based, so index 0 of 5 reads 1 / 5. For characters, lastOption has already been
		// shifted across races.
		cmItemCounterText.text=(lastOption+1)+" / "+numOption;
		
		// Left and right on the customize page reach here, so moving plays this sound after the
		// one MoveCursor plays.
		if(_dir!=0)
			SoundManager.instance.UISound((int)SoundManager.UISfx.MoreOption);
	}
}
