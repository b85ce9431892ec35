/*
 * Runs a two-side puck match and its menus, driving physics bodies, sprites, sounds and input
 * components that sit on the same object or are found in the scene by name. Update keeps each arm
 * pinned to its body, and FixedUpdate swings arms toward a target angle and watches the puck for a
 * goal. Input components call DoubleJump and ResetJump, and the menus call StartGame, PauseGame,
 * ResumeGame, Rematch and QuitToMainMenu. The faceOff flag is shared between FixedUpdate and the
 * NewGame and FaceOff coroutines, so a goal is detected only once per face-off. In gameMode 1,
 * curWCMatch indexes wcOpponents, and EndGame re-enters FaceOff with scorer 3 to load the next
 * opponent.
 */
using UnityEngine;
using System.Collections;

public class Controls : MonoBehaviour {

	/// <summary>
	/// When false, Start locks the flag sprites and primes adCount, and StartGame and
	/// QuitToMainMenu then request and show interstitials.
	/// </summary>
	public bool paid;

	private Input0P input0P;
	private Input1P input1P;
	private Input2P input2P;
	private InputMainMenu inputMainMenu;
	private InputGameMenu inputGameMenu;
	private SpriteMaster spriteMaster;
	private SoundMaster soundMaster;

	private SpriteRenderer winnerName;
	private Transform goTitle;
	private Transform cam;
	/// <summary>
	/// Camera spot while the main menu is shown; QuitToMainMenu moves back here and NewGame moves
	/// to gamePos.
	/// </summary>
	private Vector3 menuPos = new Vector3(0, 15, -10);
	private Vector3 gamePos = new Vector3(0, 1.4f, -10);
	private Transform puck;

	private Transform trP1fa;
	private Transform trP1fb;
	private Rigidbody2D rbP1fa;
	private Rigidbody2D rbP1fb;
	private BoxCollider2D collP1fa;
	private Transform trP1ga;
	private Transform trP1gb;
	private Rigidbody2D rbP1ga;
	private Rigidbody2D rbP1gb;
	private BoxCollider2D collP1ga;

	private Transform trP2fa;
	private Transform trP2fb;
	private Rigidbody2D rbP2fa;
	private Rigidbody2D rbP2fb;
	private BoxCollider2D collP2fa;
	private Transform trP2ga;
	private Transform trP2gb;
	private Rigidbody2D rbP2ga;
	private Rigidbody2D rbP2gb;
	private BoxCollider2D collP2ga;

	private Transform p1Btn;
	private Transform p2Btn;
	private Transform menuBtn;
	private Vector3 p1BtnPos;
	private Vector3 p2BtnPos;

	/// <summary>
	/// While true, FixedUpdate skips goal detection, so a puck resting past a goal line cannot
	/// start a second FaceOff coroutine; NewGame and FaceOff clear it only after the puck is
	/// released.
	/// </summary>
	private bool faceOff = false;

	private int p1Score, p2Score;
	private int p1Team, p2Team;
	/// <summary>
	/// playerCount picks Input0P, Input1P or Input2P (0, 1 or 2); gameMode 0 is a single match to
	/// five and gameMode 1 is the three-opponent series.
	/// </summary>
	private int playerCount = 0;
	private int gameMode = 0;

	/// <summary>
	/// Scratch vectors reused by ResetPositions and FixedUpdate to avoid building new ones each
	/// time.
	/// </summary>
	private Vector3 pos = Vector3.zero;
	private Vector3 rot = Vector3.zero;
	/// <summary>
	/// Base jump impulse; DoubleJump scales it per body and adds it both in world space and along
	/// the body's own up axis.
	/// </summary>
	private Vector2 jumpForce = new Vector2 (0, 1200);
	/// <summary>
	/// The jumping flags choose FixedUpdate's swing-out branch; the rotating flags mean an arm is
	/// still turning toward its target and has not yet been locked.
	/// </summary>
	private bool jumpingP1 = false;
	private bool jumpingP2 = false;
	private bool faRotatingP1 = false;
	private bool gaRotatingP1 = false;
	private bool faRotatingP2 = false;
	private bool gaRotatingP2 = false;
	/// <summary>
	/// Degrees of slack around a swing-out target; each fixed step turns an arm by armRotSpeed
	/// times the step, so the arm must land inside this window to stop.
	/// </summary>
	private float tol = 20;
	private float armRotSpeed = 600.0f;
	private int rand = 0;
	public int teamAmount = 0;
	/// <summary>
	/// Needs at least three slots; StartGame writes indices 0 to 2 and FaceOff reads
	/// wcOpponents[curWCMatch] for the next match.
	/// </summary>
	public int[] wcOpponents;
	/// <summary>
	/// Counts series wins: FaceOff increments it on a P1 win, and EndGame also sets it to 2 after a
	/// loss in the second match.
	/// </summary>
	private int curWCMatch = 0;
	/// <summary>
	/// Set by winning the second match and cleared by losing it, so by the third match it records
	/// which of those two paths led there.
	/// </summary>
	private bool wcForGold = false;
	/// <summary>
	/// Set to 0.5 by DoubleJump and counted down in FixedUpdate whether or not the player is
	/// jumping.
	/// </summary>
	public float p1BtnTimer = 0;
	public float p2BtnTimer = 0;
	/// <summary>
	/// Scratch angle for the jump push; DoubleJump recomputes it for each body before use.
	/// </summary>
	private float jumpRot;
	/// <summary>
	/// Angle an arm is held at once its swing ends; the hold branches of FixedUpdate write it back
	/// every step so collisions cannot turn the arm.
	/// </summary>
	private float zRotP1fa;
	private float zRotP1ga;
	private float zRotP2fa;
	private float zRotP2ga;
	private float width;
	private float height;

	private AdMob adMob;
	/// <summary>
	/// Counts quits to the main menu; QuitToMainMenu shows an interstitial when it reaches 2 and
	/// then resets it.
	/// </summary>
	private int adCount = 0;

	/// <summary>
	/// Caches every reference once; each GameObject.Find must match an object by its exact name, or
	/// the chained .transform or GetComponent call throws at load.
	/// </summary>
	private void Awake () {
		input0P = GetComponent<Input0P>();
		input1P = GetComponent<Input1P>();
		input2P = GetComponent<Input2P>();
		inputMainMenu = GetComponent<InputMainMenu>();
		inputGameMenu = GetComponent<InputGameMenu>();
		spriteMaster = GetComponent<SpriteMaster>();
		soundMaster = GetComponent<SoundMaster>();
		winnerName = GameObject.Find("WinnerName").GetComponent<SpriteRenderer>();
		goTitle = GameObject.Find("GOTitle").transform;
		cam = Camera.main.transform;
		puck = GameObject.Find("Puck").transform;
		trP1fa = GameObject.Find("P1FwdArm").transform;
		trP1fb = GameObject.Find("P1FwdBody").transform;
		rbP1fa = trP1fa.GetComponent<Rigidbody2D>();
		rbP1fb = trP1fb.GetComponent<Rigidbody2D>();
		collP1fa = trP1fa.GetComponent<BoxCollider2D>();
		trP1ga = GameObject.Find("P1GoalieArm").transform;
		trP1gb = GameObject.Find("P1GoalieBody").transform;
		rbP1ga = trP1ga.GetComponent<Rigidbody2D>();
		rbP1gb = trP1gb.GetComponent<Rigidbody2D>();
		collP1ga = trP1ga.GetComponent<BoxCollider2D>();
		trP2fa = GameObject.Find("P2FwdArm").transform;
		trP2fb = GameObject.Find("P2FwdBody").transform;
		rbP2fa = trP2fa.GetComponent<Rigidbody2D>();
		rbP2fb = trP2fb.GetComponent<Rigidbody2D>();
		collP2fa = trP2fa.GetComponent<BoxCollider2D>();
		trP2ga = GameObject.Find("P2GoalieArm").transform;
		trP2gb = GameObject.Find("P2GoalieBody").transform;
		rbP2ga = trP2ga.GetComponent<Rigidbody2D>();
		rbP2gb = trP2gb.GetComponent<Rigidbody2D>();
		collP2ga = trP2ga.GetComponent<BoxCollider2D>();
		p1Btn = GameObject.Find("P1Btn").transform;
		p2Btn = GameObject.Find("P2Btn").transform;
		menuBtn = GameObject.Find ("MenuBtn").transform;
		adMob = GetComponent<AdMob> ();
	}

	private void Start () {
		// Putting the centre of mass at each body's local origin makes torque and angularVelocity
		// turn the part around its pivot rather than around a computed centre.
		rbP1fa.centerOfMass = Vector2.zero;
		rbP1fb.centerOfMass = Vector2.zero;
		rbP1ga.centerOfMass = Vector2.zero;
		rbP1gb.centerOfMass = Vector2.zero;
		rbP2fa.centerOfMass = Vector2.zero;
		rbP2fb.centerOfMass = Vector2.zero;
		rbP2ga.centerOfMass = Vector2.zero;
		rbP2gb.centerOfMass = Vector2.zero;
		// Forward parts stay kinematic, frozen against physics, until NewGame turns them dynamic.
		rbP1fa.isKinematic = true;
		rbP1fb.isKinematic = true;
		rbP2fa.isKinematic = true;
		rbP2fb.isKinematic = true;
		// All match input is disabled here, so nothing moves until StartGame enables the component
		// for the chosen player count.
		spriteMaster.actionText.enabled = false;
		inputGameMenu.HideMenu ();
		inputGameMenu.HideGameOver ();
		inputGameMenu.enabled = false;
		input0P.enabled = false;
		input1P.enabled = false;
		input2P.enabled = false;

		width = Screen.width;
		height = Screen.height;

		// Spreads the two buttons wider on wider screens; for example 1920x1080 gives 1.78 and
		// places them at x ±5.5, while 1024x768 gives 1.33 and falls to ±4.2.
		if (width / height > 1.7f) {
			p1BtnPos = new Vector3 (5.5f, -2.3f, -2);
			p2BtnPos = new Vector3 (-5.5f, -2.3f, -2);
			p1Btn.position = p1BtnPos;
			p2Btn.position = p2BtnPos;
		} else if (width / height > 1.55f) {
			p1BtnPos = new Vector3 (5.0f, -2.3f, -2);
			p2BtnPos = new Vector3 (-5.0f, -2.3f, -2);
			p1Btn.position = p1BtnPos;
			p2Btn.position = p2BtnPos;
		} else if (width / height > 1.4f) {
			p1BtnPos = new Vector3 (4.6f, -2.3f, -2);
			p2BtnPos = new Vector3 (-4.6f, -2.3f, -2);
			p1Btn.position = p1BtnPos;
			p2Btn.position = p2BtnPos;
		} else {
			p1BtnPos = new Vector3 (4.2f, -2.3f, -2);
			p2BtnPos = new Vector3 (-4.2f, -2.3f, -2);
			p1Btn.position = p1BtnPos;
			p2Btn.position = p2BtnPos;
		}

		soundMaster.PlaySoundEffect (16);

		// Starting adCount at 1 makes the first StartGame request an interstitial, so one is
		// loaded before the first quit can show it.
		if (!paid) {
			adCount = 1;
			spriteMaster.LockFlags ();
		}
	}

	/// <summary>
	/// Places each arm at a fixed offset in its body's local frame, so the arm follows the body's
	/// tilt; P2's sideways offset is negated to mirror P1. An upright P1 forward body at (1.5, 0)
	/// puts its arm at (1.566, 1.366), the same spot ResetPositions uses.
	/// </summary>
	private void Update () {
		trP1fa.position = trP1fb.position + trP1fb.up * 1.366f + trP1fb.right * 0.066f;
		trP1ga.position = trP1gb.position + trP1gb.up * 1.255f + trP1gb.right * 0.066f;
		trP2fa.position = trP2fb.position + trP2fb.up * 1.366f + trP2fb.right * -0.066f;
		trP2ga.position = trP2gb.position + trP2gb.up * 1.255f + trP2gb.right * -0.066f;
	}

	/// <summary>
	/// Each player has a swing-out branch while jumping and a swing-back branch otherwise. Each arm
	/// spins at armRotSpeed until it reaches its target, then stores its angle and is held there by
	/// rewriting its rotation every step.
	/// </summary>
	private void FixedUpdate () {
		if (jumpingP1) {
			// Time.deltaTime inside FixedUpdate is the fixed step, so the 0.5 s timer drains in
			// physics time.
			if (p1BtnTimer > 0)
				p1BtnTimer -= Time.deltaTime;

			if (faRotatingP1) {
				// P1 arms spin clockwise while eulerAngles.z is more than tol away from the
				// target, which here is 250. Starting from 0, z wraps to 359 and falls, and the
				// arm stops once z reaches 270, about a quarter turn.
				if (Mathf.Abs (250 - trP1fa.rotation.eulerAngles.z) > tol) {
					rbP1fa.angularVelocity = -armRotSpeed;
				} else {
					rbP1fa.angularVelocity = 0;
					// rbP1fa.rotation is not wrapped to 0..360 and may read, for example, -90;
					// Quaternion.Euler accepts either form when the hold branch writes it back.
					zRotP1fa = rbP1fa.rotation;
					faRotatingP1 = false;
				}
			} else {
				rbP1fa.angularVelocity = 0;
				rot.z = zRotP1fa;
				trP1fa.rotation = Quaternion.Euler (rot);
			}

			if (gaRotatingP1) {
				if (Mathf.Abs (160 - trP1ga.rotation.eulerAngles.z) > tol) {
					rbP1ga.angularVelocity = -armRotSpeed;
				} else {
					rbP1ga.angularVelocity = 0;
					zRotP1ga = rbP1ga.rotation;
					gaRotatingP1 = false;
				}
			} else {
				rbP1ga.angularVelocity = 0;
				rot.z = zRotP1ga;
				trP1ga.rotation = Quaternion.Euler (rot);
			}
		} else {
			if (p1BtnTimer > 0)
				p1BtnTimer -= Time.deltaTime;

			if (faRotatingP1) {
				// Swing-back spins counterclockwise until z wraps past 360 to a value of 20 or
				// less. Only then is the collider, which ResetJump switched off, turned on again.
				if (trP1fa.rotation.eulerAngles.z > 20) {
					rbP1fa.angularVelocity = armRotSpeed;
				} else {
					rbP1fa.angularVelocity = 0;
					zRotP1fa = rbP1fa.rotation;
					faRotatingP1 = false;
					collP1fa.enabled = true;
				}
			} else {
				rbP1fa.angularVelocity = 0;
				rot.z = zRotP1fa;
				trP1fa.rotation = Quaternion.Euler (rot);
			}

			if (gaRotatingP1) {
				if (trP1ga.rotation.eulerAngles.z > 20) {
					rbP1ga.angularVelocity = armRotSpeed;
				} else {
					rbP1ga.angularVelocity = 0;
					zRotP1ga = rbP1ga.rotation;
					gaRotatingP1 = false;
					collP1ga.enabled = true;
				}
			} else {
				rbP1ga.angularVelocity = 0;
				rot.z = zRotP1ga;
				trP1ga.rotation = Quaternion.Euler (rot);
			}
		}

		if (jumpingP2) {
			if (p2BtnTimer > 0)
				p2BtnTimer -= Time.deltaTime;

			if (faRotatingP2) {
				// P2 mirrors P1 by spinning counterclockwise; from 0 the arm stops when z climbs
				// to 90, which is within tol of 110.
				if (Mathf.Abs (110 - trP2fa.rotation.eulerAngles.z) > tol) {
					rbP2fa.angularVelocity = armRotSpeed;
				} else {
					rbP2fa.angularVelocity = 0;
					zRotP2fa = rbP2fa.rotation;
					faRotatingP2 = false;
				}
			} else {
				rbP2fa.angularVelocity = 0;
				rot.z = zRotP2fa;
				trP2fa.rotation = Quaternion.Euler (rot);
			}

			if (gaRotatingP2) {
				if (Mathf.Abs (200 - trP2ga.rotation.eulerAngles.z) > tol) {
					rbP2ga.angularVelocity = armRotSpeed;
				} else {
					rbP2ga.angularVelocity = 0;
					zRotP2ga = rbP2ga.rotation;
					gaRotatingP2 = false;
				}
			} else {
				rbP2ga.angularVelocity = 0;
				rot.z = zRotP2ga;
				trP2ga.rotation = Quaternion.Euler (rot);
			}
		} else {
			if (p2BtnTimer > 0)
				p2BtnTimer -= Time.deltaTime;

			if (faRotatingP2) {
				// P2 swings back clockwise; the arm stops when z passes 0 and wraps to 340 or
				// higher, or when it lands exactly on 0.
				if ((trP2fa.rotation.eulerAngles.z < 340)
					&& (trP2fa.rotation.eulerAngles.z > 0)) {
					rbP2fa.angularVelocity = -armRotSpeed;
				} else {
					rbP2fa.angularVelocity = 0;
					zRotP2fa = rbP2fa.rotation;
					faRotatingP2 = false;
					collP2fa.enabled = true;
				}
			} else {
				rbP2fa.angularVelocity = 0;
				rot.z = zRotP2fa;
				trP2fa.rotation = Quaternion.Euler (rot);
			}

			if (gaRotatingP2) {
				if ((trP2ga.rotation.eulerAngles.z < 340)
					&& (trP2ga.rotation.eulerAngles.z > 0)) {
					rbP2ga.angularVelocity = -armRotSpeed;
				} else {
					rbP2ga.angularVelocity = 0;
					zRotP2ga = rbP2ga.rotation;
					gaRotatingP2 = false;
					collP2ga.enabled = true;
				}
			} else {
				rbP2ga.angularVelocity = 0;
				rot.z = zRotP2ga;
				trP2ga.rotation = Quaternion.Euler (rot);
			}
		}

		// A puck beyond x ±4.1 ends the play. Below y 3.5 it counts as a goal; at or above that
		// height it is treated as interference and nobody scores.
		if (!faceOff) {
			//reset
			if (puck.position.x > 4.1f || puck.position.x < -4.1f) {
				if (puck.position.y < 3.5f) {
					//goal
					spriteMaster.ActionTextSwitch (1);
					spriteMaster.actionText.enabled = true;

					// Only positions past ±4.1 reach this test, so it just picks the side. A puck
					// at (4.3, 1.0) is past P1's side, where P1's bodies start at positive x, so
					// it scores for P2.
					if (puck.position.x > 4.0f)
						StartCoroutine (FaceOff (2));
					else
						StartCoroutine (FaceOff (1));
				} else {
					//goalie interference
					spriteMaster.ActionTextSwitch (0);
					spriteMaster.actionText.enabled = true;

					StartCoroutine (FaceOff (0));
				}
			}
		}
	}

	/// <summary>
	/// pl 1 drives P1 and any other value drives P2. Both arms start swinging out with their
	/// colliders on, and gravity drops from 3 to 2 until ResetJump.
	/// </summary>
	public void DoubleJump (int pl) {
		if (pl == 1) {
			//jump
			p1BtnTimer = 0.5f;
			spriteMaster.ButtonSwitch (0, 1);
			soundMaster.PlaySoundEffect (0);
			jumpingP1 = true;
			faRotatingP1 = true;
			gaRotatingP1 = true;
			collP1fa.enabled = true;
			collP1ga.enabled = true;
			rbP1fb.gravityScale = 2;
			rbP1gb.gravityScale = 2;

			// jumpRot aims the leap toward the puck. For an upright body (rotation 0) with the
			// puck to its left, jumpRot is 180, giving a sideways push of (-360, 0) and a
			// counterclockwise torque of 1800. With the puck to its right, jumpRot is -180, which
			// reverses both.
			if (puck.position.x < trP1fb.position.x)
				jumpRot = 180 - rbP1fb.rotation;
			else
				jumpRot = -180 + Mathf.Abs (rbP1fb.rotation);

			// The body is only pushed when it is low (y below 0.7). In mid-air the call still
			// swings the arms and changes gravity but adds no force.
			if (trP1fb.position.y < 0.7f) {
				rbP1fb.AddForce (jumpForce);
				rbP1fb.AddForce (-Vector2.right * jumpRot * 2);
				rbP1fb.AddRelativeForce (jumpForce * 2);
				rbP1fb.AddTorque (jumpRot * 10);
			}

			if (puck.position.x < trP1gb.position.x)
				jumpRot = 180 - rbP1gb.rotation;
			else
				jumpRot = -180 + Mathf.Abs (rbP1gb.rotation);

			if (trP1gb.position.y < 0.7f) {
				// The goalie gets 2.5 times the world-space lift (0, 3000) but only a single
				// relative lift, and half the forward body's torque multiplier.
				rbP1gb.AddForce (jumpForce * 2.5f);
				rbP1gb.AddForce (-Vector2.right * jumpRot * 2);
				rbP1gb.AddRelativeForce (jumpForce);
				rbP1gb.AddTorque (jumpRot * 5);
			}
		} else {
			//jump
			p2BtnTimer = 0.5f;
			spriteMaster.ButtonSwitch (1, 3);
			soundMaster.PlaySoundEffect (0);
			jumpingP2 = true;
			faRotatingP2 = true;
			gaRotatingP2 = true;
			collP2fa.enabled = true;
			collP2ga.enabled = true;
			rbP2fb.gravityScale = 2;
			rbP2gb.gravityScale = 2;

			if (puck.position.x < trP2fb.position.x)
				jumpRot = 180 - rbP2fb.rotation;
			else
				jumpRot = -180 + Mathf.Abs (rbP2fb.rotation);

			if (trP2fb.position.y < 0.7f) {
				rbP2fb.AddForce (jumpForce);
				rbP2fb.AddForce (-Vector2.right * jumpRot * 2);
				rbP2fb.AddRelativeForce (jumpForce * 2);
				rbP2fb.AddTorque (jumpRot * 10);
			}

			if (puck.position.x < trP2gb.position.x)
				jumpRot = 180 - rbP2gb.rotation;
			else
				jumpRot = -180 + Mathf.Abs (rbP2gb.rotation);

			if (trP2gb.position.y < 0.7f) {
				rbP2gb.AddForce (jumpForce * 2.5f);
				rbP2gb.AddForce (-Vector2.right * jumpRot * 2);
				rbP2gb.AddRelativeForce (jumpForce);
				rbP2gb.AddTorque (jumpRot * 5);
			}
		}
	}

	/// <summary>
	/// Starts the arms swinging back with their colliders off and restores gravity 3. FixedUpdate
	/// turns the colliders on again when each arm comes back under 20 degrees, or past 340 for P2.
	/// </summary>
	public void ResetJump (int pl) {
		if (pl == 1) {
			//reset
			spriteMaster.ButtonSwitch (0, 0);
			jumpingP1 = false;
			faRotatingP1 = true;
			gaRotatingP1 = true;
			collP1fa.enabled = false;
			collP1ga.enabled = false;
			rbP1fb.gravityScale = 3;
			rbP1gb.gravityScale = 3;
		} else {
			//reset
			spriteMaster.ButtonSwitch (1, 2);
			jumpingP2 = false;
			faRotatingP2 = true;
			gaRotatingP2 = true;
			collP2fa.enabled = false;
			collP2ga.enabled = false;
			rbP2fb.gravityScale = 3;
			rbP2gb.gravityScale = 3;
		}
	}

	public void StartGame (int pCount, int gMode, int team1, int team2) {
		// Runs before StopAllCoroutines, so an interstitial is requested even when a match in
		// progress is being replaced.
		if (!paid && adCount >= 1)
			adMob.RequestInterstitial();

		// Cancels any NewGame or FaceOff still running, so an old face-off cannot release the puck
		// or change scores during the new match.
		StopAllCoroutines();
		p1Score = 0;
		p2Score = 0;
		spriteMaster.ScoreSwitch (0, p1Score);
		spriteMaster.ScoreSwitch (1, p2Score);
		inputMainMenu.enabled = false;
		playerCount = pCount;
		gameMode = gMode;
		p1Team = team1;

		// Any gameMode other than 0 or 1 keeps whatever p2Team was left from an earlier match.
		if (gameMode == 0)
			p2Team = team2;

		if (gameMode == 1) {
			curWCMatch = 0;
			// Random.Range with ints excludes the upper bound, so teams are 0 to teamAmount-1. The
			// redraw loops then make the three opponents distinct from each other and from p1Team,
			// which needs teamAmount of at least four for the loops to end.
			wcOpponents [0] = Random.Range (0, teamAmount);
			wcOpponents [1] = Random.Range (0, teamAmount);
			wcOpponents [2] = Random.Range (0, teamAmount);

			// i'm so sorry if you see these kind of comparisons
			while (wcOpponents[0] == p1Team)
				wcOpponents [0] = Random.Range (0, teamAmount);
			while ((wcOpponents[1] == p1Team)
			       || (wcOpponents[1] == wcOpponents[0]))
				wcOpponents [1] = Random.Range (0, teamAmount);
			while ((wcOpponents[2] == p1Team)
			       || (wcOpponents[2] == wcOpponents[0])
			       || (wcOpponents[2] == wcOpponents[1]))
				wcOpponents [2] = Random.Range (0, teamAmount);

			p2Team = wcOpponents [curWCMatch];
		}
		
		StartCoroutine (NewGame(p1Team, p2Team));
	}

	/// <summary>
	/// Sets up the teams, the input component and the bodies, then runs the intro. faceOff is
	/// raised before ResetPositions so the puck's move to the centre is not read as a goal.
	/// </summary>
	private IEnumerator NewGame (int team1, int team2) {
		spriteMaster.TeamSwitch (0, team1);
		spriteMaster.TeamSwitch (1, team2);
		goTitle.position = Vector2.zero + Vector2.up * 3.5f;

		if (playerCount == 0) {
			input0P.enabled = true;
			input0P.cpuAlive = false;
			ButtonsVisible (0);
		} else if (playerCount == 1) {
			input1P.enabled = true;
			input1P.cpuAlive = false;
			input1P.cpuFacingOff = true;
			ButtonsVisible (1);
		} else if (playerCount == 2) {
			input2P.enabled = true;
			ButtonsVisible (2);
		}

		// Goalie bodies are never made kinematic by Start, so only the forward parts need
		// unfreezing here.
		rbP1fa.isKinematic = false;
		rbP1fb.isKinematic = false;
		rbP2fa.isKinematic = false;
		rbP2fb.isKinematic = false;
		faceOff = true;
		ResetPositions ();
		cam.position = gamePos;

		// Shows a one-second banner whose text and sound depend on the mode; other modes skip
		// straight to the puck blinks.
		if (gameMode == 0) {
			soundMaster.PlaySoundEffect (15);
			spriteMaster.ActionTextSwitch (10);
			spriteMaster.actionText.enabled = true;
			yield return new WaitForSeconds (1.0f);
			spriteMaster.actionText.enabled = false;
		} else if (gameMode == 1) {
			soundMaster.PlaySoundEffect (7);
			spriteMaster.ActionTextSwitch (2);
			spriteMaster.actionText.enabled = true;
			yield return new WaitForSeconds (1.0f);
			spriteMaster.actionText.enabled = false;
		}

		// Blinks the puck twice at 0.2 s, lets the CPU input line up for the face-off, then blinks
		// twice more at 0.1 s. While blinking, the puck hangs kinematic at (0, 3.5), where
		// ResetPositions left it.
		yield return new WaitForSeconds (0.2f);

		puck.gameObject.SetActive (false);

		yield return new WaitForSeconds (0.2f);

		puck.gameObject.SetActive (true);

		yield return new WaitForSeconds (0.2f);

		puck.gameObject.SetActive (false);

		yield return new WaitForSeconds (0.2f);

		puck.gameObject.SetActive (true);

		if (playerCount == 1)
			input1P.FaceOff ();
		else if (playerCount == 0)
			input0P.FaceOff ();

		yield return new WaitForSeconds (0.1f);

		puck.gameObject.SetActive (false);

		yield return new WaitForSeconds (0.1f);

		puck.gameObject.SetActive (true);

		yield return new WaitForSeconds (0.1f);

		puck.gameObject.SetActive (false);

		yield return new WaitForSeconds (0.1f);

		puck.gameObject.SetActive (true);

		// Releasing the puck with a small random upward push of 1 to 20 varies each drop; faceOff
		// is cleared last so goal checks resume only once play is live.
		puck.rigidbody2D.isKinematic = false;
		puck.rigidbody2D.AddForce (Vector2.up * Random.Range (1.0f, 20.0f));
		faceOff = false;
	}

	/// <summary>
	/// scorer 0 is interference, 1 and 2 are points for P1 and P2, and 3 means EndGame has queued
	/// the next series opponent. A fifth point ends the match. For example, P1 on 4 who scores
	/// again reaches 5, blinks the banner and calls EndGame(true, true) in mode 0.
	/// </summary>
	private IEnumerator FaceOff (int scorer) {
		faceOff = true;

		if (scorer == 0) {
			soundMaster.PlaySoundEffect (2);

			// Stopping the CPU and resetting its jumps leaves the computer-driven players idle
			// until their FaceOff call below.
			if (playerCount == 1) {
				input1P.cpuAlive = false;
				ResetJump (2);
			} else if (playerCount == 0) {
				input0P.cpuAlive = false;
				ResetJump (1);
				ResetJump (2);
			}
		} else if (scorer == 1) {
			p1Score++;
			spriteMaster.ScoreSwitch (0, p1Score);

			if (gameMode == 0) {
				if (p1Score >= 5) {
					soundMaster.PlaySoundEffect (5);
					soundMaster.PlaySoundEffect (6);
					spriteMaster.actionText.enabled = true;
					yield return new WaitForSeconds (0.3f);
					spriteMaster.actionText.enabled = false;
					yield return new WaitForSeconds (0.3f);
					spriteMaster.actionText.enabled = true;
					yield return new WaitForSeconds (0.2f);
					spriteMaster.actionText.enabled = false;
					yield return new WaitForSeconds (0.2f);
					spriteMaster.actionText.enabled = true;
					yield return new WaitForSeconds (0.2f);
					spriteMaster.actionText.enabled = false;
					yield return new WaitForSeconds (1.0f);
					// nameSprites is indexed by team number, so the array must hold an entry for
					// every team id in use.
					winnerName.sprite = spriteMaster.nameSprites [p1Team];
					soundMaster.PlaySoundEffect (17);
					EndGame (true, true);
					yield break;
				} else {
					soundMaster.PlaySoundEffect (1);

					if (playerCount == 1) {
						input1P.cpuAlive = false;
						ResetJump (2);
					} else if (playerCount == 0) {
						input0P.cpuAlive = false;
						ResetJump (1);
						ResetJump (2);
					}
				}
			} else if (gameMode == 1) {
				if (p1Score >= 5) {
					soundMaster.PlaySoundEffect (5);
					soundMaster.PlaySoundEffect (6);
					spriteMaster.actionText.enabled = true;
					yield return new WaitForSeconds (0.3f);
					spriteMaster.actionText.enabled = false;
					yield return new WaitForSeconds (0.3f);
					spriteMaster.actionText.enabled = true;
					yield return new WaitForSeconds (0.2f);
					spriteMaster.actionText.enabled = false;
					yield return new WaitForSeconds (0.2f);
					spriteMaster.actionText.enabled = true;
					yield return new WaitForSeconds (0.2f);
					spriteMaster.actionText.enabled = false;
					yield return new WaitForSeconds (1.0f);
					// Only a P1 series win advances curWCMatch; a P2 win calls EndGame(false,
					// false) with the count unchanged, and EndGame reads it to choose the outcome.
					curWCMatch++;
					EndGame (false, true);
					yield break;
				} else
					soundMaster.PlaySoundEffect (1);
			}
		} else if (scorer == 2) {
			p2Score++;
			spriteMaster.ScoreSwitch (1, p2Score);

			if (gameMode == 0) {
				if (p2Score >= 5) {
					soundMaster.PlaySoundEffect (5);
					soundMaster.PlaySoundEffect (6);
					yield return new WaitForSeconds (0.3f);
					spriteMaster.actionText.enabled = false;
					yield return new WaitForSeconds (0.3f);
					spriteMaster.actionText.enabled = true;
					yield return new WaitForSeconds (0.2f);
					spriteMaster.actionText.enabled = false;
					yield return new WaitForSeconds (0.2f);
					spriteMaster.actionText.enabled = true;
					yield return new WaitForSeconds (0.2f);
					spriteMaster.actionText.enabled = false;
					yield return new WaitForSeconds (1.0f);
					winnerName.sprite = spriteMaster.nameSprites [p2Team];
					soundMaster.PlaySoundEffect (17);
					EndGame (true, false);
					yield break;
				} else {
					soundMaster.PlaySoundEffect (1);

					if (playerCount == 1) {
						input1P.cpuAlive = false;
						ResetJump (2);
					} else if (playerCount == 0) {
						input0P.cpuAlive = false;
						ResetJump (1);
						ResetJump (2);
					}
				}
			} else if (gameMode == 1) {
				if (p2Score >= 5) {
					soundMaster.PlaySoundEffect (5);
					soundMaster.PlaySoundEffect (6);
					yield return new WaitForSeconds (0.3f);
					spriteMaster.actionText.enabled = false;
					yield return new WaitForSeconds (0.3f);
					spriteMaster.actionText.enabled = true;
					yield return new WaitForSeconds (0.2f);
					spriteMaster.actionText.enabled = false;
					yield return new WaitForSeconds (0.2f);
					spriteMaster.actionText.enabled = true;
					yield return new WaitForSeconds (0.2f);
					spriteMaster.actionText.enabled = false;
					yield return new WaitForSeconds (1.0f);
					winnerName.sprite = spriteMaster.nameSprites [p2Team];
					EndGame (false, false);
					yield break;
				} else
					soundMaster.PlaySoundEffect (1);
			}
		}

		// Blinks the goal or interference banner that FixedUpdate switched on; the scorer 3 path
		// shows its own banner below instead.
		if (scorer < 3) {
			yield return new WaitForSeconds (0.3f);
			spriteMaster.actionText.enabled = false;
			yield return new WaitForSeconds (0.3f);
			spriteMaster.actionText.enabled = true;
			yield return new WaitForSeconds (0.2f);
			spriteMaster.actionText.enabled = false;
			yield return new WaitForSeconds (0.2f);
			spriteMaster.actionText.enabled = true;
			yield return new WaitForSeconds (0.2f);
			spriteMaster.actionText.enabled = false;
		}

		ResetPositions ();

		// Loads the next opponent at index curWCMatch, clears both scores and shows for one second
		// the banner EndGame chose.
		if (scorer >= 3) {
			p2Team = wcOpponents [curWCMatch];
			spriteMaster.TeamSwitch (1, p2Team);
			p1Score = 0;
			p2Score = 0;
			spriteMaster.ScoreSwitch (0, 0);
			spriteMaster.ScoreSwitch (1, 0);
			spriteMaster.actionText.enabled = true;
			yield return new WaitForSeconds (1.0f);
			spriteMaster.actionText.enabled = false;
		}

		// Repeats a shorter version of NewGame's puck blink and release, with faceOff again
		// cleared last.
		if (playerCount == 1)
			input1P.FaceOff ();
		else if (playerCount == 0)
			input0P.FaceOff ();

		yield return new WaitForSeconds (0.2f);

		puck.gameObject.SetActive (false);

		yield return new WaitForSeconds (0.2f);

		puck.gameObject.SetActive (true);

		yield return new WaitForSeconds (0.1f);

		puck.gameObject.SetActive (false);

		yield return new WaitForSeconds (0.1f);

		puck.gameObject.SetActive (true);

		puck.rigidbody2D.isKinematic = false;
		puck.rigidbody2D.AddForce (Vector2.up * Random.Range (1.0f, 20.0f));

		faceOff = false;
	}

	/// <summary>
	/// finished true closes a single match. Otherwise wonGame and curWCMatch trace the series: a
	/// first win makes curWCMatch 1 and plays opponent 1; a second makes it 2 and sets wcForGold; a
	/// third reaches the wcForGold win branch. A loss in match 1 sets curWCMatch to 2 with
	/// wcForGold false, so the last match leads to the branches without it.
	/// </summary>
	public void EndGame (bool finished, bool wonGame) {
		if (finished) {
			if (playerCount == 0) {
				input0P.ResetStates ();
				input0P.enabled = false;
			} else if (playerCount == 1) {
				input1P.ResetStates ();
				input1P.enabled = false;
			} else if (playerCount == 2) {
				input2P.ResetStates ();
				input2P.enabled = false;
			}

			// Moves the banner off-screen to y -5 so it does not overlap the game-over menu;
			// ResumeGame, Rematch and QuitToMainMenu put it back at 3.5.
			spriteMaster.actionText.transform.position = Vector2.zero + Vector2.up * -5;
			inputGameMenu.enabled = true;
			inputGameMenu.ShowGameOver ();
		} else if (wonGame) {
			if (curWCMatch == 1) {
				soundMaster.PlaySoundEffect (8);
				spriteMaster.ActionTextSwitch (3);
				StartCoroutine (FaceOff (3));
			} else if (curWCMatch == 2) {
				wcForGold = true;
				soundMaster.PlaySoundEffect (9);
				spriteMaster.ActionTextSwitch (4);
				StartCoroutine (FaceOff (3));
			} else if (wcForGold) {
				soundMaster.PlaySoundEffect (12);
				input1P.ResetStates ();
				input1P.enabled = false;
				spriteMaster.ActionTextSwitch(7);
				spriteMaster.actionText.enabled = true;
				goTitle.position = Vector2.zero + Vector2.up * -5;
				inputGameMenu.enabled = true;
				inputGameMenu.ShowGameOver ();
			} else {
				soundMaster.PlaySoundEffect (10);
				input1P.ResetStates ();
				input1P.enabled = false;
				spriteMaster.ActionTextSwitch(5);
				spriteMaster.actionText.enabled = true;
				goTitle.position = Vector2.zero + Vector2.up * -5;
				inputGameMenu.enabled = true;
				inputGameMenu.ShowGameOver ();
			}
		} else {
			if (curWCMatch == 0) {
				soundMaster.PlaySoundEffect (13);
				input1P.ResetStates ();
				input1P.enabled = false;
				spriteMaster.ActionTextSwitch(8);
				spriteMaster.actionText.enabled = true;
				goTitle.position = Vector2.zero + Vector2.up * -5;
				inputGameMenu.enabled = true;
				inputGameMenu.ShowGameOver ();
			} else if (curWCMatch == 1) {
				soundMaster.PlaySoundEffect (14);
				wcForGold = false;
				spriteMaster.ActionTextSwitch (9);
				curWCMatch = 2;
				StartCoroutine (FaceOff (3));
			} else if (wcForGold) {
				soundMaster.PlaySoundEffect (11);
				input1P.ResetStates ();
				input1P.enabled = false;
				spriteMaster.ActionTextSwitch(6);
				spriteMaster.actionText.enabled = true;
				goTitle.position = Vector2.zero + Vector2.up * -5;
				inputGameMenu.enabled = true;
				inputGameMenu.ShowGameOver ();
			} else {
				soundMaster.PlaySoundEffect (13);
				input1P.ResetStates ();
				input1P.enabled = false;
				spriteMaster.ActionTextSwitch(8);
				spriteMaster.actionText.enabled = true;
				goTitle.position = Vector2.zero + Vector2.up * -5;
				inputGameMenu.enabled = true;
				inputGameMenu.ShowGameOver ();
			}
		}
	}

	public void ChangeMenuTeam (int pl, int team) {
		spriteMaster.MenuTeamInfoSwitch (pl, team);
	}

	/// <summary>
	/// timeScale 0 stops physics and also stalls the running coroutines, whose WaitForSeconds uses
	/// scaled time, until ResumeGame sets it back to 1.
	/// </summary>
	public void PauseGame () {
		if (playerCount == 0) {
			input0P.enabled = false;
		} else if (playerCount == 1) {
			input1P.enabled = false;
		} else if (playerCount == 2) {
			input2P.enabled = false;
		}

		inputGameMenu.enabled = true;
		inputGameMenu.ShowMenu ();
		spriteMaster.actionText.transform.position = Vector2.zero + Vector2.up * -5;
		Time.timeScale = 0;
	}

	public void ResumeGame () {
		if (playerCount == 0) {
			input0P.enabled = true;
		} else if (playerCount == 1) {
			input1P.enabled = true;
		} else if (playerCount == 2) {
			input2P.enabled = true;
		}

		inputGameMenu.HideMenu ();
		inputGameMenu.enabled = false;
		spriteMaster.actionText.transform.position = Vector2.zero + Vector2.up * 3.5f;
		Time.timeScale = 1;
	}

	/// <summary>
	/// Hides both menus, cancels pending coroutines and restores timeScale, since a pause may have
	/// left it at 0, then restarts with the same settings. In mode 1, StartGame draws new opponents
	/// rather than reusing p2Team.
	/// </summary>
	public void Rematch () {
		inputGameMenu.HideMenu ();
		inputGameMenu.HideGameOver ();
		inputGameMenu.enabled = false;
		spriteMaster.actionText.transform.position = Vector2.zero + Vector2.up * 3.5f;
		StopAllCoroutines ();
		spriteMaster.actionText.enabled = false;
		Time.timeScale = 1;
		StartGame (playerCount, gameMode, p1Team, p2Team);
	}

	public void QuitToMainMenu () {
		inputGameMenu.HideMenu ();
		inputGameMenu.HideGameOver ();
		inputGameMenu.enabled = false;
		input0P.enabled = false;
		input1P.enabled = false;
		input2P.enabled = false;
		inputMainMenu.enabled = true;
		spriteMaster.actionText.transform.position = Vector2.zero + Vector2.up * 3.5f;
		StopAllCoroutines ();
		spriteMaster.actionText.enabled = false;
		Time.timeScale = 1;
		cam.position = menuPos;
		soundMaster.ChangeMusic (0);

		// With adCount at 1 from Start, the first quit makes it 2 and shows an ad, resetting to 0.
		// After that every second quit shows one, and StartGame requests a new one whenever
		// adCount is at least 1.
		if (!paid) {
			adCount++;

			if (adCount >= 2) {
				adMob.ShowInterstitial();
				adCount = 0;
			}
		}
	}

	/// <summary>
	/// bVis 0 hides both buttons, 1 shows only P1's, and any other value shows both. Buttons are
	/// hidden by moving them to y -10, and their x stays at the aspect-based value set in Start.
	/// </summary>
	public void ButtonsVisible(int bVis) {
		// invisible
		if (bVis == 0) {
			p1BtnPos.y = -10;
			p2BtnPos.y = -10;
		}
		// p1 only
		else if (bVis == 1) {
			p1BtnPos.y = -2.3f;
			p2BtnPos.y = -10;
		}
		// both
		else {
			p1BtnPos.y = -2.3f;
			p2BtnPos.y = -2.3f;
		}

		// Puts both button sprites back in the same states ResetJump uses for each player.
		spriteMaster.ButtonSwitch (0, 0);
		spriteMaster.ButtonSwitch (1, 2);
		p1Btn.position = p1BtnPos;
		p2Btn.position = p2BtnPos;
	}

	/// <summary>
	/// Puts the bodies at x ±1.5 and ±3.5 and their arms at the offsets Update keeps, mirrored
	/// about x 0. It sets rotations to zero on both the transform and the rigidbody, clears
	/// velocities and zeroes the held arm angles. The rotating flags are left as they are.
	/// </summary>
	private void ResetPositions () {
		pos.x = 1.5f;
		pos.y = 0.0f;
		trP1fb.position = pos;
		trP1fb.rotation = Quaternion.identity;
		rbP1fb.rotation = 0.0f;
		rbP1fb.angularVelocity = 0.0f;
		rbP1fb.velocity = Vector2.zero;
		pos.x = 1.566f;
		pos.y = 1.366f;
		trP1fa.position = pos;
		trP1fa.rotation = Quaternion.identity;
		rbP1fa.rotation = 0.0f;
		rbP1fa.angularVelocity = 0.0f;
		rbP1fa.velocity = Vector2.zero;
		zRotP1fa = 0.0f;

		pos.x = 3.5f;
		pos.y = 0.0f;
		trP1gb.position = pos;
		trP1gb.rotation = Quaternion.identity;
		rbP1gb.rotation = 0.0f;
		rbP1gb.angularVelocity = 0.0f;
		rbP1gb.velocity = Vector2.zero;
		pos.x = 3.566f;
		pos.y = 1.255f;
		trP1ga.position = pos;
		trP1ga.rotation = Quaternion.identity;
		rbP1ga.rotation = 0.0f;
		rbP1ga.angularVelocity = 0.0f;
		rbP1ga.velocity = Vector2.zero;
		zRotP1ga = 0.0f;

		pos.x = -1.5f;
		pos.y = 0.0f;
		trP2fb.position = pos;
		trP2fb.rotation = Quaternion.identity;
		rbP2fb.rotation = 0.0f;
		rbP2fb.angularVelocity = 0.0f;
		rbP2fb.velocity = Vector2.zero;
		pos.x = -1.566f;
		pos.y = 1.366f;
		trP2fa.position = pos;
		trP2fa.rotation = Quaternion.identity;
		rbP2fa.rotation = 0.0f;
		rbP2fa.angularVelocity = 0.0f;
		rbP2fa.velocity = Vector2.zero;
		zRotP2fa = 0.0f;

		pos.x = -3.5f;
		pos.y = 0.0f;
		trP2gb.position = pos;
		trP2gb.rotation = Quaternion.identity;
		rbP2gb.rotation = 0.0f;
		rbP2gb.angularVelocity = 0.0f;
		rbP2gb.velocity = Vector2.zero;
		pos.x = -3.566f;
		pos.y = 1.255f;
		trP2ga.position = pos;
		trP2ga.rotation = Quaternion.identity;
		rbP2ga.rotation = 0.0f;
		rbP2ga.angularVelocity = 0.0f;
		rbP2ga.velocity = Vector2.zero;
		zRotP2ga = 0.0f;

		// The puck is parked kinematic at (0, 3.5), so it hangs there until a face-off coroutine
		// turns off isKinematic and pushes it.
		puck.rigidbody2D.velocity = Vector2.zero;
		puck.position = Vector2.zero + Vector2.up * 3.5f;
		puck.rigidbody2D.isKinematic = true;
	}
}
