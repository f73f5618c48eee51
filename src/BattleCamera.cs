/*
 * Places the battle camera each frame, either playing a timed transition between two poses or
 * following the fighters named P1 and P2 in the scene. A transition overrides following until it
 * finishes. Following either frames one player with the other in view or centres on both.
 * SetBattleCamFollow picks which, and RestCamera stops both so the camera holds still.
 */
using UnityEngine;

public class BattleCamera : MonoBehaviour {
	public Transform tr;
	private Camera cam;

	private bool followP1;
	private bool followP2;
	private Transform p1;
	private Transform p2;

	private bool following;

	private bool transitioning;
	private float transTimer;
	private float transSpeed;
	private Vector3 transStartPos;
	private Vector3 transEndPos;
	private Vector3 transStartRot;
	private Vector3 transEndRot;
	private float t;

	private Vector3 orthCamOffset = new Vector3(0, -1f, 1.03f);
	private float camXLimit = 7f;
	private Vector3 camPos = new Vector3(0,2f,-9);
	private Vector3 camRot = new Vector3(10,0,0);
	private Vector3 skyPos = new Vector3(0,3.5f,-13);
	private Vector3 skyRot = new Vector3(10f,0,0);
	private float playerDist;
	
	// Use this for initialization
	void Awake () {
		tr = GetComponent<Transform>();
		cam = tr.Find("Camera").GetComponent<Camera>();

		p1 = GameObject.Find("P1").GetComponent<Transform>();
		p2 = GameObject.Find("P2").GetComponent<Transform>();
	}
	
	void LateUpdate () {
		if (transitioning) {
			if (transTimer < 1f) {
				transTimer += transSpeed * Time.deltaTime;
				if (transTimer > 1f) {transTimer = 1f;}
				t = transTimer;
				// This is smoothstep easing: transTimer 0.25 gives t 0.15625 and 0.5 gives 0.5, so
				// motion starts and ends slowly. A speed of 0.75 takes about 1.33 s.
				t = t*t * (3f - 2f * t);
				tr.position = Vector3.Lerp(transStartPos, transEndPos, t);
				tr.rotation = Quaternion.Lerp(Quaternion.Euler(transStartRot), Quaternion.Euler(transEndRot), t);
			}
			else {
				transitioning = false;
			}
		}
		else if (following) {
			if (followP1) {
				playerDist = Mathf.Abs(p1.position.x - p2.position.x);
				// For a 5 unit gap, x sits 1.5 left of P1, y is 2.3, z stays -9 (it pulls back
				// only past a 10 unit gap, reaching -11 at 30), pitch is 13, and the field of view
				// eases toward 34 within 30 to 40.
				camPos.x = Mathf.Clamp(p1.position.x-(1f+playerDist*0.1f), -camXLimit, camXLimit);
				camPos.y = Mathf.Clamp(2f+playerDist*0.06f, 2f, 2.5f);
				camPos.z = Mathf.Clamp(-8f-playerDist*0.1f, -11f, -9f);
				camRot.x = Mathf.Clamp(10f+playerDist*0.6f, 10f, 15f);
				camRot.z = 0;
				cam.fieldOfView = Mathf.Clamp( Mathf.Lerp(cam.fieldOfView, 29f+playerDist, 5f*Time.deltaTime), 30f, 40f);
				// Lerping by 5*deltaTime closes a share of the remaining gap each frame, so the
				// camera eases rather than snapping.
				tr.position = Vector3.Lerp(tr.position, camPos, 5f*Time.deltaTime);
				tr.rotation = Quaternion.Lerp(tr.rotation, Quaternion.Euler(camRot), 5f*Time.deltaTime);
			}
			else if (followP2) {
				playerDist = Mathf.Abs(p2.position.x - p1.position.x);
				camPos.x = Mathf.Clamp(p2.position.x+(1f+playerDist*0.1f), -camXLimit, camXLimit);
				camPos.y = Mathf.Clamp(2f+playerDist*0.06f, 2f, 2.5f);
				camPos.z = Mathf.Clamp(-8f-playerDist*0.1f, -11f, -9f);
				camRot.x = Mathf.Clamp(10f+playerDist*0.6f, 10f, 15f);
				camRot.z = 0;
				cam.fieldOfView = Mathf.Clamp( Mathf.Lerp(cam.fieldOfView, 29f+playerDist, 5f*Time.deltaTime), 30f, 40f);
				tr.position = Vector3.Lerp(tr.position, camPos, 5f*Time.deltaTime);
				tr.rotation = Quaternion.Lerp(tr.rotation, Quaternion.Euler(camRot), 5f*Time.deltaTime);
			}
			else {
				// Only x is recomputed here; camPos y and z keep their last values and the
				// rotation is left as it is.
				camPos.x = Mathf.Clamp((p1.position.x + p2.position.x) * 0.5f, -camXLimit, camXLimit);
				tr.position = Vector3.Lerp(tr.position, camPos, 3f*Time.deltaTime);
			}
		}
	}
	
	public void TransitionFromTo(Vector3 _transStartPos, Vector3 _transEndPos, Vector3 _transStartRot, Vector3 _transEndRot, float _transSpeed) {
		transitioning = true;
		transTimer = 0;
		transSpeed = _transSpeed;
		transStartPos = _transStartPos;
		transEndPos = _transEndPos;
		transStartRot = _transStartRot;
		transEndRot = _transEndRot;
	}
	public void TransitionTo(Vector3 _transEndPos, Vector3 _transEndRot, float _transSpeed) {
		transitioning = true;
		transTimer = 0;
		transSpeed = _transSpeed;
		// Starts from the camera's current pose rather than a given one.
		transStartPos = tr.position;
		transEndPos = _transEndPos;
		transStartRot = tr.rotation.eulerAngles;
		transEndRot = _transEndRot;
	}

	public void SkyPos() {
		tr.position = skyPos;
		tr.rotation = Quaternion.Euler(skyRot);
	}

	public void DownToArena() {
		transitioning = true;
		// camPos may already hold follow values, so the landing pose matches where following last
		// aimed.
		TransitionFromTo(skyPos, camPos,skyRot,camRot,  0.75f);
	}

	public void RestCamera() {
		transitioning = false;
		following = false;
	}

	public void SetBattleCamFollow(bool _follow) {
		following = _follow;
		if (GameMaster.instance.gameMode == 2) {
			// In game mode 2 the camera frames whichever player has a controller value above zero
			// while the other is zero. When both or neither are above zero, it centres on the
			// pair, and a negative value matches no branch and keeps the previous flags. Other
			// modes always follow P1.
			if (GameMaster.instance.qfP1Controller > 0 && GameMaster.instance.qfP2Controller > 0) {
				followP1 = false;
				followP2 = false;
			}
			else if (GameMaster.instance.qfP1Controller == 0 && GameMaster.instance.qfP2Controller == 0) {
				followP1 = false;
				followP2 = false;
			}
			else if (GameMaster.instance.qfP1Controller > 0 && GameMaster.instance.qfP2Controller == 0) {
				followP1 = true;
				followP2 = false;
			}
			else if (GameMaster.instance.qfP1Controller == 0 && GameMaster.instance.qfP2Controller > 0) {
				followP1 = false;
				followP2 = true;
			}
		}
		else {
			followP1 = true;
			followP2 = false;
		}
	}
}
