/*
 * Drives the player character with hand-rolled kinematics rather than a physics body velocity.
 * Update turns input into velocity, jumps and sprite frames. FixedUpdate applies gravity, moves by
 * velocity and applies friction. The collision callbacks decide landing, head bumps, death, bonus
 * pickup and screen wrapping. They do this by which child collider (foot, head or body) touches
 * the other collider and by that collider's object name. After death, input is ignored until a key
 * returns to the title scene.
 */
using UnityEngine;
using System;

public class Player : MonoBehaviour {

	private const float walkTimeReset = 0.075f;

	private bool grounded = false;
	/// <summary>
	/// Velocity is in world units per physics step: FixedUpdate adds it to the position without
	/// scaling by time.
	/// </summary>
	private Vector2 velocity = new Vector2( 0, 0);
	private float acceleration = 1.25f;
	private float friction = 3.1f;
	/// <summary>
	/// Caps horizontal speed at 0.105 units per step and falling speed at 0.35.
	/// </summary>
	private Vector2 velocityMax = new Vector2 ( 0.105f, 0.35f );
	/// <summary>
	/// Time since leaving the ground. It starts at 1 and is set to 1 on each jump, so only walking
	/// off an edge (which zeroes it) allows a late jump.
	/// </summary>
	private float fallingTime = 1f;
	private float walkTime = walkTimeReset;

	private BoxCollider2D myColliderFoot;
	private BoxCollider2D myColliderHead;
	private BoxCollider2D myColliderBody;
	private SpriteRenderer mySpriteRenderer;
	private ScoreKeeper scoreKeeper;

	public AudioClip audioDied;
	public AudioClip[] audioGrunts;

	/// <summary>
	/// Counts platform colliders currently touched, so leaving one platform while still on another
	/// keeps the player grounded.
	/// </summary>
	public int platformsCollidingWith = 0;
	public Sprite spritePlayerIdle;
	public Sprite spritePlayerJump;
	public Sprite[] spritePlayerWalk;
	public Sprite spritePlayerDead;
	public GameOver gameOver;

	public bool isPlayerDead = false;
	private float deadTime = 0f;

	private int walkIndex = 0;

	void Start () {

		Transform child = transform.FindChild("Foot Collider");
		myColliderFoot = child.gameObject.GetComponent<BoxCollider2D>();

		child = transform.FindChild("Head Collider");
		myColliderHead = child.gameObject.GetComponent<BoxCollider2D>();

		child = transform.FindChild("Body Collider");
		myColliderBody = child.gameObject.GetComponent<BoxCollider2D>();

		mySpriteRenderer = gameObject.GetComponentInChildren<SpriteRenderer> ();

		// Start requires the 'Foot Collider', 'Head Collider' and 'Body Collider' children and a
		// '.ScoreKeeper' object in the scene.
		scoreKeeper = GameObject.Find (".ScoreKeeper").GetComponent<ScoreKeeper> ();
	}

	void Update () {

		if (isPlayerDead == false) {

			if (Input.GetKey (KeyCode.A) || Input.GetKey (KeyCode.LeftArrow)) {
				// Input adds 3.25 units per step per second, while friction in FixedUpdate takes
				// away 3.1, so holding a key still gains speed up to the cap.
				velocity.x -= 3.25f * Time.deltaTime;
				if (transform.localScale.x > 0) {
					transform.localScale = new Vector3 (-1, 1, 1);
				}
				if (velocity.x < -velocityMax.x) {
					velocity.x = -velocityMax.x;
				}
			}
			if (Input.GetKey (KeyCode.D) || Input.GetKey (KeyCode.RightArrow)) {
				velocity.x += 3.25f * Time.deltaTime;
				if (transform.localScale.x < 0) {
					transform.localScale = new Vector3 (1, 1, 1);
				}
				if (velocity.x > velocityMax.x) {
					velocity.x = velocityMax.x;
				}
			}
			// A jump is also allowed within 0.0375 seconds of walking off a platform, because
			// OnCollisionExit2D zeroes fallingTime when vertical velocity is zero.
			if (grounded || fallingTime < 0.0375f) {
				if (Input.GetKey (KeyCode.Space)) {
					int i = UnityEngine.Random.Range( 0, audioGrunts.Length);
					SoundManager.instance.Play(audioGrunts[i]);
					velocity.y += 0.3f;
					grounded = false;
					fallingTime = 1f;
					mySpriteRenderer.sprite = spritePlayerJump;
				}
			}

			// The walk frames advance every 0.075 seconds only while grounded and moving; standing
			// still shows the idle sprite.
			if (!grounded) {
				fallingTime += Time.deltaTime;
			} else if( velocity.x != 0) {
	
				walkTime -= Time.deltaTime;
				if( walkTime <= 0){
					walkTime = walkTimeReset;
					walkIndex = (walkIndex + 1) % spritePlayerWalk.Length;
					mySpriteRenderer.sprite = spritePlayerWalk[walkIndex];
				}
			} else mySpriteRenderer.sprite = spritePlayerIdle;

		} else {
			deadTime += Time.deltaTime;
			// The one-second wait keeps a key held at the moment of death from skipping straight
			// to the title.
			if( deadTime > 1f && Input.anyKey ){
				Application.LoadLevel("title");
			}

		}
	}

	void FixedUpdate() {

		// Gravity
		if (!grounded && velocity.y > -velocityMax.y) {
			velocity.y -= acceleration * Time.deltaTime;
		}

		// Move
		transform.position = new Vector3 (transform.position.x + velocity.x, transform.position.y + velocity.y, 0);

		// Apply friction
		if (velocity.x < 0) {
			// Friction pulls x velocity toward zero and snaps it to zero within 0.001, so it never
			// overshoots into the other direction. A zero velocity goes through the second branch
			// and is snapped back to zero.
			velocity.x += friction * Time.deltaTime;
			if (velocity.x > -0.001f) {
				velocity.x = 0;
			}
		} else {
			velocity.x -= friction * Time.deltaTime;
			if (velocity.x < 0.001f) {
				velocity.x = 0;
			}
		}

	}

	void OnCollisionEnter2D(Collision2D collision){

		// Dead players shouldn't collide with anything
		if (isPlayerDead)
			return;



		// The foot is checked before the head, so a collider touching both counts as a foot
		// contact; anything else counts as a body contact.
		float overlap = 0;
		BoxCollider2D myCollider = null;
		if (myColliderFoot.IsTouching (collision.collider)) {
			myCollider = myColliderFoot;
			float top = collision.collider.bounds.center.y + (collision.collider.bounds.extents.y / 2);
			float bottom = myCollider.bounds.center.y - (collision.collider.bounds.extents.y / 2);
			overlap = bottom - top;
		} else if (myColliderHead.IsTouching (collision.collider)) {
			myCollider = myColliderHead;

			float bottom = collision.collider.bounds.center.y - (collision.collider.bounds.extents.y / 2);
			float top = myCollider.bounds.center.y + (collision.collider.bounds.extents.y / 2);
			overlap = bottom - top;
		} else {
			myCollider = myColliderBody; 
		}

		if (collision.gameObject.name == "Platform Collider") {
			if (myCollider == myColliderFoot) {
				// Landing needs downward velocity, so rising up through a platform from below does
				// not ground the player. The position shift moves the player up by the negated
				// overlap plus the foot collider's half height.
				if (velocity.y < 0 && isPlayerDead == false) {
					grounded = true;
					mySpriteRenderer.sprite = spritePlayerIdle;
					velocity.y = 0;
					transform.position += new Vector3( 0, (overlap * -1) + myCollider.bounds.extents.y ,0 );
				}
			} else if (myCollider == myColliderHead && velocity.y > 0) {

				// Head hits stop the jump only on platforms whose Platform component has
				// solidBottom set; others let the player pass through.
				Platform platform = collision.gameObject.GetComponentInParent<Platform>();
				if( platform && platform.solidBottom ){
					velocity.y = 0;
					transform.position -= new Vector3( 0, (overlap * -1) + myCollider.bounds.extents.y ,0 );
				}
			}

			// Counted for every platform contact, whichever collider touched, to match the
			// decrement in OnCollisionExit2D.
			platformsCollidingWith++;

		} else if (collision.gameObject.name == "Hazard Collider" && isPlayerDead == false) {
			// Death zeroes sideways motion and gives an upward pop of 0.315 per step. After this,
			// gravity still runs but the collision handler ignores contacts.
			mySpriteRenderer.sprite = spritePlayerDead;
			isPlayerDead = true;
			SoundManager.instance.Play( audioDied, true);
			gameOver.Trigger();
			velocity.x = 0;
			velocity.y = 0.315f;
		} else if (collision.gameObject.name == "Bonus Collider" && isPlayerDead == false && myCollider != myColliderHead ) {
			
			// Head contacts cannot collect bonuses. A pickup plays the bonus clip, interrupting
			// any current sound, then destroys the bonus and adds 300 points.
			Bonus bonus = collision.gameObject.GetComponentInParent<Bonus>();
			if( bonus ){
				SoundManager.instance.Play ( bonus.audio, true );
				Destroy ( bonus.gameObject );
				scoreKeeper.AddScore(300);
			}
		}

		// Touching either warp edge with the body mirrors x around zero, wrapping the player to
		// the other side.
		if (collision.gameObject.name == "Warp.Left" && myColliderBody.IsTouching( collision.collider ) ) {
			gameObject.transform.position = new Vector3( -gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
		} else if (collision.gameObject.name == "Warp.Right" && myColliderBody.IsTouching( collision.collider )) {
			gameObject.transform.position = new Vector3( -gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
		}
	}

	

	void OnCollisionExit2D(Collision2D collision){
		if (collision.gameObject.name == "Platform Collider") {

			platformsCollidingWith--;
			// grounded is cleared only when the last platform is left. A walk-off with no vertical
			// velocity starts the late-jump window.
			if( platformsCollidingWith == 0 ){
				grounded = false;
				if( velocity.y == 0) fallingTime = 0;
			}
		}
	}

}
