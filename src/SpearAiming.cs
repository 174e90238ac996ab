/*
 * Turns a mouse or touch drag into the player's aimed throw. A press stores the start point,
 * holding updates the end point and re-aims head and body, and release triggers the throw
 * animation when the drag was long enough; LaunchSimpleSpear then spawns the selected prefab.
 * Dodge plays jump or crouch and blocks aiming until EndAnimationJump restores it. Start registers
 * this object with the game controller, BonusHP and NinjaAnimatorControll.
 */
using UnityEngine;
using DG.Tweening;

public class SpearAiming : MonoBehaviour {

	public Transform r_arm_part;
	public Transform head;
	public Transform body;

	public bool isAiming = false;

	Vector2 pos1,pos2;

	Vector2 directionVector;

	Vector2 fingerVector;
	Vector2 previous_fingerVector;

	Vector2 vDistance;

	Vector2 force;

	float k;

	public GameObject spear;
	public GameObject[] spears;
	GameObject spearInstance;

	public bool is_Dead = false;
	public bool spear_is_active = false;

	float angle, power, distance, offset, D, deg, required_angle;
	public AudioClip[] lunching_arrow_sound;

	public Animator anim;
	public AnimationClip spear_throw_anim;

	private bool can_throw_spear = false;

	/// <summary>
	/// Starting at 1 lets the first Dodge pass its 0.05-second check.
	/// </summary>
	private float timeJump = 1;
	private bool startTimerJump = false;
	private bool activeAim = true;

	void Start(){
		SingleGameController_1.instance.player = this.gameObject;
		can_throw_spear = true;
		// Tweens to a random height between -11 and 4 over half a second.
		transform.DOMoveY (Random.Range (-11.0f, 4.0f), 0.5f);
		BonusHP.Instance.player = this.transform;
		NinjaAnimatorControll.instance.aiming = this;
	}

	void Update () {

		// Paused frames skip everything, including the dodge timer.
		if (PauseGame.instance.isPaused) {
			return;
		}

		if (startTimerJump) {
			timeJump += Time.deltaTime;
		}

		// While a jump or crouch state plays, the dodge timer stays frozen. Throwing comes back
		// with ShowSpear or EndAnimationJump.
		if (anim.GetCurrentAnimatorStateInfo(0).IsName ("jump") || anim.GetCurrentAnimatorStateInfo(0).IsName ("crouch")) {
			return;
		} else {
			startTimerJump = true;
		}
			
		// This flag is false from Dodge until EndAnimationJump, so no aim input is read mid-dodge.
		if (!activeAim) {
			return;
		}

		if (Input.GetMouseButtonDown (0)) {

			//Update Idle

			if (is_Dead) {
				return;
			}

			if (!isAiming) {
				isAiming = true;
			}

			Vector3 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			pos1 = new Vector2 (pos.x, pos.y);

		}

		if (Input.GetMouseButton (0)) {

			//Update aiming

			if (is_Dead) {
				return;
			}

			if (!isAiming)
				return;

			Vector3 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			pos2 = new Vector2 (pos.x, pos.y);

			RotateAimingBlog ();
		}

		if (Input.GetMouseButtonUp (0)) {

			//Update aiming released

			if (is_Dead) {
				return;
			}

			if (!isAiming)
				return;

			isAiming = false;

			LaunchSpear ();
		}
	}
		
	void RotateAimingBlog(){

		if (!can_throw_spear) {
			return;
		}

		// This is start minus current point: dragging down-left aims up-right, like pulling back a
		// sling.
		fingerVector = pos1 - pos2;

		if (previous_fingerVector == fingerVector) {
			return;
		}

		fingerVector.Normalize ();

		vDistance = Vector2.ClampMagnitude (pos1 - pos2, 6f);
		// Drag length, capped at 6 units, times 142 gives power from 0 to 852. Below 71 (a
		// 0.5-unit drag) the pose is not updated and release does not throw; for example, a
		// 0.4-unit drag gives 56.8.
		power = vDistance.magnitude * 142;

		Moving ();

		if (power < 71) {
			return;
		}

		Rotating ();
		previous_fingerVector = fingerVector;
	}

	void Moving(){
		distance = Vector2.Distance (pos1, pos2);
		if(distance > 6)
		{
			distance = 6;
		}
	}

	void Rotating(){

		// Example: dragging from (0,0) to (-3,-3) gives (3,3), which is 45 degrees; the head stops
		// at 25 and the body turns the full 45.
		angle = Mathf.Atan2(fingerVector.y, fingerVector.x)*Mathf.Rad2Deg;

		// Aim is limited to between -60 and 65 degrees.
		if (angle > 65) {
			angle = 65;
		} else if (angle < -60) {
			angle = -60;
		}

		if (angle < 25 && angle > -25) {
			head.rotation = Quaternion.AngleAxis (angle, Vector3.forward);
		} else if (angle > 25) {
			head.rotation = Quaternion.AngleAxis (25, Vector3.forward);
		} else {
			head.rotation = Quaternion.AngleAxis (-25, Vector3.forward);
		}

		if (angle > 45) {
			body.rotation = Quaternion.AngleAxis (45, Vector3.forward);
		} else if (angle < -50) {
			body.rotation = Quaternion.AngleAxis (-50, Vector3.forward);
		} else {
			body.rotation = Quaternion.AngleAxis (angle, Vector3.forward);
		}

		directionVector = new Vector2 ( Mathf.Cos(angle*Mathf.Deg2Rad), Mathf.Sin(angle*Mathf.Deg2Rad) );
	}

	void LaunchSpear(){

		// Release is also refused until ShowSpear or EndAnimationJump re-arms throwing after the
		// previous throw.
		if (power < 71 || !can_throw_spear) {
			return;
		}

		anim.SetTrigger ("throw_spear");
		can_throw_spear = false;
	}

	public void KillPlayer(){

		// Disabling the animator freezes the pose before the spear drops 0.1 to 0.3 seconds later.
		anim.enabled = false;
		is_Dead = true;

		CancelInvoke ("FindAngleAndPower");
		CancelInvoke ("LaunchingArrow");

		ResetBowString ();

		Invoke ("ReleaseSpearAfterDeath", Random.Range (0.1f, 0.3f));
	}

	void ResetBowString(){
	}

	void ReleaseSpearAfterDeath(){
		spear.transform.SetParent (null);
		spear.GetComponent<Rigidbody2D> ().isKinematic = false;
		spear.GetComponent<Rigidbody2D> ().velocity = r_arm_part.GetComponent<Rigidbody2D> ().velocity;
	}

	public void LaunchSimpleSpear(){

		spear.SetActive (false);

		// PlayerInventory.current_bow_id must index into spears.
		spearInstance = Instantiate (spears[PlayerInventory.current_bow_id], spear.transform.position, spear.transform.rotation);
		// Force is always 4800 along the aimed direction; drag power only decides whether a throw
		// happens.
		force = directionVector * 6f * 800;
		spearInstance.GetComponent<Rigidbody2D> ().AddForce(force);
		spearInstance.GetComponent<Rigidbody2D> ().AddTorque (-500);

		if (GlobalVariables.sound) {
			AudioSource.PlayClipAtPoint (lunching_arrow_sound [Random.Range (0, lunching_arrow_sound.Length)], Vector3.zero);
		}

		Player_statistics.arrows_count += 1;

		// The held spear and throwing return 0.1 seconds before the throw clip ends.
		Invoke ("ShowSpear", spear_throw_anim.length-0.1f);
	}

	void ShowSpear(){
		spear.SetActive (true);
		can_throw_spear = true;
	}

	//---------------------------EVADING------------------------------

	public void Dodge(string act){

		if (is_Dead) {
			return;
		}

		// This is a 0.05-second cooldown, counted only while no jump or crouch plays.
		if (timeJump >= 0.05f) {
			if (act == "jump") {
				anim.SetTrigger ("jump");
			} else if (act == "crouch") {
				anim.SetTrigger ("crouch");
			}
				
			body.DORotate (Vector3.zero, 0.01f);
			head.DORotate (Vector3.zero, 0.01f);

			startTimerJump = false;
			timeJump = 0f;

			activeAim = false;

			DisableCollider ();
		}
	}

	public void DisableCollider(){
	}

	public void EnableCollider(){
	}

	public void EndAnimationJump(){

		startTimerJump = true;
		activeAim = true;
		// Restores throwing even if a throw was interrupted before ShowSpear ran.
		can_throw_spear = true;

		body.DORotate (Vector3.zero, 0.01f);
		head.DORotate (Vector3.zero, 0.01f);

		StopCoroutine ("Rotate");

		CancelInvoke ("FindAngleAndPower");
		CancelInvoke ("LaunchingArrow");

		Invoke ("FindAngleAndPower", Random.Range(1.0f, 2f));
	}
}
