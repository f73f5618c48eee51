/*
 * Holds game-wide state that outlives scene loads (gold, career counters, per-mode CharacterStats
 * children, chosen controller) behind the static instance. ToMenuScene stores gameMode and loads
 * that mode's menu scene; ToBattleScene later reads the same gameMode to pick the battle scene, so
 * the menu call has to come first. A child sprite named BlackFade is faded by two coroutines that
 * share fadeTimer, fadeSpeed and fadeClr. The screen-edge helpers derive UI extents from the
 * aspect ratio cached in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameMaster : MonoBehaviour {

    public static GameMaster instance = null;

    private Transform tr;

    public int playerCount = 1;

    public int gameMode;

    public int gold;

    public int careerStage;

    public int cCurFame, cBestFame;
    public int cNextFameLevel;
    public int cCurBattles, cBestBattles;
    public int cCurMap;
    public bool cNewMap = true;

    public CharacterStats cPlayerStats;
    public CharacterStats aPlayerStats;
    public CharacterStats qfP1Stats;
    public CharacterStats qfP2Stats;
    public int qfP1Wins, qfP2Wins;

    private GameObject blackFade;
    private SpriteRenderer blackFadeSr;
    private float fadeTimer, fadeSpeed;
    private Color fadeClr = Color.white;

    private float aspectRatio;
    private float uiCamSize = 2.7f;

    public int primaryController, qfP1Controller, qfP2Controller;

    public bool[] shownTutorial = new bool[3];

    private void Awake() {

        Application.targetFrameRate = 60;

        // The first GameMaster becomes instance; any later one destroys its own GameObject, so the
        // original's field values carry over between scenes.
        if ( instance == null ) {
            instance = this;
        } else if ( instance != null ) {
            Destroy( gameObject );
        }
        DontDestroyOnLoad( this );

        tr = GetComponent<Transform>();

        // Find looks up a direct child by name; if a child such as CPlayerStats is absent it
        // returns null and the GetComponent call throws.
        cPlayerStats = tr.Find( "CPlayerStats" ).GetComponent<CharacterStats>();
        aPlayerStats = tr.Find( "APlayerStats" ).GetComponent<CharacterStats>();

        qfP1Stats = tr.Find( "QFP1Stats" ).GetComponent<CharacterStats>();
        qfP2Stats = tr.Find( "QFP2Stats" ).GetComponent<CharacterStats>();

        gold = 25;
        cCurFame = 0;
        cNextFameLevel = 100;

        gameMode = 2;

        blackFade = transform.Find( "BlackFade" ).gameObject;
        blackFadeSr = blackFade.GetComponent<SpriteRenderer>();

        // Computed once here, so later resolution changes do not reach GetDistToScreenXEdge. The
        // float casts avoid integer division, which would give 1 for 1920/1080.
        aspectRatio = ( float ) Screen.width / ( float ) Screen.height;

    }

    /// <summary>
    /// Mode -1 loads MainMenus, 0 loads CareerMenus and keeps _subMenu as careerStage, 1 loads
    /// ArcadeMenus, and 2 clears both win counters before QuickFightMenus; any other value loads
    /// nothing but is still stored.
    /// </summary>
    public void ToMenuScene( int _gameMode, int _subMenu = 0 ) {

        gameMode = _gameMode;

        if ( gameMode == -1 ) {
            SceneManager.LoadScene( "MainMenus" );
        } else if ( gameMode == 0 ) {
            SceneManager.LoadScene( "CareerMenus" );
            careerStage = _subMenu;
        } else if ( gameMode == 1 ) {
            SceneManager.LoadScene( "ArcadeMenus" );
        } else if ( gameMode == 2) {
            qfP1Wins = 0;
            qfP2Wins = 0;
            SceneManager.LoadScene( "QuickFightMenus" );
        }

        // LoadScene finishes on a later frame, so this still sees the press that led here and
        // records which device made it, or 0 if none did.
        SetPrimaryController();

    }

    public void ToBattleScene() {

        if ( gameMode == 0 ) {
            playerCount = 1;
            SceneManager.LoadScene( "CareerBattle" );
        }
        else if ( gameMode == 1 ) {
            playerCount = 1;
            SceneManager.LoadScene( "ArcadeBattle" );
        } else if ( gameMode == 2 ) {
            playerCount = 1;
            SceneManager.LoadScene( "QuickFightBattle" );
        }

    }

    /// <summary>
    /// Deducts only if gold stays at zero or above: with 25 gold a price of 25 succeeds and leaves
    /// 0, while 30 returns false and changes nothing.
    /// </summary>
    public bool MakePurchase( int _price ) {

        if ( gold - _price >= 0 ) {
            gold -= _price;
            return true;
        } else {
            return false;
        }

    }

    /// <summary>
    /// Starts fully opaque (timer 1) and drops alpha by _speed per second, so a speed of 2 clears
    /// in about half a second; a speed of 0 never finishes.
    /// </summary>
    public void FadeIn( float _speed ) {

        blackFade.SetActive( true );
        fadeSpeed = _speed;
        fadeTimer = 1.0f;
        StartCoroutine( FadeInEnum() );

    }

    IEnumerator FadeInEnum() {

        while ( fadeTimer > 0.0f ) {

            fadeTimer -= fadeSpeed * Time.deltaTime;
            if ( fadeTimer < 0.0f ) {
                fadeTimer = 0.0f;
            }
            fadeClr.a = fadeTimer;
            blackFadeSr.color = fadeClr;
            yield return new WaitForEndOfFrame();

        }

        // Hidden once alpha reaches 0, whereas FadeOutEnum leaves the object active at full
        // opacity.
        blackFade.SetActive( false );

    }

    /// <summary>
    /// The reverse of FadeIn: the fade runs from transparent up to fully opaque and stays shown.
    /// </summary>
    public void FadeOut( float _speed ) {

        blackFade.SetActive( true );
        fadeSpeed = _speed;
        fadeTimer = 0.0f;
        StartCoroutine( FadeOutEnum() );

    }

    IEnumerator FadeOutEnum() {

        while ( fadeTimer < 1.0f ) {

            fadeTimer += fadeSpeed * Time.deltaTime;
            if ( fadeTimer > 1.0f ) {
                fadeTimer = 1.0f;
            }
            fadeClr.a = fadeTimer;
            blackFadeSr.color = fadeClr;
            yield return new WaitForEndOfFrame();

        }

    }

    /// <summary>
    /// Returns 1 for joystick 1 button 0, 2 for joystick 2 button 0, 3 for KBOK and 0 otherwise.
    /// Each check holds only in the frame of the press, and the earlier check wins if several
    /// happen at once.
    /// </summary>
    public int GetActiveController() {

        int controller = 0;

        if ( Input.GetKeyDown( KeyCode.Joystick1Button0 ) ) {
            controller = 1;
        }
        else if ( Input.GetKeyDown( KeyCode.Joystick2Button0 ) ) {
            controller = 2;
        } else if ( Input.GetButtonDown( "KBOK" ) ) {
            controller = 3;
        }

        return controller;

    }

    private void SetPrimaryController() {
        primaryController = GetActiveController();
    }

    /// <summary>
    /// Scales the fixed 2.7 vertical extent by width/height: a 1920×1080 screen gives about 1.778 ×
    /// 2.7 = 4.8.
    /// </summary>
    public float GetDistToScreenXEdge() {
        return aspectRatio * uiCamSize;
    }

    public float GetDistToScreenYEdge() {
        return uiCamSize;
    }

}
