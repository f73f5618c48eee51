/*
 * Waits on the intro screen for button 0, 1 or 7 on either joystick, or for KBOK, then plays the
 * confirm sound and asks GameMaster for the main menus through mode -1.
 */
using UnityEngine;

public class Intro : MonoBehaviour {

    private void Awake() {



    }
    
    private void Update() {

        if ( Input.GetKeyDown( KeyCode.Joystick1Button0 ) || Input.GetKeyDown( KeyCode.Joystick2Button0 ) ) {
            LoadGame();
        } else if ( Input.GetKeyDown( KeyCode.Joystick1Button1 ) || Input.GetKeyDown( KeyCode.Joystick2Button1 ) ) {
            LoadGame();
        } else if ( Input.GetKeyDown( KeyCode.Joystick1Button7 ) || Input.GetKeyDown( KeyCode.Joystick2Button7 ) ) {
            LoadGame();
        }

        if ( Input.GetButtonDown( "KBOK" ) ) {
            LoadGame();
        }

    }

    private void LoadGame() {

        SoundManager.instance.UISound((int)SoundManager.UISfx.Confirm);
        GameMaster.instance.ToMenuScene( -1 );

    }

}
