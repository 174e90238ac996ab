/*
 * Drives an enemy that throws at the player on a timer. StartShooting waits 1 to 2 seconds, then
 * FindAngleAndPower picks an angle and solves the launch speed that reaches the player's position
 * under gravity. The Rotate coroutine turns head and body to that angle over 0.3 seconds, and
 * LaunchSpear triggers the throw animation. LaunchSimpleSpear spawns the projectile and calls
 * StartShooting again, closing the loop; Dodge and EndAnimationJump interrupt and restart the aim.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EnemySpearmanAiming : MonoBehaviour {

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

	public GameObject spear;
	public GameObject bullet;
	GameObject spearInstance;

	public bool is_Dead = false;
	public bool spear_is_active = false;

	float angle, power, distance, offset, D, deg, required_angle;
	public AudioClip[] lunching_arrow_sound;

	public Animator anim;
	public AnimationClip spear_throw_anim;

	Transform target;

	private bool can_throw_spear = false;
	/// <summary>
	/// Starting at 5 lets the first Dodge pass its 0.5-second check at once.
	/// </summary>
	private float timeJump = 5;
	private bool startTimerJump = false;
	private bool activeAim = false;

	void Start(){
		target = SingleGameController_1.instance.player.transform;

		angle = 0;

		can_throw_spear = true;
		StartShooting ();

		BonusHP.Instance.enemy = this.transform;

		// Shows the bonus heart about 60% of the time, and only when the player is below full
		// health.
		if (target.GetComponent<PlayerHPD>().hp < target.GetComponent<PlayerHPD>().max_hp && Random.value > 0.4f) {
			BonusHP.Instance.VisibleHeart();
		}
	}

	void Update(){
		if (startTimerJump) {
			timeJump += Time.deltaTime;
		}

		// During a jump or crouch state the dodge timer stays stopped; once the state ends,
		// counting resumes.
		if (anim.GetCurrentAnimatorStateInfo(0).IsName ("jump") || anim.GetCurrentAnimatorStateInfo(0).IsName ("crouch")) {
			return;
		} else {
			startTimerJump = true;
			can_throw_spear = true;
		}
	}

	float time_between_shots;
	public float minShotDelay;
	public float maxShotDelay;

	float startTime;
	float previousAngle;

	void StartShooting(){
		if (SingleGameController_1.instance.isPlayerDead || is_Dead) {
			return;
		}
		// This value does not time the next throw; it only sets the aim spread chosen in
		// GetPowerOffset.
		time_between_shots = Random.Range (minShotDelay, maxShotDelay);
		Invoke("FindAngleAndPower",Random.Range(1f, 2f));
	}

	void FindAngleAndPower(){
		if (is_Dead) {
			return;
		}
		spear.SetActive (true);
		previousAngle = angle;

		float target_x, target_y, enemy_x, enemy_y, distX, distY;

		target_x = target.position.x;
		target_y = target.position.y;

		enemy_x = transform.position.x;
		enemy_y = transform.position.y;

		Vector2 fireDirection = new Vector2(enemy_x - target_x, enemy_y - target_y);
		fireDirection.Normalize();

		// This is the angle of the line from player to enemy; the throw angle is drawn between -60
		// and 5 degrees below it.
		float max_angle = Mathf.Asin(fireDirection.y)* Mathf.Rad2Deg;

		if (GlobalVariables.deaths_from_first_enemy_count >= 2) {
			angle = Random.Range (-60, max_angle - 5);
		} else {
			angle = Random.Range (-60, max_angle - 5);
		}

		distX = target_x - enemy_x;

		// The projectile reaches the player's x when g*t^2/2 = enemy_y + dx*tan(angle) - target_y,
		// and power = dx/(t*cos(angle)) is then the launch speed.
		var time_squared = 2*(enemy_y + (target_x - enemy_x)*Mathf.Tan(angle*Mathf.Deg2Rad) - target_y)/9.81f;
		var timeX = Mathf.Sqrt(time_squared);
		// Example: enemy at (10,0), player at (0,0), angle -45: dx = -10, t^2 = 20/9.81 = 2.04, t
		// = 1.43, power = -10/1.43/0.707 = -9.9. The negative power flips the direction in
		// LaunchSimpleSpear, so the throw goes up and to the left.
		power = distX / timeX / Mathf.Cos(angle*Mathf.Deg2Rad);

		distance = power / 6;
		if(distance > 6)
		{
			distance = 6;
		}

		startTime = Time.time;

		StartCoroutine ("Rotate");
	}

	IEnumerator Rotate(){

		if (is_Dead) {
			StopCoroutine ("Rotate");
			yield return null;
		}

		float current_angle = -500;
		float t = 0;

		while (t <= 1.0f) {
			// t reaches 1 after 0.3 seconds; Lerp clamps t, so the last pass sets exactly the
			// chosen angle.
			t = (Time.time - startTime) / 0.3f;

			current_angle = Mathf.Lerp (previousAngle, angle, t);
			RotateHandsAndBow (current_angle);

			yield return null;
		}

		Invoke ("LaunchSpear", 0.3f);
	}

	void RotateHandsAndBow(float a){

		if (is_Dead) {
			return;
		}

		if (a < 25 && a > -25) {
			head.rotation = Quaternion.AngleAxis (a, Vector3.forward);
		} else if (a > 25) {
			head.rotation = Quaternion.AngleAxis (25, Vector3.forward);
		} else {
			head.rotation = Quaternion.AngleAxis (-25, Vector3.forward);
		}

		if (a > 45) {
			body.rotation = Quaternion.AngleAxis (45, Vector3.forward);
		} else if (a < -50) {
			body.rotation = Quaternion.AngleAxis (-50, Vector3.forward);
		} else {
			body.rotation = Quaternion.AngleAxis (a, Vector3.forward);
		}

		directionVector = new Vector2 ( Mathf.Cos(a*Mathf.Deg2Rad), Mathf.Sin(a*Mathf.Deg2Rad) );
	}

	void LaunchSpear(){

		if (is_Dead) {
			return;
		}

		anim.SetTrigger ("throw_spear");
		can_throw_spear = false;
	}

	public void KillEnemy(){

		is_Dead = true;

		CancelInvoke ("FindAngleAndPower");
		CancelInvoke ("LaunchingArrow");

		Invoke ("ReleaseSpearAfterDeath", Random.Range (0.1f, 0.3f));
	}

	void ReleaseSpearAfterDeath(){
		spear.transform.SetParent (null);
		// Once dynamic, the spear falls free, starting with the arm's current velocity.
		spear.GetComponent<Rigidbody2D> ().isKinematic = false;
		spear.GetComponent<Rigidbody2D> ().velocity = r_arm_part.GetComponent<Rigidbody2D> ().velocity;
	}

	void LaunchSimpleSpear(){

		if (is_Dead) {
			return;
		}

		spear.SetActive (false);

		float dirX, dirY;

		dirX = Mathf.Cos(angle*Mathf.Deg2Rad);
		dirY = Mathf.Sin(angle*Mathf.Deg2Rad);

		spearInstance = Instantiate (bullet, spear.transform.position, spear.transform.rotation);

		// This random offset's width depends on time_between_shots; FindAngleAndPower recomputes
		// power before the next throw, so offsets do not build up.
		power += GetPowerOffset ();

		Vector2 force = new Vector2 (dirX * 195 * power, dirY * 195 * power);
		spearInstance.GetComponent<Rigidbody2D> ().AddForce (force);
		spearInstance.GetComponent<Rigidbody2D> ().AddTorque (500);

		if (GlobalVariables.sound) {
			AudioSource.PlayClipAtPoint (lunching_arrow_sound [Random.Range (0, lunching_arrow_sound.Length)], Vector3.zero);
		}

		StartShooting ();

		// The held spear reappears 0.8 seconds before the throw clip would end.
		Invoke ("ShowSpear", spear_throw_anim.length-0.8f);
	}

	void ShowSpear(){
		spear.SetActive (true);
		can_throw_spear = true;
	}

	float GetPowerOffset(){

		float p = 0f;

		// Spread by delay: up to 1.5 s gives ±4, up to 2 s gives ±3.5, up to 3 s gives ±2.5, and
		// longer delays give ±4 again.
		if (time_between_shots <= 1.5f) {
			p = Random.Range (-4f, 4f);
		} else if (time_between_shots > 1.5f && time_between_shots <= 2.0f) {
			p = Random.Range (-3.5f, 3.5f);
		} else if (time_between_shots > 2.0f && time_between_shots <= 3.0f) {
			p = Random.Range (-2.5f, 2.5f);
		} else {
			p = Random.Range (-4f, 4f);
		}

		return p;
	}
		
	//---------------------------EVADING------------------------------

	public void Dodge(string act){

		if (is_Dead) {
			return;
		}

		// Needs 0.5 seconds on the timer; an unrecognised act still resets the pose and the timer.
		if (timeJump >= 0.5f) {
			
			if (act == "jump") {
				anim.SetTrigger("jump");
			} else if (act == "crouch") {
				anim.SetTrigger("crouch");
			}

			body.DORotate (Vector3.zero, 0.01f);
			head.DORotate (Vector3.zero, 0.01f);

			startTimerJump = false;
			timeJump = 0f;

			activeAim = false;
		}
	}

	public Collider2D[] colliderEnemy;

	public void DisableCollider(){
		foreach (Collider2D c in colliderEnemy) {
			c.enabled = false;
		}
	}

	public void EnableCollider(){
		foreach (Collider2D c in colliderEnemy) {
			c.enabled = true;
		}
	}

	public void EndAnimationJump(){

		startTimerJump = true;
		activeAim = true;

		body.DORotate (Vector3.zero, 0.01f);
		head.DORotate (Vector3.zero, 0.01f);

		// This works because Rotate was started by name; stopping and cancelling first leaves
		// exactly one aim cycle pending.
		StopCoroutine ("Rotate");

		CancelInvoke ("FindAngleAndPower");
		CancelInvoke ("LaunchSpear");

		Invoke ("FindAngleAndPower", Random.Range(0.05f, 0.5f));
	}

	public E_ArrowDetector arrowDetect;
}
