using UnityEngine;

public class CharacterMaster : MonoBehaviour {
	public Transform tr;
	public CharacterMaster enemy;
	//There are two player type, human and AI
	private bool player;
	public bool shieldDestroyed;
	//Last hit data
	public int lastHitType;
	public int lastDmgTaken;
	public int lastDmgAbsorbed;
	//Components
	public CharacterMotor cMotor;
	public CharacterStats cStats;
	public CharacterSprites cSprites;
	public CharacterGore cGore;
	private BattleInput battleInput;
	private BattleAI battleAI;	
	//Events
	public event System.Action deathEvent;
	public event System.Action getHitEvent;

	void Awake () {
		tr=GetComponent<Transform>();
		cMotor=GetComponent<CharacterMotor>();
		cStats=GetComponent<CharacterStats>();
		cSprites=GetComponent<CharacterSprites>();
		cGore=GetComponent<CharacterGore>();
		battleInput=GetComponent<BattleInput>();
		battleAI=GetComponent<BattleAI>();
	}
	//This method sets up the character type
	//If player is true, the character is controlled by the device
	//If player is false, the character is controlled by the CPU
	public void SetPlayer (bool _player) {
		player=_player;
		if(player){
			battleInput.enabled=true;
			battleAI.enabled=false;
			return;
		}
		battleInput.enabled=false;
		battleAI.enabled=true;
	}
	//This method spawns this character
	public void Spawn (Vector2 _spawnPos) {
		tr.position=_spawnPos;
	}
	//This method freezes this character
	public void Freeze (bool _toggle) {
		// Freezing calls Freeze on the active controller before disabling it; unfreezing only
		// re-enables, so any reset must happen in Freeze.
		if(_toggle){
			if(player){
				battleInput.Freeze();
				battleInput.enabled=false;
				return;
			}
			battleAI.Freeze();
			battleAI.enabled=false;
			return;
		}
		if(player){
			battleInput.enabled=true;
			return;
		}
		battleAI.enabled=true;
	}
	//This method freezes the controls of this character
	public void FreezeControls (bool _freeze) {
		// AI control is left untouched here; only a human-controlled character can have its
		// controls frozen.
		if(IsPlayer()){
			battleInput.enabled=!_freeze;
		}
	}
	//This method tells the character that it got hit
	//It's returns the type of hit that it suffered
	//0 = Metal defence
	//1 = Whiff
	//2 = Hit
	//3 = Critical
	//4 = Destroyed
	public int GetHit (int _attType, float _attVel, Vector2 _hitPos, int _damage, int _strength) {
		// A negative body part means the blow landed on metal rather than flesh; the motor reads
		// -1 as weapon and -2 as shield.
		int bodyPartHit=cGore.GetBodyPartHit(_hitPos);
		// Stats are asked for damage even when metal was struck, so shield or weapon wear can be
		// applied before the branch below.
		int hitType=cStats.TryDamage(_attType, _attVel, bodyPartHit, _damage, _strength);
		if(bodyPartHit>=0){
			// The stats result is shifted up by one so that 0 stays reserved for metal; a stats
			// result of 3 or more becomes 4 and kills.
			lastHitType=hitType+1;
			// Whiff, hit and critical (1 to 3) only react; the hit event fires for these and for
			// metal, but never on a kill, where the death event fires instead.
			if(lastHitType<4){
				//Send hit message to gore and motor
				cGore.GetHit(bodyPartHit);
				cMotor.GetHit(bodyPartHit);
				if(getHitEvent!=null){
					getHitEvent();
				}
			}
			else{
				Die(bodyPartHit);
			}
		}
		else{
			// Metal contact always reports 0 whatever the stats returned, so callers can tell a
			// parry from a whiff.
			lastHitType=0;
			//Send metal message to gore and motor
			cGore.GetHit(bodyPartHit);
			cMotor.GetHit(bodyPartHit);
			if(getHitEvent!=null){
				getHitEvent();
			}
		}
		return lastHitType;
	}
	//This method is called when this character gets pommeled by a weapon
	public void GetPommeled () {
		cMotor.GetPommeled();
	}
	//This method is called when this character gets pushed by a shield
	public void GetPushed (float _force) {
		cMotor.GetPushed(_force);
	}
	//This method is called when this character gets stunned by an attack
	public void GetStunned () {
		cMotor.GetStunned();
	}
	//This method is called when this character's weapon blocks another weapon
	public void BlockWithWeapon () {
		// Passing -1 makes the motor play the weapon-guard effect and metal sound, the same path
		// as a weapon block inside GetHit.
		cMotor.GetHit(-1);
		SoundManager.instance.HitMetal();
	}
	//This method causes the character's shield to be destroyed
	public void DestroyShield () {
		// The motor flag is cleared first so later blocks use the weapon-block animation;
		// shieldDestroyed keeps the loss separate from never having equipped one.
		SetHasShield(false);
		shieldDestroyed=true;
		cGore.DestroyShield();
	}
	//This method causes this character to die
	public void Die (int _bodyPartHit) {
		cMotor.Die(_bodyPartHit);
		cGore.Die(_bodyPartHit);
		if(deathEvent!=null){
			deathEvent();
		}
	}
	//This methos is called when this character won the battle
	public void WonBattle () {
		cMotor.WonBattle();
	}
	//This method stops the horizontal movement of the character
	public void StopXMotion () {
		cMotor.StopXMotion();
	}
	//This method returns true if this character is the player
	public bool IsPlayer () {
		return player;
	}
	//This method returns true if the character is touching the floor
	public bool IsGrounded () {
		return cMotor.IsGrounded();
	}
	//This method returns true if this character is prepping an attack
	public bool IsPrepping () {
		return cMotor.IsPrepping();
	}
	//This method returns true if this character is attacking
	public bool IsAttacking () {
		return cMotor.IsAttacking();
	}
	//This method returns true if this character is blocking
	public bool IsBlocking () {
		return cMotor.IsBlocking();
	}
	//This method returns true if this character is cooling down
	public bool IsCoolingDown () {
		return cMotor.IsCoolingDown();
	}
	//This method commands the motor to load up a jump
	public void PrepareJump () {
		cMotor.PrepareJump();
	}	 
	//This method commands the motor to perform a jump
	public void Jump (Vector2 _dir) {
		cMotor.Jump(_dir);
	}
	//This method sets a quick dodge move
	public void Dodge (Vector2 _dir) {
		cMotor.Dodge(_dir);
	}
	//This method commands the motor to prepare an attack
	public void PrepareAction (Vector2 _dir) {
		cMotor.PrepareAction(_dir);
	}
	//This method resets the current block status
	public void ResetActiveBlock () {
		cMotor.ResetActiveBlock();
	}
	//This method commands the motor to perform an attack
	public void Attack () {
		cMotor.Attack();
	}
	//This method commands the motor to get into block position
	public void Block () {
		cMotor.Block();
	}
	//This method sets the preferred velocity to this character
	public void SetPrefVelocity (Vector2 _vel) {
		cMotor.SetPrefVelocity(_vel);
	}
	//This method sets the character's shield state
	public void SetHasShield (bool _hasShield) {
		cMotor.hasShield=_hasShield;
	}
	//This method returns true the character has a shield
	public bool GetHasShield () {
		return cMotor.hasShield;
	}
	//This method returns the type of the current attack in progress
	public int GetAttType () {
		return cMotor.GetAttType();
	}
	//This method returns the character's rb velocity
	public Vector2 GetRbVelocity () {
		return cMotor.rb.velocity;
	}
	//This method tells the motor to start an fx
	public void FX (int _fx) {
		cMotor.FX(_fx);
	}
	//This method makes the character equip an armor
	public void EquipArmor (int _item) {
		cStats.armor=_item;
		cStats.torsoArmor=ItemManager.instance.armor[_item].armor;
		Sprite s=ItemManager.instance.armor[_item].sprite;
		// Sprite slot numbers 8 to 15 are fixed per equipment kind and must match the
		// CharacterSprites layout.
		SetCharacterSprite(8, s);
	}
	//This method makes the character equip a helmet
	public void EquipHelmet (int _item) {
		cStats.helmet=_item;
		cStats.headArmor=ItemManager.instance.helmet[_item].armor;
		Sprite s=ItemManager.instance.helmet[_item].sprite;
		SetCharacterSprite(9, s);
	}
	//This method makes the character equip gloves
	public void EquipGloves (int _item) {
		cStats.gloves=_item;
		cStats.handArmor=ItemManager.instance.gloves[_item].armor;
		Sprite s=ItemManager.instance.gloves[_item].sprite;
		SetCharacterSprite(10, s);
		// Gloves use one sprite for both hand slots, 10 and 11.
		SetCharacterSprite(11, s);
	}
	//This method makes the character equip a shield
	public void EquipShield (int _item) {
		cStats.shield=_item;
		cStats.shieldHealth=ItemManager.instance.shield[_item].health;
		Sprite s=ItemManager.instance.shield[_item].sprite;
		SetCharacterSprite(12, s);
		// Item index 0 is treated as no shield; any other index enables shield blocking.
		if(_item>0){
			SetHasShield(true);
		}
		else{
			SetHasShield(false);
		}
	}
	//This method makes the character equip a weapon
	public void EquipWeapon (int _item) {
		cStats.weapon=_item;
		cStats.weaponType=ItemManager.instance.weapon[_item].type;
		cStats.melee=ItemManager.instance.weapon[_item].melee;
		cStats.range=ItemManager.instance.weapon[_item].range;
		// Range is pushed to the motor so the weapon tip used for hit checks moves with the
		// equipped weapon.
		cMotor.SetWeaponRange(cStats.range);
		Sprite s=ItemManager.instance.weapon[_item].sprite;
		SetCharacterSprite(13, s);
	}
	//This method makes the character equip pants
	public void EquipPants (int _item) {
		cStats.pants=_item;
		cStats.legArmor=ItemManager.instance.pants[_item].armor;
		Sprite s=ItemManager.instance.pants[_item].sprite;
		SetCharacterSprite(14, s);
	}
	//This method makes the character equip shoes
	public void EquipShoes (int _item) {
		cStats.shoes=_item;
		cStats.feetArmor=ItemManager.instance.shoes[_item].armor;
		Sprite s=ItemManager.instance.shoes[_item].sprite;
		SetCharacterSprite(15, s);
	}
	//This method sends a sprite to the CharacterSprites component
	public void SetCharacterSprite (int _sr, Sprite _s) {
		cSprites.SetCharacterSprite(_sr, _s);
	}
}
