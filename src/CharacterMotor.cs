using UnityEngine;

/// <summary>
/// Custom-driven ragdoll motor: hops instead of sliding, timed prep/attack/block/cooldown states,
/// and hit reactions.
/// </summary>
public class CharacterMotor : MonoBehaviour {
	//The motion for this character is controlled by custom code
	//The goal is to reduce physical inaccuracies while keeping
	//the comedic effect of a ragdoll
	//Additionally, we don't want these characters to slide
	//against the floor, we want them to perform "hops" on
	//which they would retain control for a brief moment
	//The forces prior to jumping and attacking are calculated
	//according to the controls that the player has at the moment
	//the player presses the button
	//The movement is altered by constantly updating the prefSpeed,
	//the torque variables, and checking several collisions
	private CharacterMaster cMaster;
	//Transform
	private Transform tr;
	//Physics
	public Rigidbody2D rb;
	[SerializeField] private Transform rTr;
	//Animation
	private Animator animTorso;
	private Animator animLegs;
	//Collision masks
	public LayerMask environmentMask;
	public LayerMask hittableMask;
	//Jump direction (this gets added as direction plus the default jumping force)
	private Vector2 jumpVelocity;
	//Current velocity
	private Vector2 curVelocity;
	//Preferred velocity
	private Vector2 prefVelocity;
	//Attack/Block direction (this usually represents screen positions)
	private Vector2 actionDir;
	//Force variables
	private float jumpForce=225f;
	private float jumpTorque=25f;
	//Torque variables
	private float torque;
	//Jump timer (for smooth movement)
	private float jumpTimer=1;
	//Jump status
	private bool grounded=true;
	private bool prepping;	
	private float prepTimer;
	//Attack status
	private bool attacking;
	private float attTimer;
	private int attType;
	private int stackedActType;
	//Block status
	private bool blocking;
	private float blockTimer;
	private bool blockActive;
	//Cooldown status
	private bool coolingDown;
	private float coolDownTimer;
	//Can the character use a shield?
	public bool hasShield;
	//Is the character alive?
	private bool alive;
	//Relative direction from enemy
	public int dir;
	private float distToEnemy;
	//Positions
	private Transform weaponTip;
	private Transform shield;
	//Max velocities
	private Vector2 maxVel=new Vector2(8, 5);
	//Force variables
	private Vector2 horForce=new Vector2(200, 100);
	//FX
	private ParticleSystem duster;
	[SerializeField] private Transform fx;
	//Animation
	private Animator fxAnim;
	//Shortcut variables
	private Vector2 v2;
	//Shadow
	public Transform shadow;
	private SpriteRenderer shadowSr;
	//Collider variables
	private Collider2D coll;
	//Renderer variables
	private SpriteRenderer weaponSR;

	void Awake () {
		cMaster=GetComponent<CharacterMaster>();
		tr=GetComponent<Transform>();
		rb=GetComponent<Rigidbody2D>();
		animTorso=tr.Find("Torso").GetComponent<Animator>();
		animLegs=tr.Find("Legs").GetComponent<Animator>();
		weaponTip=tr.Find("Torso/UpperArmRight/LowerArmRight/HandRight/Weapon/WeaponTip").GetComponent<Transform>();
		shield=tr.Find("Torso/UpperArmLeft/LowerArmLeft/HandLeft/Shield").GetComponent<Transform>();
		duster=tr.Find("Duster").GetComponent<ParticleSystem>();
		fxAnim=fx.GetComponent<Animator>();
		shadowSr=shadow.GetComponent<SpriteRenderer>();
		weaponSR=tr.Find("Torso/UpperArmRight/LowerArmRight/HandRight/Weapon").GetComponent<SpriteRenderer>();
	}

	void Start () {
		//We are setting the center of mass to the character's tr position
		rb.centerOfMass=Vector2.zero;
		//The character is alive by default
		alive=true;
	}

	void Update () {
		//This block represents the behaviour while the character is still alive
		if(alive){
			//We make a new position based off the tr position, and assign it to the shadow
			Vector2 v2=(Vector2)(tr.position);
			v2.y=0;
			shadow.position=v2;
			//We calculate a new scale based off the relative shadow position and apply it
			v2=Vector2.one;
			// Scale grows 0.1 per unit of height; at height 2 the shadow is 0.3+0.2 = 0.5.
			v2*=0.3f+(0.1f*(tr.position.y-shadow.position.y));
			shadow.localScale=v2;
			//We calculate a new opacity value based off the relative shadow position and apply it
			Color c=Color.white;
			// Opacity falls one full unit per unit of height, so at height 1 or above alpha is 0
			// or below and the shadow vanishes.
			c.a=1-(1f*(tr.position.y-shadow.position.y));
			shadowSr.color=c;
			//We check if we are in a cool down period
			if(coolingDown){
				//If there's any times left to the cooldown timer, we reduce it
				if(coolDownTimer>0){
					//We update the timer
					coolDownTimer-=Time.deltaTime;
					// A timer is decremented only while positive, so a state ends one frame after
					// it reaches zero or below, and the leftover negative time carries into the
					// next CoolDown because timers add.
					return;
				}
				//We exit the cooling down state
				coolingDown=false;
				//We try a stacked attack (if any)
				StackedAttack();
				//We exit this block
				return;
			}
			//We check if we are prepping before attacking
			if(prepping){
				//If there's any times left to the prep timer, we reduce it
				if(prepTimer>0){
					//We update the timer
					prepTimer-=Time.deltaTime;
					return;
				}
				//We exit the prepping state
				prepping=false;
				//We run the Attack method
				Attack();
				//We exit this block
				return;
			}
			//We check if we are attacking
			if(attacking){
				//If there's any times left to the attack timer, we reduce it
				if(attTimer>0){
					//We update the timer
					attTimer-=Time.deltaTime;
					//We check whether the attack hits (parried, hit or whiff)
					TryAttack();
					//We exit this block
					return;
				}
				//We exit the attacking state
				ResetCurrentAction();
				//We try a stacked attack (if any)
				StackedAttack();
				//We exit this block
				return;
			}
			//We check if we are blocking
			if(blocking){
				//If there's any times left to the block timer, we reduce it
				if(blockTimer>0){
					//We update the timer
					blockTimer-=Time.deltaTime;
					return;
				}
				//If the block is no longer active, we stop the block reaction
				if(!blockActive){
					//We reset the animation if there's nothing queued
					if(stackedActType==0){
						animTorso.SetTrigger("Idle");
					}
					//We exit the blocking state
					ResetCurrentAction();
					//We put the character on cooldown for a brief moment
					CoolDown(0.1f);
					//We exit this block
					return;
				}
			}
		}
		//This block represents the behaviour while the character is dead
		else{
			//Shortcut variables
			Vector2 v2;
			//We make a new position based off the rTr position, and assign it to the shadow
			v2=(Vector2)rTr.position;
			//We force it down to the ground (due to the room structure)
			v2.y=-0.6f;
			shadow.position=v2;
			//We calculate a new scale based off the relative shadow position and apply it
			v2=Vector2.one;
			v2*=0.3f+(0.1f*(rTr.position.y-shadow.position.y));
			shadow.localScale=v2;
			//We calculate a new opacity value based off the relative shadow position and apply it
			Color c=Color.white;
			c.a=1-(1f*(rTr.position.y-shadow.position.y));
			shadowSr.color=c;
		}
	}

	void FixedUpdate () {
		//This block deals with horizontal movement "hops"
		if(jumpTimer<0.5f){
			//We update the current jump timer including fixed delta time
			jumpTimer+=Time.fixedDeltaTime;
			//We clamp the timer to 0.5
			if(jumpTimer>0.5f){
				jumpTimer=0.5f;
			}
			//We move the character
			Move();
			//We add the force
			AddForce(prefVelocity*(jumpTimer*2)*20);
		}
		//This block completes a "hop" movement
		else if(jumpTimer<1){
			//We update the current jump timer including fixed delta time
			jumpTimer+=Time.fixedDeltaTime;
			//We clamp the timer to 1
			if(jumpTimer>1){
				// Once jumpTimer reaches 1 no hop force is applied until Jump resets it to 0.
				jumpTimer=1;
			}
			//We move the character
			Move();
			//We add the force
			AddForce(prefVelocity*(2-(jumpTimer*2))*20);
		}
		//This block represents landing and takeoff "splashes"
		//We check if we need to spawn an "airborne" splash
		if(grounded&&!Grounded()){
			//We call the airborne method
			Airborne();
		}
		//We check if we need to spawn a "landed" splash
		else if(!grounded&&Grounded()){
			//We call the landing method
			Landed();
		}
	}
	//This method is called only by BattleAI and BattleInput Scripts
	//It fees the preferred velocity used to push the player
	//While attacking or jumping
	public void SetPrefVelocity (Vector2 velocity) {
		// Vertical intent is scaled down to a tenth before the 3x gain; input (1,1) becomes
		// (3,0.3).
		velocity.y*=0.1f;
		prefVelocity=velocity*3f;
	}
	//This methos is called when the jump key is first pressed
	public void PrepareJump () {
		
	}
	//This method is called when the jump key is released
	public void Jump (Vector2 direction) {
		//If the character is able to jump, then we block a second attempt with this if
		if(IsGrounded()){
			//We load a jump with an extra boost that uses the direction we send
			jumpVelocity=direction.normalized;
			//We make sure the vertical jump execution has priority over everything else
			jumpVelocity.x=Mathf.Clamp(jumpVelocity.x, -0.75f, 0.75f);
			//These are safe clamping values, but we modify the velocity in prep for an aimbot boost
			jumpVelocity.y=Mathf.Clamp((jumpVelocity.y+1), 1, 3);
			//We reset the vertical velocity
			v2=rb.velocity;
			v2.y=0;
			rb.velocity=v2;
			//Aimbot code
			//We check the relative distance to enemy
			if(dir>0&&jumpVelocity.x<0.2f){
				//We get the distance between this character and the enemy
				distToEnemy=GetDistanceToEnemy();
				//The closer it is, the more force we add
				if(distToEnemy<1f){
					//We add the force
					jumpVelocity.x+=1.5f+(GetRelDistanceToEnemy());
				}
			}
			else if(dir<0&&jumpVelocity.x>-0.2f){
				//We get the distance between this character and the enemy
				distToEnemy=GetDistanceToEnemy();
				//The closer it is, the more force we add
				if(distToEnemy<1f){
					//We add the force
					jumpVelocity.x+=-1.5f+(GetRelDistanceToEnemy());
				}
			}
			//We add a jumping force in the X,Y axis
			AddForce(jumpVelocity*jumpForce);
			//We rotate the motor upright
			RotateUpright();
			//We set the respective animations
			animLegs.SetTrigger("Jump");
			//Hop code
			//We reset the hop timer
			jumpTimer=0;
		}
	}
	//This method is called to add forces
	//It checks on velocity limits
	private void AddForce (Vector2 _force) {
		//We increment force
		rb.AddForce(_force);
		//We check if the rb velocity is above the limits
		v2=rb.velocity;
		if(Mathf.Abs(v2.x)>maxVel.x){
			v2.x=Mathf.Clamp(v2.x, -maxVel.x, maxVel.x);
		}
		if(Mathf.Abs(v2.y)>maxVel.y){
			v2.y=Mathf.Clamp(v2.y, -maxVel.y, maxVel.y);
		}
		rb.velocity=v2;
	}
	//This method is called to make the character move
	//It allows for quick changes in direction
	private void Move () {
		//We check whether we are facing left or right
		if(dir>0){
			//We check the direction versus the preferred velocity
			if(rb.velocity.x<0&&prefVelocity.x>0){
				//We apply a force to actively reverse direction
				rb.AddTorque(-10);
				//We avoid excessive spinning
				rb.angularVelocity=Mathf.Clamp(rb.angularVelocity, -50, 50);
			}
			else if(rb.velocity.x>0&&prefVelocity.x<0){
				//We apply a force to actively reverse direction
				rb.AddTorque(5);
				//We avoid excessive spinning
				rb.angularVelocity=Mathf.Clamp(rb.angularVelocity, -50, 50);
			}
		}
		else{
			//We check the direction versus the preferred velocity
			if(rb.velocity.x<0&&prefVelocity.x>0){
				//We apply a force to actively reverse direction
				rb.AddTorque(-5);
				//We avoid excessive spinning
				rb.angularVelocity=Mathf.Clamp(rb.angularVelocity, -50, 50);
			}
			else if(rb.velocity.x>0&&prefVelocity.x<0){
				//We apply a force to actively reverse direction
				rb.AddTorque(10);
				//We avoid excessive spinning
				rb.angularVelocity=Mathf.Clamp(rb.angularVelocity, -50, 50);
			}
		}
	}
	//This method produces a quick dodging movement
	public void Dodge (Vector2 _dir) {
		//We set the _dir to a safe value
		if(_dir.y<0){
			_dir.y=0;
		}
		//We add a spinning torque
		rb.AddTorque(_dir.x*-30);
		//We execute a jump with that direction
		Jump(_dir);
	}
	//This method causes the character's rb to rotate upright
	private void RotateUpright () {
		//We pick the torque based on current rotation
		if(tr.rotation.eulerAngles.z<180){
			torque=-tr.rotation.eulerAngles.z;
		}
		else{
			torque=360-tr.rotation.eulerAngles.z;
		}
		//We modulate the torque
		torque*=0.5f;
		//We add the torque
		rb.AddTorque(torque);
	}
	//This method executes a stacked attack, if queued
	private void StackedAttack () {
		//Check if there's any attack queued
		if(stackedActType>0){
			//Attack Left
			if(stackedActType==1){
				PrepareAction(Vector2.left);
			}
			//Attack Down
			else if(stackedActType==2){
				PrepareAction(Vector2.down);
			}
			//Attack Up
			else if(stackedActType==3){
				PrepareAction(Vector2.up);
			}
			//Attack Straight
			else if(stackedActType==4){
				PrepareAction(Vector2.zero);
			}
			//Block
			else if(stackedActType==5){
				PrepareAction(Vector2.right);
			}
			//Reset stacked Action
			stackedActType=0;
		}
	}
	//This method defines what kind of movement will the weapon take accordingly to
	//the direction of the action
	//Up: overhead attack (3), Down: low attack (2), Left: left attack (1)
	//Right: block, No direction: straight attack (4)
	//If the character is busy, the action gets stacked instead
	public void PrepareAction (Vector2 direction) {
		//We check whether we are able to prep an attack
		if(IsPrepReady()){
			//We store the direction
			actionDir=direction.normalized;
			//We check the direction on the Y axis
			if(Mathf.Abs(actionDir.y)>Mathf.Abs(actionDir.x)){
				//We attack upwards
				if(actionDir.y>0&&attType!=3){
					//We prepare the up prepare
					animTorso.SetTrigger("Prep3");
					//We set the current attack
					attType=3;
					//We enter an attack state
					prepping=true;
					prepTimer=0.3f;
					//We move the weapon a bit
					rb.angularVelocity*=0.5f;
					rb.AddTorque(dir*jumpTorque*0.5f);
					//We clear the block state, if any
					ResetBlocking();
				}
				//We attack downwards
				else if(actionDir.y<0&&attType!=2){
					//We prepare the down prepare
					animTorso.SetTrigger("Prep2");
					//We set the current attack
					attType=2;
					//We enter an attack state
					prepping=true;
					prepTimer=0.3f;
					//We move the weapon a bit
					rb.angularVelocity*=0.5f;
					rb.AddTorque(dir*-jumpTorque*0.5f);
					//We clear the block state, if any
					ResetBlocking();
				}
			}
			//We check the direction on the X axis
			else if(Mathf.Abs(actionDir.x)>Mathf.Abs(actionDir.y)){
				//We attack left
				if(actionDir.x<0&&attType!=1){
					//We prepare the left prepare
					animTorso.SetTrigger("Prep");
					//We set the current attack
					attType=1;
					//We enter an attack state
					prepping=true;
					// The left attack preps 0.5 s against 0.3 s for the others.
					prepTimer=0.5f;
					//We move the weapon a bit
					rb.angularVelocity*=0.5f;
					rb.AddTorque(dir*-jumpTorque*0.5f);
					//We clear the block state, if any
					ResetBlocking();
				}
				//We block attacks
				else if(actionDir.x>0&&attType!=4){
					Block();
				}
			}
			//We attack straight forwards
			else{
				//We prepare the straight attack
				animTorso.SetTrigger("Prep4");
				//We set the current attack
				attType=4;
				//We enter an attack state
				prepping=true;
				prepTimer=0.3f;
				//We move the weapon a bit
				rb.angularVelocity*=0.5f;
				rb.AddTorque(dir*-jumpTorque*0.5f);
				//We clear the block state, if any
				ResetBlocking();
			}
		}
		else{
			//We store the direction
			actionDir=direction.normalized;
			//We check the direction on the Y axis
			if(Mathf.Abs(actionDir.y)>Mathf.Abs(actionDir.x)){
				//We stack an upwards attack
				if(actionDir.y>0&&attType!=3){
					stackedActType=3;
				}
				//We stack a downwards attack
				else if(actionDir.y<0&&attType!=2){
					stackedActType=2;
				}
			}
			//We check the direction on the X axis
			else if(Mathf.Abs(actionDir.x)>Mathf.Abs(actionDir.y)){
				//We stack a left attack
				if(actionDir.x<0&&attType!=1){
					stackedActType=1;
				}
				//We stack a block
				else if(actionDir.x>0&&attType!=4){
					stackedActType=5;
				}
			}
			//We stack a straight attack
			else{
				stackedActType=4;
			}
		}
	}
	//This method commands the motor to get into block position
	public void Block () { 
		if(hasShield){
			animTorso.SetTrigger("BS");
		}
		else{
			animTorso.SetTrigger("BW");
		}
		//We set the block active (this can be reset by the character's animation)
		blockActive=true;
		//We set the blocking state
		blocking=true;
		//We set the block timer
		blockTimer=0.5f;
	}
	//This method resets the current block status
	public void ResetActiveBlock () {
		//We set the block inactive
		blockActive=false;
	}
	//This method resets the current block status
	public void ResetBlocking () {
		//We clear the blocking state
		blocking=false;
		blockActive=false;
	}
	//This method is called after prepping, allowing for hitbox checks
	public void Attack () {
		//We only enter this block if we are not attacking
		if(IsIdle()){
			//We check the type of attacking direction
			if(attType==1){
				//We set the attacking state
				attacking=true;
				//We set the attack timer
				attTimer=0.2f;
				//We set the correct animation
				animTorso.SetTrigger("Att");
				//We play a swooshing noise
				SoundManager.instance.Swoosh();
				//We add a small torque adjustment
				rb.angularVelocity*=0.5f;
				rb.AddTorque(dir*jumpTorque);
				//We move the character to where the weapon is currently pointing
				AddForce(new Vector2(-100, 50)*dir);
			}
			else if(attType==2){
				//We set the attacking state
				attacking=true;
				//We set the attack timer
				attTimer=0.2f;
				//We set the correct animation
				animTorso.SetTrigger("Att2");
				//We play a swooshing noise
				SoundManager.instance.Swoosh();
				//We add a small torque adjustment
				rb.angularVelocity*=0.5f;
				rb.AddTorque(dir*jumpTorque);
				//We move the character to where the weapon is currently pointing
				AddForce(new Vector2(-100, 50)*dir);
			}
			else if(attType==3){
				//We set the attacking state
				attacking=true;
				//We set the attack timer
				attTimer=0.2f;
				//We set the correct animation
				animTorso.SetTrigger("Att3");
				//We play a swooshing noise
				SoundManager.instance.Swoosh();
				//We add a small torque adjustment
				rb.angularVelocity*=0.5f;
				rb.AddTorque(dir*jumpTorque);
				//We move the character to where the weapon is currently pointing
				AddForce(new Vector2(-100, 50)*dir);
			}
			else if(attType==4){
				//We set the attacking state
				attacking=true;
				//We set the attack timer
				attTimer=0.2f;
				//We set the correct animation
				animTorso.SetTrigger("Att4");
				//We play a swooshing noise
				SoundManager.instance.Swoosh();
				//We add a small torque adjustment
				rb.angularVelocity*=0.5f;
				rb.AddTorque(dir*jumpTorque);
				//We move the character to where the weapon is currently pointing
				AddForce(new Vector2(-100, 50)*dir);
			}
		}
	}
	//This method check the weapon collision during the attack state
	private void TryAttack () {
		//We check if the enemy's weapon is close enough, to parry it
		if(attType!=4){
			// Weapons clash when the enemy tip is within about 0.32 units (square distance 0.1) of
			// a point 0.2 below our tip, unless the enemy is cooling down.
			if((cMaster.enemy.cMotor.weaponTip.position-(weaponTip.position+weaponTip.up*-0.2f)).sqrMagnitude<0.1f
			   &&!cMaster.enemy.IsCoolingDown()){
				cMaster.enemy.BlockWithWeapon();
				ResetCurrentAction();
				// A parry costs the attacker 0.4 s cooldown, more than the 0.3 s after a landed
				// hit.
				CoolDown(0.4f);
				//We check if the enemy blocked our attack without a shield
				if(cMaster.enemy.IsBlocking()&&!cMaster.enemy.GetHasShield()){
					GetStunned();
				}
				return;
			}
			//Else we check against the enemy's body
			coll=Physics2D.OverlapCircle(weaponTip.position, 0.15f, hittableMask);
			//We check weapon tip "collider"
			if(coll!=null){
				if(cMaster.enemy!=null&&coll.transform==cMaster.enemy.tr){
					//We calculate weapon velocity (the faster we attack, the more damage)
					float vel=rb.velocity.x*-dir*0.1f;
					//We send the data and get the hit type that the target suffered
					int hitType=cMaster.enemy.GetHit(attType, vel,
					                                 (Vector2)weaponTip.position+((Vector2)weaponTip.up*-0.5f),
					                                 cMaster.cStats.melee,
					                                 cMaster.cStats.strength);
					//We check whether to dangerize the weapon or not
					if(hitType>1){
						//We dangerize the weapon
						cMaster.cGore.IncreaseWeaponGore();
					}
					//If the hit landed on metal while the enemy blocks, we get stunned
					else if(hitType==0){
						if(cMaster.enemy.IsBlocking()){
							GetStunned();
						}
					}
					ResetCurrentAction();
					CoolDown(0.3f);
				}
			}
			else{
				//We check weapon base "collider"
				coll=Physics2D.OverlapCircle((Vector2)weaponTip.position+((Vector2)weaponTip.up*-0.5f), 0.15f, hittableMask);
				if(coll!=null){
					if(cMaster.enemy!=null&&coll.transform==cMaster.enemy.tr){
						//We calculate weapon velocity (the faster we attack, the more damage)
						float vel=rb.velocity.x*-dir*0.1f;
						//We send the data and get the hit type that the target suffered
						int hitType=cMaster.enemy.GetHit(attType, vel,
						                                 (Vector2)weaponTip.position+((Vector2)weaponTip.up*-0.5f),
						                                 cMaster.cStats.melee,
						                                 cMaster.cStats.strength);
						//We check whether to dangerize the weapon or not
						if(hitType>1){
							//We dangerize the weapon
							cMaster.cGore.IncreaseWeaponGore();
						}
						//If the hit landed on metal while the enemy blocks, we get stunned
						else if(hitType==0){
							if(cMaster.enemy.IsBlocking()){
								GetStunned();
							}
						}
						ResetCurrentAction();
						CoolDown(0.3f);
					}
				}
			}
		}
		else{
			//We check weapon base "collider"
			coll=Physics2D.OverlapCircle((Vector2)weaponTip.position+((Vector2)weaponTip.up*-0.5f), 0.15f, hittableMask);
			if(coll!=null){
				if(cMaster.enemy!=null&&coll.transform==cMaster.enemy.tr){
					//We tell the enemy to get pommeled
					cMaster.enemy.GetPommeled();
					ResetCurrentAction();
					CoolDown(0.3f);
				}
			}
		}
	}
	//This method causes the character to react in sync with the enemy's attack
	public void GetHit (int _bodyPartHit) {
		//We check whether was a body part hit or not
		if(_bodyPartHit>-1){
			//We calcualte the velocity of both this character and the enemy
			Vector2 v2=cMaster.enemy.GetRbVelocity()+rb.velocity;
			//We add the "reminiscence" of the attack
			v2.x+=dir*2.5f;
			//We clamp it based on direction
			if(dir>0){
				v2.x=Mathf.Clamp(v2.x, 1, 5);
			}
			else{
				v2.x=Mathf.Clamp(v2.x, -5, -1);
			}
			//And clamp it on the Y axis
			v2.y=Mathf.Clamp(v2.y, 1, 2);
			//We check whether this was a critical hit or not
			if(cMaster.lastHitType==3){
				//We reduce the current velocity a lot
				rb.velocity*=0.1f;
				//We add a strong opposite force
				AddForce(v2*60);
				//We enhance the reaction based on the _bodyPartHit
				if(_bodyPartHit<6){
					rb.AddTorque(-25*dir);
				}
				else{
					rb.AddTorque(25*dir);
				}
				//We cancel whatever that the character is doing
				ResetCurrentAction();
				//And we make it look stunned
				CoolDown(0.5f);
				animTorso.SetTrigger("Hit");
				//We play a critical hit noise
				SoundManager.instance.HitCritical();
			}
			//Else, just display a normal hit response
			else{
				//We reduce the current velocity a lot
				rb.velocity*=0.1f;
				//We add a weak opposite force
				AddForce(v2*40);
				//We enhance the reaction based on the _bodyPartHit
				if(_bodyPartHit<6){
					rb.AddTorque(-25*dir);
				}
				else{
					rb.AddTorque(25*dir);
				}
				//We play a whiff sound or a normal hit sound
				if(cMaster.lastHitType==1){
					SoundManager.instance.HitWhiff();
				}
				else{
					SoundManager.instance.HitFlesh();
				}
			}
		}
		//We check whether a weapon blocked the attack
		else if(_bodyPartHit==-1){
			//We start a hit effect and sound
			FX(0);
			SoundManager.instance.HitMetal();
		}
		//If there's no body part, nor weapon, then it was the shield
		else if(_bodyPartHit==-2){
			//We start a hit effect
			FX(1);
		}
	}
	//This method is called when this character gets hit by a pommel strike
	public void GetPommeled () {
		//We reset the current velocity
		rb.velocity=Vector2.zero;
		rb.angularVelocity=0;
		//We add a powerful horizontal and vertical force
		AddForce(new Vector2(dir*500, 250));
		//We add a counter torque
		rb.AddTorque(-250*dir);
		//We cancel whatever that the character is doing
		ResetAllActions();
		//And we make it look stunned
		CoolDown(0.7f);
		animTorso.SetTrigger("Hit");
		//We play a punch noise
		SoundManager.instance.HitPunch();
	}
	//This method is called when this character gets pushed by a shield
	public void GetPushed (float _force) {
		//We reduce the current velocity a lot
		rb.velocity*=0.1f;
		//We add a strong shield force
		AddForce(new Vector2(dir*_force*300, 50));
	}
	//This method stuns the character
	public void GetStunned () {
		//We put the character on cooldown
		CoolDown (0.5f);
		//And we make it look stunned
		animTorso.SetTrigger("Stun");
		//We add a small horizontal force
		v2=horForce;
		v2.x*=dir;
		AddForce(v2);
	}
	//This method is freezes everything to make it look like if it died
	public void Die (int _bodyPartHit) {
		//We check whether was a body part hit or not
		if(_bodyPartHit>-1){
			// Turning off simulation stops physics; Update then switches to the dead shadow
			// branch.
			alive=false;
			//We cancel whatever that the character is doing
			ResetAllActions();
			//We set the rb sim to false
			rb.simulated=false;
			//We set a padded hit sound
			SoundManager.instance.HitFlesh();
		}
		//We just kill this character
		else{
			alive=false;
			//We cancel whatever that the character is doing
			ResetAllActions();
			//We set the rb sim to false
			rb.simulated=false;
		}
	}
	//This method adds a CD to the action status
	//Cooldowns add up
	private void CoolDown (float _coolDownTimer) {
		//We enter a cooldown state
		coolingDown=true;
		//We add the time to any left over cooldown
		coolDownTimer+=_coolDownTimer;
	}
	//This method cancels the current action
	private void ResetCurrentAction () {
		attacking=false;
		prepping=false;
		blocking=false;
		// Unlike ResetAllActions, this keeps any queued action so it can fire after the cooldown.
		blockActive=false;
		attType=0;
		attTimer=0;
		//No reset on cooldown timer
	}
	//This method resets all attacks
	private void ResetAllActions () {
		// This keeps blockActive but clears the queued action.
		attacking=false;
		prepping=false;
		blocking=false;
		attType=0;
		attTimer=0;
		stackedActType=0;
		//No reset on cooldown timer
	}
	//This method stops the horizontal movement of the character
	public void StopXMotion () {
		v2=rb.velocity;
		v2.x=0;
		rb.velocity=v2;
	}
	//This method is called when the character leaves the ground
	private void Airborne () {
		//We set the grounded state
		grounded=false;
		//We clear and start the dust particles
		duster.Clear();
		duster.Play();
	}
	//This method is called when the character lands on the ground
	private void Landed () {
		//We set the grounded state
		grounded=true;
		//We reduce the velocity a little bit
		rb.velocity*=0.5f;
		//We clear and start the dust particles
		duster.Clear();
		duster.Play();
		//We play a thumping noise
		SoundManager.instance.Jump();
	}
	//This method detects whether the collider is touching the ground or not
	private bool Grounded () {
		// Ground is tested by a 0.1 radius circle at the root against the environment mask.
		return Physics2D.OverlapCircle(tr.position, 0.1f, environmentMask);
	}
	//Returns true if the character is grounded
	public bool IsGrounded () {
		return grounded;
	}
	//Returns true if the character is not performing any action
	public bool IsIdle () {
		if(!attacking&&!prepping&&!coolingDown&&!blocking){
			return true;
		}
		return false;
	}
	//Returns true if the character is able to prepare any attack
	public bool IsPrepReady () {
		if(!attacking&&!prepping&&!coolingDown){
			return true;
		}
		return false;
	}
	//Returns true if the character is prepping an attack
	public bool IsPrepping () {
		return prepping;
	}
	//Returns true if the character is attacking
	public bool IsAttacking () {
		return attacking;
	}
	//Returns true if the character is blocking an attack
	public bool IsBlocking () {
		return blocking;
	}
	//Returns true if the character is cooling down
	public bool IsCoolingDown () {
		return coolingDown;
	}
	//Returns true if the character is able to counter an attach with the weapon
	public bool CanWeaponBlock () {
		// This is true during any action, even when it is not a block.
		if(prepping||attacking||blocking){
			return true;
		}
		return false;
	}
	//This method sets the weapontip of the weapon
	public void SetWeaponRange (float _range) {
		//We offset the weapon to match the data in the weapon
		Vector3 startPos=Vector3.zero;
		//We set a range (depending on weapon)
		startPos.y=_range;
		//If it's a dagger (or sharp)
		if(cMaster.cStats.weaponType==2){
			// Weapon type 2 gets its tip offset 0.1 to the side in addition to the range along y.
			startPos.x=-0.1f;
		}
		//We set the position
		weaponTip.localPosition=startPos;
	}
	//This method returns the attack type of the current attack
	public int GetAttType () {
		return attType;
	}
	//This method gets the distance between this and the enemy
	private float GetDistanceToEnemy () {
		return Mathf.Abs(tr.position.x-cMaster.enemy.tr.position.x);
	}
	//This method gets the distance between this and the enemy
	//It can return negative values
	private float GetRelDistanceToEnemy () {
		return cMaster.enemy.tr.position.x-tr.position.x;
	}
	//This method positions and starts the fxs
	public void FX (int _fx) {
		//Metal Guard
		if(_fx==0){
			fx.position=weaponTip.position;
			fxAnim.SetTrigger("ImpS");
		}
		//Shield
		else if(_fx==1){
			fx.position=shield.position;
			fxAnim.SetTrigger("ImpS");
		}
	}
	//This methos is called when this character won the battle
	public void WonBattle () {
		animTorso.SetTrigger("Celeb");
	}
}
