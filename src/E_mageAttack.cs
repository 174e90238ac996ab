/*
 * Runs a mage enemy's repeating attack, fireball launch along a computed arc, energy shield and
 * teleport, each with its own cooldown. Start configures the arrow detector and shield, then
 * StartAttack schedules PlayAttackAnim after a random delay, and PlayAttackAnim reschedules itself
 * through StartAttack. Attack aims and launches but is not called from this class. For one second
 * after each attack trigger, is_attacking blocks the shield and the teleport. Both of those drop
 * the pending attack, and KillEnemy stops the chain and drops the staff.
 */
using UnityEngine;
using System.Collections;

public class E_mageAttack : MonoBehaviour {
	private Transform target;
	public Transform fireball_spawn_point;
	public GameObject fireball;
	private float angle;
	private float power;
	private float offset;
	private float distance;
	private float time_between_shots;

	[Header ("Attack")]
	public float minShotDelay;
	public float maxShotDelay;
	public bool make_two_shots;
	private bool is_attacking;


	[Header ("Arrow_detector")]
	public E_ArrowDetector arrow_detector;

	[Header ("Energy_Shield")]
	public bool use_shield;
	public E_EnergyShield e_energy_shield;
	public float shield_life_time;
	public float shield_reload_time;
	private bool shield_is_reload;
	public bool shield_is_reflects_arrows;

	[Header ("Teleport")]
	public bool use_teleport;
	public float teleport_reload_time;
	private bool teleport_is_reload;
	public bool use_continuous_teleport;
	public float continuous_teleport_reload_time;
	public float continuous_teleport_duraction;
	private float continuous_teleport_time;
	public GameObject teleport_start_particles;

	[Header ("HP")]
	private E_hp hp;
	[Header ("Staff")]
	public Rigidbody2D staff_rgb;
	public Rigidbody2D L_arm_part_rgb;

	private bool is_mage_make_first_attack;
	void Start () {
		target = SingleGameController_1.instance.player.transform;
		hp = transform.GetComponent<E_hp> ();
		arrow_detector.SetProtectValues (use_shield, use_teleport);
		e_energy_shield.SetLifeTime (shield_life_time);
		if (shield_is_reflects_arrows) {
			e_energy_shield.MakeReflecting ();
		}
		ReloadShield ();
		teleport_is_reload = true;
		continuous_teleport_time = continuous_teleport_duraction;
		StartAttack ();
		// Added after setup so the reload delay counts from activation and covers the shield's
		// lifetime: with a life of 3 and a reload of 5, the shield is ready again 8 seconds after
		// UseShield.
		shield_reload_time += shield_life_time;
	}
	public void StartAttack () {
		if (SingleGameController_1.instance.isPlayerDead) {
			return;
		}
		// Each attack animation calls this again, so attacks repeat at random delays until the
		// player dies. A pending attack is replaced, so only one chain runs.
		CancelInvoke ("PlayAttackAnim");
		Invoke ("PlayAttackAnim", Random.Range(minShotDelay, maxShotDelay));
	}
	void PlayAttackAnim () {
		if (SingleGameController_1.instance.isPlayerDead) {
			return;
		}
		SoundEffects.instance.PlayFireballSound ();
		hp.anim.SetTrigger ("attack");
		StartAttack ();
		is_attacking = true;
		Invoke ("IsAttackingSetFalse", 1);
	}
	void IsAttackingSetFalse () {
		is_attacking = false;
	}
	public void Attack () {
		if (SingleGameController_1.instance.isPlayerDead) {
			return;
		}
		FindAngleAndPower ();
		LaunchingArrow ();
	}
	void FindAngleAndPower () {
		float trg_x = target.position.x;
		float trg_y = target.position.y;
		float arw_x = transform.position.x;
		float arw_y = transform.position.y;
		// The direction runs from the target to the mage, so after normalizing its y is the sine
		// of the mage's elevation above the target; a mage level with the target gives 0 degrees
		// and a launch angle drawn from -40 to -20.
		Vector2 dir = new Vector2 (arw_x - trg_x, arw_y - trg_y);
		dir.Normalize ();
		float angle_rad = Mathf.Asin (dir.y);
		float angle_deg = angle_rad * Mathf.Rad2Deg;
		angle = Random.Range (-40, angle_deg - 20);
		float distance_x = trg_x - arw_x;
		// Launching at angle a with speed v, x reaches the target at t = dx / (v cos a), and
		// setting y(t) to the target's y gives this t squared. For a mage at (10, 0), a target at
		// (0, 0) and a = -30, t squared is 2 * 5.77 / 9.81 = 1.18, t is 1.09 and power is -10 /
		// 1.09 / 0.866 = -10.6.
		float time_squared = 2 * (arw_y + distance_x * Mathf.Tan (angle * Mathf.Deg2Rad) - trg_y) / 9.81f;
		float time = Mathf.Sqrt (time_squared);
		power = distance_x / time / Mathf.Cos (angle * Mathf.Deg2Rad);
	}
	void LaunchingArrow () {
		if (hp.isDead) {
			return;
		}
		float cos = Mathf.Cos(angle * Mathf.Deg2Rad);
		float sin = Mathf.Sin(angle * Mathf.Deg2Rad);
		GameObject clone_fireball = Instantiate (fireball, fireball_spawn_point.position, fireball_spawn_point.rotation);
		power += GetPowerOffset ();
		// A negative power and a negative angle give a force up and to the left; the example
		// above, without the offset, gives about (-826, 477).
		Vector2 vector = new Vector2 (cos * 90 * power, sin * 90 * power);
		clone_fireball.GetComponent<Rigidbody2D>().AddForce (vector);
		if (make_two_shots) {
			GameObject clone_fireball_2 = Instantiate (fireball, fireball_spawn_point.position, fireball_spawn_point.rotation);
			// The second fireball has the same horizontal force and 400 more upward, so it flies a
			// higher arc.
			clone_fireball_2.GetComponent<Rigidbody2D>().AddForce(new Vector2(vector.x, vector.y + 400));
		}
	}
	float GetPowerOffset () {
		float power_offset = 0;
		if (make_two_shots) {
			power_offset = Random.Range (-2f, 2f);
		}
		else {
			power_offset = Random.Range (-1f, 1f);
		}
		return power_offset;
	}
	public void UseShield () {
		if (e_energy_shield.is_active || hp.isDead || is_attacking || !shield_is_reload) {
			return;
		}
		e_energy_shield.Activate ();
		shield_is_reload = false;
		// The pending attack is dropped and the chain restarted, so the next fireball comes a
		// fresh random delay after the shield animation.
		CancelInvoke ("PlayAttackAnim");
		hp.anim.SetTrigger ("activate_shield");
		StartAttack ();
		Invoke ("ReloadShield", shield_reload_time);
	}
	void ReloadShield () {
		shield_is_reload = true;
	}
	public void UseTeleport () {
		if (e_energy_shield.is_active || hp.isDead || is_attacking || !teleport_is_reload) {
			return;
		}
		CancelInvoke ("PlayAttackAnim");
		hp.anim.SetTrigger ("activate_teleport");
		Instantiate (teleport_start_particles, new Vector2 (transform.position.x + 0.5f, transform.position.y + 2), transform.rotation);
		// The 0.12-second delay lets the teleport animation and particles play first. Teleport
		// checks again, since the mage may die or start attacking in the meantime. A second call
		// in that time replaces the pending teleport.
		CancelInvoke ("Teleport");
		Invoke ("Teleport", 0.12f);
	}
	public void Teleport () {
		if (hp.isDead || is_attacking) {
			return;
		}
		// Only the height changes, and the arrow detector's positions are refreshed for the new
		// spot.
		Vector2 target_pos = SpawnPosition.GetTeleportPosForMage (transform.position);
		transform.position = target_pos;
		SoundEffects.instance.PlayTeleportSound ();
		arrow_detector.SetStartAndEndPos ();
		StartAttack ();
		StartReloadTeleport ();
	}
	void StartReloadTeleport () {
		if (use_continuous_teleport) {
			// The countdown starts only when it is full, meaning none is running, and while it
			// runs teleport_is_reload stays true. With a duration of 2 and a reload of 5,
			// teleports are open for 2 seconds after the first one, then closed for 5.
			if (continuous_teleport_time == continuous_teleport_duraction) {
				StartCoroutine(ReloadContinuousTeleportCoroutine ());
			}
		}
		else {
			teleport_is_reload = false;
			Invoke ("ReloadTeleport", teleport_reload_time);
		}
	}
	IEnumerator ReloadContinuousTeleportCoroutine () {
		while (continuous_teleport_time > 0) {
			continuous_teleport_time -= Time.deltaTime;
			yield return null;
		}
		teleport_is_reload = false;
		continuous_teleport_time = continuous_teleport_duraction;
		Invoke ("ReloadContinuousTeleport", continuous_teleport_reload_time);
	}
	void ReloadContinuousTeleport () {
		teleport_is_reload = true;
	}
	void ReloadTeleport () {
		teleport_is_reload = true;
	}
	public void KillEnemy () {
		CancelInvoke ("PlayAttackAnim");
		if (use_shield && e_energy_shield.is_active) {
			e_energy_shield.Deactivate ();
		}
		Invoke ("ReleaseStaff", Random.Range(0.1f, 0.2f));
	}
	void ReleaseStaff () {
		if (staff_rgb == null) {
			return;
		}
		staff_rgb.transform.SetParent (null);
		staff_rgb.isKinematic = false;
		// The staff takes the left arm part's velocity so it keeps moving with the falling arm.
		staff_rgb.velocity = L_arm_part_rgb.velocity;
	}
}
