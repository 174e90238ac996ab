/*
 * Update steps through press, hold and release each frame: the press sets the anchor pos1, each
 * held frame sets pos2 and re-aims through RotateAimingBlog, and release calls LaunchSpear to
 * start the throw animation. LaunchSimpleSpear spawns the projectile from the stored direction and
 * removes it after five seconds, and ShowSpear re-arms throwing.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Drag-to-aim thrower without pause, dodge or registration handling. Aiming works the same way.
/// </summary>
public class SpearAiming_0 : MonoBehaviour {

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

	void Start(){
		// Throwing starts armed; LaunchSpear disarms it and ShowSpear re-arms it.
		can_throw_spear = true;
	}

	void Update () {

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

	/// <summary>
	/// There is no can_throw_spear check here, so dragging during a throw still turns head and body
	/// and changes directionVector, which LaunchSimpleSpear reads when it runs.
	/// </summary>
	void RotateAimingBlog(){

		fingerVector = pos1 - pos2;

		if (previous_fingerVector == fingerVector) {
			return;
		}

		fingerVector.Normalize ();

		vDistance = Vector2.ClampMagnitude (pos1 - pos2, 6f);
		// Example: a 3-unit drag gives 426; a 9-unit drag is capped at 6 and gives 852.
		power = vDistance.magnitude * 142;

		Moving ();

		// Below 71, the last pose and direction stay as they were.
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

		// This is the angle of the start-minus-current vector, so dragging left aims right; it is
		// then clamped to between -60 and 65 degrees.
		angle = Mathf.Atan2(fingerVector.y, fingerVector.x)*Mathf.Rad2Deg;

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

		// A short drag or a throw already in progress makes release do nothing; isAiming has
		// already been cleared.
		if (power < 71 || !can_throw_spear) {
			return;
		}

		anim.SetTrigger ("throw_spear");
		can_throw_spear = false;
	}

	public void KillPlayer(){

		// Death freezes the animator, and the held spear drops 0.1 to 0.3 seconds later with the
		// arm's velocity.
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

		spearInstance = Instantiate (spears[PlayerInventory.current_bow_id], spear.transform.position, spear.transform.rotation);
		// Magnitude is always 4800, independent of drag power.
		force = directionVector * 6f * 800;
		spearInstance.GetComponent<Rigidbody2D> ().AddForce(force);
		spearInstance.GetComponent<Rigidbody2D> ().AddTorque (-500);
		// Each thrown instance is removed after five seconds.
		Destroy (spearInstance, 5f);

		if (GlobalVariables.sound) {
			AudioSource.PlayClipAtPoint (lunching_arrow_sound [Random.Range (0, lunching_arrow_sound.Length)], Vector3.zero);
		}

		Player_statistics.arrows_count += 1;

		// Throwing returns 0.08 seconds before the throw clip ends.
		Invoke ("ShowSpear", spear_throw_anim.length-0.08f);
	}

	void ShowSpear(){
		spear.SetActive (true);
		can_throw_spear = true;
	}
}
