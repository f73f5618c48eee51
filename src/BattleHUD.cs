/*
 * Drives a two-player battle HUD in Unity: health bars with a trailing damage segment, floating
 * damage text, a red screen flash, corner vignettes and a blood-splatter camera. Awake looks up
 * every object by scene name or child path. Start hides the effects and places the bars and
 * vignettes from the screen-edge distances. Callers then report health through
 * SetP1StartHealth/SetP2StartHealth and then SetP1Health/SetP2Health. Those setters only store
 * target values and restart timers; Update moves each running effect from 0 to 1 a frame at a time
 * and clears its flag when done. The player 1 and player 2 paths mirror each other field for
 * field.
 */
using UnityEngine;
using System.Collections;

public class BattleHUD : MonoBehaviour {

		private Transform tr;
		private Camera cam;
		private Camera uiCam;

		private Transform p1HealthTr;
		private Transform p2HealthTr;

		private Transform p1HealthBar;
		private Transform p2HealthBar;

		private Transform p1HealthDamage;
		private Transform p2HealthDamage;

		/// <summary>
		/// Only x changes, as the fraction current over start health, so y and z stay 1.
		/// </summary>
		private Vector3 p1HealthBarScale = Vector3.one;
		private Vector3 p2HealthBarScale = Vector3.one;
		
		/// <summary>
		/// The damage segment's x is set to healthDamageMaxXPos times the bar fraction, so the
		/// segment begins where the remaining bar ends.
		/// </summary>
		private Vector2 p1HealthDamagePos = new Vector2(0.06f, 0);
		private Vector2 p2HealthDamagePos = new Vector2(0.06f, 0);

		/// <summary>
		/// Width of the damage segment at the moment of a hit; Update lerps from this toward
		/// noDamageScale.
		/// </summary>
		private Vector3 p1HealthDamageScale = Vector3.one;
		private Vector3 p2HealthDamageScale = Vector3.one;

		private int p1StartHealth;
		private int p2StartHealth;

		private int p1CurHealth;
		private int p2CurHealth;

		/// <summary>
		/// Health at the previous update where the player was still alive; the drop from it to the
		/// new value sets the segment width and decides whether damage text appears.
		/// </summary>
		private int p1LastHealth;
		private int p2LastHealth;

		private float healthDamageMinXPos;
		/// <summary>
		/// The x offset of a full bar's end: with a bar fraction of 0.5 the segment sits at 1.08.
		/// </summary>
		private float healthDamageMaxXPos = 2.16f;

		private bool p1Updating = false;
		private bool p2Updating = false;

		/// <summary>
		/// These timers run from 0 to 1, and the speed is the fraction covered per second, so speed
		/// 3 finishes in about 0.33 s.
		/// </summary>
		private float p1UpdateTimer = 0;
		private float p2UpdateTimer = 0;

		private float p1UpdateSpeed = 1;
		private float p2UpdateSpeed = 1;

		/// <summary>
		/// An x of 0 collapses the damage segment while y and z stay at 1.
		/// </summary>
		private Vector3 noDamageScale = new Vector3(0, 1, 1);

		private Transform p1Torso;
		private Transform p2Torso;

		private Transform p1Weapon;
		private Transform p2Weapon;

		private bool p1DmgTexting = false;
		private bool p2DmgTexting = false;

		private float p1DmgTextTimer = 0;
		private float p2DmgTextTimer = 0;

		private float p1DmgTextSpeed = 3f;
		private float p2DmgTextSpeed = 3f;

		private Vector3 p1DmgTextStartPos;
		private Vector3 p1DmgTextEndPos;

		private Vector3 p2DmgTextStartPos;
		private Vector3 p2DmgTextEndPos;

		private Transform p1DmgTextTr;
		private TextMesh p1DmgText;

		private Transform p2DmgTextTr;
		private TextMesh p2DmgText;

		/// <summary>
		/// The damage text fades from opaque red to fully transparent red.
		/// </summary>
		private Color dmgTextClrO = new Color(1, 0, 0, 1);
		private Color dmgTextClrT = new Color(1, 0, 0, 0);

		private bool vignetting = false;

		private float vignetteStartFx;
		private float vignetteFx;

		private float vignetteTimer = 0;

		private Vector3 vignetteScale = Vector3.one;

		/// <summary>
		/// There are four corners; SetHUDAspectPositions sets which index goes to which corner.
		/// </summary>
		private Transform[] vignetteTr = new Transform[4];
		private SpriteRenderer[] vignette = new SpriteRenderer[4];

		private Transform[] bloodSplatterTr = new Transform[4];
		private SpriteRenderer[] bloodSplatter = new SpriteRenderer[4];

		private Color vignetteClr = new Color(0, 0, 0, 0.5f);
		private Color curVignetteClr = new Color(0, 0, 0, 0.5f);

		private Color bloodSplatterClr = new Color(1, 0, 0, 0.5f);

		private SpriteRenderer redScreen;

		private bool redScreening = false;

		private float redScreenTimer = 0;

		/// <summary>
		/// The red screen peaks at alpha 0.2; the white tint leaves the sprite's colours alone, so
		/// only its alpha changes.
		/// </summary>
		private Color redScreenClr = new Color(1, 1, 1, 0.2f);
		private Color transparentClr = new Color(1, 1, 1, 0);

		private Transform bloodSplatterCam;
		private Animator bloodSplatterCamAnim;

		// Get references, set visuals inactive.
		private void Awake()
		{
				tr = GetComponent<Transform>();
				// Every lookup in Awake needs scene objects with exactly these names and child
				// paths; a missing one makes the chained GetComponent or Find call throw.
				cam = GameObject.Find("Camera").GetComponent<Camera>();
				uiCam = GameObject.Find("UICamera").GetComponent<Camera>();

				p1HealthTr = tr.Find("P1Health").GetComponent<Transform>();
				p2HealthTr = tr.Find("P2Health").GetComponent<Transform>();

				p1HealthBar = tr.Find("P1Health/HealthBarParent/HealthBar").GetComponent<Transform>();
				p2HealthBar = tr.Find("P2Health/HealthBarParent/HealthBar").GetComponent<Transform>();

				p1HealthDamage = tr.Find ("P1Health/HealthBarParent/HealthDamage").GetComponent<Transform>();
				p2HealthDamage = tr.Find ("P2Health/HealthBarParent/HealthDamage").GetComponent<Transform>();

				p1DmgTextTr = GameObject.Find("P1DmgText").GetComponent<Transform>();
				p2DmgTextTr = GameObject.Find("P2DmgText").GetComponent<Transform>();

				p1DmgText = p1DmgTextTr.GetComponent<TextMesh>();
				p2DmgText = p2DmgTextTr.GetComponent<TextMesh>();

				// The weapon transforms anchor the knockout text of the opposing player.
				p1Weapon = GameObject.Find ("P1").GetComponent<Transform>().Find ("Torso/UpperArmRight/LowerArmRight/HandRight/Weapon/");
				p2Weapon = GameObject.Find ("P2").GetComponent<Transform>().Find ("Torso/UpperArmRight/LowerArmRight/HandRight/Weapon/");

				p1Torso = GameObject.Find ("P1").GetComponent<Transform>().Find("Torso");
				p2Torso = GameObject.Find ("P2").GetComponent<Transform>().Find("Torso");

				// The loop runs to vignette.Length but fills both arrays, so both need four
				// objects named Vignette0–3 and BloodSplatter0–3.
				for(int i=0;i<vignette.Length;i++)
				{
						vignetteTr[i] = GameObject.Find ("Vignette"+i).GetComponent<Transform>();
						vignette[i] = vignetteTr[i].GetComponent<SpriteRenderer>();

						bloodSplatterTr[i] = GameObject.Find ("BloodSplatter"+i).GetComponent<Transform>();
						bloodSplatter[i] = bloodSplatterTr[i].GetComponent<SpriteRenderer>();
						bloodSplatterTr[i].gameObject.SetActive(false);
				}

				bloodSplatterCam = GameObject.Find("BloodSplatterCam").GetComponent<Transform>();
				bloodSplatterCamAnim = bloodSplatterCam.GetComponent<Animator>();

				redScreen = GameObject.Find ("RedScreen").GetComponent<SpriteRenderer>();
		}

		// Set position.
		private void Start()
		{
				p1DmgTextTr.gameObject.SetActive(false);
				p2DmgTextTr.gameObject.SetActive(false);

				// The bars and vignettes are placed from distances that GameMaster.instance
				// supplies.
				SetHUDAspectPositions();

				// The off branch resets all four vignettes to alpha 0.5 and scale 1.2.
				Vignette(false, 0, false, 0);

				bloodSplatterCam.gameObject.SetActive(false);
				redScreen.gameObject.SetActive(false);
		}

		// Updates values for p1, p2, p1's damage text, p2's damage text.
		private void Update()
		{
				if(p1Updating)
				{

						// The timer is clamped to exactly 1, so the final state is drawn on one
						// frame and the else branch clears the flag on the next.
						if(p1UpdateTimer<1)
						{
								p1UpdateTimer += p1UpdateSpeed*Time.deltaTime;
								if(p1UpdateTimer>1)
								{p1UpdateTimer = 1;}

								// For example, a damage width of 0.3 at t 0.5 gives x 0.15; y and
								// z come from 1 and stay at 1.
								p1HealthDamage.localScale = Vector3.Lerp(p1HealthDamageScale, noDamageScale, p1UpdateTimer);
						}
						else
						{
								p1Updating = false;
						}
				}

				if(p2Updating)
				{
						if(p2UpdateTimer<1)
						{
								p2UpdateTimer += p2UpdateSpeed*Time.deltaTime;
								if(p2UpdateTimer>1)
								{p2UpdateTimer = 1;}
									
								p2HealthDamage.localScale = Vector3.Lerp(p2HealthDamageScale, noDamageScale, p2UpdateTimer);
						}
						else
						{
								p2Updating = false;
						}
				}

				if(p1DmgTexting)
				{
						if(p1DmgTextTimer<1)
						{
								p1DmgTextTimer += p1DmgTextSpeed* Time.deltaTime;
								if(p1DmgTextTimer>1)
								{p1DmgTextTimer = 1;}

								// Smoothstep easing: t 0.25 becomes 0.15625, and t 0.5 stays 0.5.
								t = p1DmgTextTimer;
								t = t * t * (3.0f - 2.0f * t);

								p1DmgTextTr.position = Vector3.Lerp(p1DmgTextStartPos, p1DmgTextEndPos, t);

								// The text shrinks from 1.3 to 0.8 as it rises 0.3 units and fades
								// out.
								p1DmgTextTr.localScale = Vector3.Lerp(Vector3.one*1.3f, Vector3.one*0.8f, t);
								p1DmgText.color = Color.Lerp(dmgTextClrO, dmgTextClrT, t);
						}
						else
						{
								p1DmgTexting = false;
								// The text object is hidden once its animation finishes.
								p1DmgTextTr.gameObject.SetActive(false);
						}
				}

				if(p2DmgTexting)
				{
						if(p2DmgTextTimer<1)
						{
								p2DmgTextTimer += p2DmgTextSpeed* Time.deltaTime;
								if(p2DmgTextTimer>1)
								{p2DmgTextTimer = 1;}
								
								t = p2DmgTextTimer;
								t = t * t * (3.0f - 2.0f * t);
								
								p2DmgTextTr.position = Vector3.Lerp(p2DmgTextStartPos, p2DmgTextEndPos, t);
								
								p2DmgTextTr.localScale = Vector3.Lerp(Vector3.one*1.3f, Vector3.one*0.8f, t);
								p2DmgText.color = Color.Lerp(dmgTextClrO, dmgTextClrT, t);
						}
						else
						{
								p2DmgTexting = false;
								p2DmgTextTr.gameObject.SetActive(false);
						}
				}

				if(redScreening)
				{
						// The red screen uses one timer in two phases. From 0 to 0.5 it runs at 8
						// per second, so the fade-in takes about 1/16 s. From 0.5 to 1 it runs at
						// 0.25 per second, so the fade-out takes 2 s.
						if(redScreenTimer<0.5f)
						{
								redScreenTimer += 8 * Time.deltaTime;
								if(redScreenTimer>0.5f)
								{redScreenTimer = 0.5f;}

								// Doubling maps the first half of the timer onto 0..1 for the
								// easing.
								t = redScreenTimer * 2;
								t = t * t * (3.0f - 2.0f * t);

								redScreen.color = Color.Lerp (transparentClr, redScreenClr, t);
						}
						else if(redScreenTimer<1)
						{
								redScreenTimer += 0.25f * Time.deltaTime;
								if(redScreenTimer>1f)
								{redScreenTimer = 1;}
								
								// This maps the second half onto 0..1: a timer of 0.75 gives t
								// 0.5, which stays 0.5 after easing, so alpha is 0.1.
								t = -1 + redScreenTimer * 2;
								t = t * t * (3.0f - 2.0f * t);
								
								redScreen.color = Color.Lerp (redScreenClr, transparentClr, t);
						}
						else
						{
								redScreening = false;
								redScreen.gameObject.SetActive(false);
						}
				}
		}

		/// <summary>
		/// Sets the P1 health.
		/// </summary>
		/// <param name="_health">Health.</param>
		/// <param name="_hitType">Hit type. 1 = Hit, 2 = Light Hit, 3 = Critical, 4 = Killed</param>
		/// <param name="_damage">Damage.</param>
		public void SetP1Health(int _health, int _hitType, int _damage)
		{ 
				// SetP1StartHealth must run first, because the bar fractions below divide by
				// p1StartHealth.
				p1CurHealth = _health;

		  	if(p1CurHealth>0)
				{
						// Only a drop in health shows text. A heal, or no change as when called
						// from SetP1StartHealth, just redraws the bar.
						if(p1LastHealth-p1CurHealth>0)
						{
								p1DmgTextTr.gameObject.SetActive(true);
								p1DmgTexting = true;
								p1DmgTextTimer = 0;
								
								p1DmgTextStartPos = p1Torso.position;
								// The torso's world position goes to a main-camera screen point
								// and then to a world point of the UI camera, so the text shows
								// over the HUD.
								p1DmgTextStartPos = cam.WorldToScreenPoint(p1DmgTextStartPos);
								p1DmgTextStartPos = uiCam.ScreenToWorldPoint(p1DmgTextStartPos);
								
								p1DmgTextTr.position = p1DmgTextStartPos;
								
								p1DmgTextEndPos = p1DmgTextStartPos;
								p1DmgTextEndPos.y += 0.3f;
								p1DmgTextTr.localScale = Vector3.one*1.3f;
								
								// The hit type picks the text and its speed. Speed 1 keeps
								// critical text on screen for 1 s, against about 0.33 s for a
								// normal hit.
								if(_hitType==Attack.HIT)
								{
										p1DmgText.text = "-"+_damage;
										p1DmgTextSpeed = 3f;
								}
								else if(_hitType==Attack.LIGHT_HIT)
								{
										p1DmgText.text = "-"+_damage;
										p1DmgTextSpeed = 2f;
								}
								else if(_hitType==Attack.CRITICAL)
								{
										p1DmgText.text = "Critical!\n-"+_damage;
										p1DmgTextSpeed = 1f;
										
										BloodSplatterCam(p1DmgTextStartPos);	
								}
								else
								{
										// Any other hit type, such as the 0 sent by
										// SetP1StartHealth, shows empty text but still animates
										// it.
										p1DmgText.text = string.Empty;
										p1DmgTextSpeed = 2f;
								}
						}

						// For example, with start 100, last 80 and current 50, the bar is 0.5, the
						// segment sits at 1.08 and the segment width is 0.3.
						p1HealthBarScale.x = (float)p1CurHealth/(float)p1StartHealth;
						p1HealthBar.localScale = p1HealthBarScale;

						p1HealthDamagePos.x = healthDamageMaxXPos*p1HealthBarScale.x;
						p1HealthDamage.localPosition = p1HealthDamagePos;

						p1HealthDamageScale.x = (float)(p1LastHealth-p1CurHealth)/(float)p1StartHealth;
						p1HealthDamage.localScale = p1HealthDamageScale;
						
						// The last health is updated only here, so after a knockout it keeps the
						// last value the player had while alive.
						p1LastHealth = _health;
				}
				else
				{
						// At health zero or below, the text starts at the opposing player's weapon
						// instead of this player's torso.
						p1DmgTextTr.gameObject.SetActive(true);
						p1DmgTexting = true;
						p1DmgTextTimer = 0;

						p1DmgTextStartPos = p2Weapon.position;
						p1DmgTextStartPos = cam.WorldToScreenPoint(p1DmgTextStartPos);
						p1DmgTextStartPos = uiCam.ScreenToWorldPoint(p1DmgTextStartPos);

						p1DmgTextTr.position = p1DmgTextStartPos;

						p1DmgTextEndPos = p1DmgTextStartPos;
						p1DmgTextEndPos.y += 0.3f;
						p1DmgTextTr.localScale = Vector3.one*1.3f;
						
						// Both branches trigger the splatter camera; only the text differs.
						if(_hitType==Attack.KILLED)
						{
								p1DmgText.text = "-"+_damage;

								BloodSplatterCam(p1DmgTextStartPos);	
						}
						else
						{
								p1DmgText.text = "Critical\n-"+_damage;

								BloodSplatterCam(p1DmgTextStartPos);
						}

						p1DmgTextSpeed = 2f;

						p1HealthBarScale.x = 0;
						p1HealthBar.localScale = p1HealthBarScale;
						
						p1HealthDamagePos.x = 0;
						p1HealthDamage.localPosition = p1HealthDamagePos;
						
						// The segment covers the whole remaining bar from x 0: a last health of 30
						// out of 100 gives 0.3.
						p1HealthDamageScale.x = (float)p1LastHealth/(float)p1StartHealth;
						p1HealthDamage.localScale = p1HealthDamageScale;
				}

				p1Updating = true;
				p1UpdateTimer = 0;
				// Bigger drops drain more slowly: a width of 0.3 gives speed 2.4, about 0.42 s,
				// and a width of 1 gives speed 1, or 1 s.
				p1UpdateSpeed = 3f - (p1HealthDamageScale.x*2);
		}

		/// <summary>
		/// Sets the P2 health.
		/// </summary>
		/// <param name="_health">Health.</param>
		/// <param name="_hitType">Hit type. 1 = Hit, 2 = Light Hit, 3 = Critical, 4 = Killed</param>
		/// <param name="_damage">Damage.</param>
		public void SetP2Health(int _health, int _hitType, int _damage)
		{ 
				// Same as SetP1Health with the player 2 fields; on a knockout the text starts at
				// player 1's weapon.
				p2CurHealth = _health;

				if(p2CurHealth>0)
				{
						if(p2LastHealth-p2CurHealth>0)
						{
								p2DmgTextTr.gameObject.SetActive(true);
								p2DmgTexting = true;
								p2DmgTextTimer = 0;

								p2DmgTextStartPos = p2Torso.position;
								p2DmgTextStartPos = cam.WorldToScreenPoint(p2DmgTextStartPos);
								p2DmgTextStartPos = uiCam.ScreenToWorldPoint(p2DmgTextStartPos);

								p2DmgTextTr.position = p2DmgTextStartPos;

								p2DmgTextEndPos = p2DmgTextStartPos;
								p2DmgTextEndPos.y += 0.3f;
								p2DmgTextTr.localScale = Vector3.one*1.3f;

								if(_hitType==Attack.HIT)
								{
										p2DmgText.text = "-"+_damage;
										p2DmgTextSpeed = 3f;
								}
								else if(_hitType==Attack.LIGHT_HIT)
								{
										p2DmgText.text = "-"+_damage;
										p2DmgTextSpeed = 2f;
								}
								else if(_hitType==Attack.CRITICAL)
								{
										p2DmgText.text = "Critical!\n-"+_damage;
										p2DmgTextSpeed = 1f;

										BloodSplatterCam(p2DmgTextStartPos);	
								}
								else
								{
										p2DmgText.text = string.Empty;
										p2DmgTextSpeed = 2f;
								}
						}

						p2HealthBarScale.x = (float)p2CurHealth/(float)p2StartHealth;
						p2HealthBar.localScale = p2HealthBarScale;

						p2HealthDamagePos.x = healthDamageMaxXPos*p2HealthBarScale.x;
						p2HealthDamage.localPosition = p2HealthDamagePos;

						p2HealthDamageScale.x = (float)(p2LastHealth-p2CurHealth)/(float)p2StartHealth;
						p2HealthDamage.localScale = p2HealthDamageScale;
						
						p2LastHealth = _health;
				}
				else
				{
						p2DmgTextTr.gameObject.SetActive(true);
						p2DmgTexting = true;
						p2DmgTextTimer = 0;

						p2DmgTextStartPos = p1Weapon.position;
						p2DmgTextStartPos = cam.WorldToScreenPoint(p2DmgTextStartPos);
						p2DmgTextStartPos = uiCam.ScreenToWorldPoint(p2DmgTextStartPos);
						
						p2DmgTextTr.position = p2DmgTextStartPos;
						
						p2DmgTextEndPos = p2DmgTextStartPos;
						p2DmgTextEndPos.y += 0.3f;
						p2DmgTextTr.localScale = Vector3.one*1.3f;
						
						if(_hitType==Attack.KILLED)
						{
								p2DmgText.text = "-"+_damage;

								BloodSplatterCam(p2DmgTextStartPos);	
						}
						else
						{
								p2DmgText.text = "Critical\n-"+_damage;

								BloodSplatterCam(p2DmgTextStartPos);
						}
						
						p2DmgTextSpeed = 2f;
						
						p2HealthBarScale.x = 0;
						p2HealthBar.localScale = p2HealthBarScale;
						
						p2HealthDamagePos.x = 0;
						p2HealthDamage.localPosition = p2HealthDamagePos;
						
						p2HealthDamageScale.x = (float)p2LastHealth/(float)p2StartHealth;
						p2HealthDamage.localScale = p2HealthDamageScale;
				}
				
				p2Updating = true;
				p2UpdateTimer = 0;
				p2UpdateSpeed = 3f - (p2HealthDamageScale.x*2);
		}

		/// <summary>
		/// Sets the P1 starting health.
		/// </summary>
		/// <param name="_startHealth">Start health.</param>
		/// <param name="_curHealth">Current health.</param>
		public void SetP1StartHealth(int _startHealth, int _curHealth)
		{
				p1StartHealth = _startHealth;

				p1CurHealth = _curHealth;
				// Setting last health equal to current means the following call sees no drop, so
				// no damage text appears and the segment width is 0.
				p1LastHealth = _curHealth;

				SetP1Health(p1CurHealth, 0, 0);
		}

		/// <summary>
		/// Sets the P2 starting health.
		/// </summary>
		/// <param name="_startHealth">Start health.</param>
		/// <param name="_curHealth">Current health.</param>
		public void SetP2StartHealth(int _startHealth, int _curHealth)
		{
				p2StartHealth = _startHealth;
				
				p2CurHealth = _curHealth;
				// As for player 1, this only draws the initial bar at current over start health.
				p2LastHealth = _curHealth;
				
				SetP2Health(p2CurHealth, 0, 0);
		}

		/// <summary>
		/// Toggles the HUD's health bars visiblity.
		/// </summary>
		/// <param name="_tog">Toggle</param>
		public void ToggleHUD(bool _tog)
		{
				// Only the health bars are toggled; damage text and screen effects keep running.
				p1HealthTr.gameObject.SetActive(_tog);
				p2HealthTr.gameObject.SetActive(_tog);
		}

		/// <summary>
		/// Scratch value shared by Update's easing blocks; each block reassigns it before use.
		/// </summary>
		float t;

		/// <summary>
		/// Splatter effects still waiting out their half second; the camera hides when the last ends.
		/// </summary>
		int bloodSplatterCamCount;

		/// <summary>
		/// The Vector2 parameter drops z, so the camera is placed at z 0 at the text's x and y.
		/// </summary>
		private void BloodSplatterCam(Vector2 _pos)
		{
				bloodSplatterCam.gameObject.SetActive(true);
				bloodSplatterCam.position = _pos;
				// The "on" trigger replays the camera animation on each call.
				bloodSplatterCamAnim.SetTrigger("on");
				
				bloodSplatterCamCount++;
				// Each increment gets its own coroutine that decrements it later.
				StartCoroutine(BloodSplatterCamEnum());
		}

		IEnumerator BloodSplatterCamEnum()
		{
				yield return new WaitForSeconds(0.5f);
				bloodSplatterCamCount--;
				// For example, with hits 0.2 s apart the count reaches 2; the first coroutine to
				// end leaves 1 and the camera stays on, and the second leaves 0 and hides it.
				if (bloodSplatterCamCount == 0)
				{
						bloodSplatterCam.gameObject.SetActive(false);
				}
		}

		/// <summary>
		/// Sets the HUD aspect positions.
		/// </summary>
		private void SetHUDAspectPositions()
		{
		  	Vector3 pos = Vector3.zero;

				float xDist = GameMaster.instance.GetDistToScreenXEdge();
				float yDist = GameMaster.instance.GetDistToScreenYEdge();

				// The bars sit 0.2 in from opposite x edges, player 1 at +x and player 2 at −x,
				// both at y 0.
				pos.x = xDist-0.2f;

				p1HealthTr.localPosition = pos;

				pos.x = -xDist+0.2f;
				
				p2HealthTr.localPosition = pos;

				pos.x = -xDist;
				pos.y = yDist;

				// Corner layout: index 0 is (−x, +y), 1 is (+x, +y), 2 is (+x, −y) and 3 is (−x,
				// −y).
				vignetteTr[0].localPosition = pos;

				pos.y = -yDist;

				vignetteTr[3].localPosition = pos;
				
				pos.x = xDist;
				pos.y = yDist;
				
				vignetteTr[1].localPosition = pos;
				
				pos.y = -yDist;
				
				vignetteTr[2].localPosition = pos;
		}

		/// <summary>
		/// Toggles vignetting.
		/// </summary>
		/// <param name="_tog">If set to <c>true</c> toggles vignetting on.</param>
		/// <param name="_player">Player. P1 = 1, P2 = 2</param>
		/// <param name="_isPlayer">If set to <c>true</c>, this this an attacker hit.</param>
		/// <param name="_health">New player's health</param>
		public void Vignette(bool _tog, int _player, bool _isPlayer, int _health)
		{
				if(_tog)
				{
						// Health 70 gives 0.3; health 100 gives 0 and health 0 gives 1.
						vignetteFx = (100-_health)*0.01f;

						// The red screen starts only when _player matches neither Players.P1 nor
						// Players.P2.
						if(_player==Players.P1)
						{
						}
						else if(_player==Players.P2)
						{
								
						}
						else
						{
								redScreening = true;
								redScreenTimer = 0;
							
								redScreen.gameObject.SetActive(true);
								// Update overwrites this color on the next frame, starting the
								// fade-in from a timer of 0.
								redScreen.color = redScreenClr;
						}
				}
				else
				{
						for(int i=0;i<vignette.Length;i++)
						{
								// The off branch restores every corner to alpha 0.5 and scale 1.2.
								vignetteClr.a = 0.5f;
								vignette[i].color = vignetteClr;
								vignetteTr[i].localScale = Vector3.one*1.2f;
						}
				}
		}
}
