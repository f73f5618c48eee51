/*
 * Drives a computer fighter from two independent countdowns: one picks movement and the other
 * picks an action against the enemy. Movement is carried out as repeated jumps toward moveDir,
 * made only while grounded and spaced at least 0.35 s apart.
 */
using UnityEngine;

public class BattleAI : MonoBehaviour {
	private CharacterMaster cMaster;
	private CharacterMotor cMotor;
	[SerializeField]
	private CharacterMaster enemy;

	private bool moving;
	private float moveTimer;
	private Vector2 moveDir;
	private float moveDecTimer;
	private float lastJumpTimer;
	private float distanceToEnemy;
	private float xPosition;
	private float actionTimer;
	private Vector2 jumpDir;

	// Use this for initialization
	void Awake () {
		cMaster = GetComponent<CharacterMaster>();
		cMotor = GetComponent<CharacterMotor>();
	}

	void Start () {
		actionTimer = Random.Range(0.5f, 1.5f);
	}

	// Update is called once per frame
	void Update () {
		// Move and Stay reset moveDecTimer, so the next movement decision comes when the current
		// move or pause ends.
		moveDecTimer -= Time.deltaTime;
		if (moveDecTimer < 0) {
			DecideMovement();
		}

		actionTimer -= Time.deltaTime;
		if (actionTimer < 0) {
			DecideAction();
		}

		if (moving) {
			if (moveTimer > 0) {
				moveTimer -= Time.deltaTime;
				if (lastJumpTimer < 0) {
					if (cMaster.IsGrounded()) {
						cMaster.Jump(moveDir);
						lastJumpTimer = 0.35f;
					}
				}
				else {
					lastJumpTimer -= Time.deltaTime;
				}
			}
			else {
				moving = false;
			}
		}
	}

	void DecideAction() {
		distanceToEnemy = DistanceToEnemy();
		// While the enemy attacks or prepares, it prepares a right action two times in three
		// unless already blocking, and rechecks after 0.2 s. Within 2 units it picks left, up or
		// down and waits 0.8 s.
		if (enemy.IsAttacking() || enemy.IsPrepping()) {
			if (!cMotor.IsBlocking() && Random.Range(0,3) < 2) {
				cMaster.PrepareAction(Vector2.right);
			}
			actionTimer = 0.2f;
		}
		else if (distanceToEnemy < 2f) {
			int i = Random.Range(0,3);
			if (i == 0) {
				cMaster.PrepareAction(Vector2.left);
			}
			else if (i == 1) {
				cMaster.PrepareAction(Vector2.up);
			}
			else if (i == 2) {
				cMaster.PrepareAction(Vector2.down);
			}
			else if (i == 3) {
				cMaster.PrepareAction(Vector2.zero);
			}
			actionTimer = 0.8f;
		}
		else {
			actionTimer = 0.2f;
		}
	}

	void DecideMovement() {
		distanceToEnemy = DistanceToEnemy();
		xPosition = cMaster.tr.position.x;
		if (Random.Range(0,4) == 0) {
			Stay(Random.Range(0.1f, 1.5f));
		}
		else if (distanceToEnemy < 1f) {
			// With dir 1 at x 2 the product is -2, so it moves dir*left; at x -2 it moves right.
			if(xPosition*(-cMotor.dir) < 0) {
				Move(cMotor.dir * Vector2.left, Random.Range(0.1f, 0.5f));
			}
			else {
				Move(cMotor.dir * Vector2.right, Random.Range(0.1f, 0.5f));
			}
		}
		else if (enemy.IsAttacking() || enemy.IsPrepping()) {
			Move(cMotor.dir * Vector2.right, 0.5f);
		}
		else {
			Move(cMotor.dir * Vector2.left, 0.5f);
		}
	}

	void Move(Vector2 _dir, float _dur) {
		moving = true;
		moveTimer = _dur;
		moveDecTimer = _dur;
		moveDir = _dir;
		// moveTimer and moveDecTimer share the duration, and the preferred velocity is a tenth of
		// the direction.
		cMaster.SetPrefVelocity(_dir * 0.1f);
	}

	void Stay(float _dur) {
		moving = false;
		moveDecTimer = _dur;
	}

	public void Freeze() {
	}

	float DistanceToEnemy() {
		return Mathf.Abs(enemy.tr.position.x - cMaster.tr.position.x);
	}

	float RelDistanceToEnemy() {
		return (enemy.tr.position.x - cMaster.tr.position.x);
	}
}
