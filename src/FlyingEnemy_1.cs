/*
 * Moves a flying enemy in a tween loop and fires fireballs at the player. It first flies to a
 * random x at the top. After that, each finished tween calls NextMove, which on a coin flip either
 * flies to a new random point or shoots. Shoot kills the current tween and starts a short one
 * ending in NextMove, so the loop never breaks. The fireball uses the same arc solution as the
 * mage.
 */
using UnityEngine;
using DG.Tweening;

public class FlyingEnemy_1 : MonoBehaviour {
	public GameObject fireball;
	private float angle;
	private float power;
	public AudioClip[] lunching_fireball_sound;
	public Transform fireball_spawn_point;

	private E_hp hp;
	private Transform target;
	void Start () {
		target = SingleGameController_1.instance.player.transform;
		SpawnFlyingEnemy ();
	}
	// A FlyingEnemy flies at the screen and the shoots the fireball
	void SpawnFlyingEnemy () {
		// The integer overload of Random.Range excludes its maximum, so x is a whole number from 0
		// to 13.
		Vector2 pos = new Vector2 (Random.Range(0, 14), 11);
		transform.DOMove (pos, 0.5f).OnComplete (NextMove);
	}
	void NextMove () {
		if (Random.value > 0.5f) {
			MoveFlyingEnemy ();
		}
		else {
			Shoot ();
		}
	}
	void MoveFlyingEnemy () {
		Vector2 target_pos = GetTargetPos ();
		// Time scales with distance for a constant speed of 8 units per second: a 16-unit trip
		// takes 2 seconds.
		float time = Vector2.Distance (transform.position, target_pos) / 8;
		transform.DOMove (target_pos, time).SetEase (Ease.Linear).OnComplete (NextMove);
	}
	// Find next Position for MoveFlyingEnemy ()
	Vector2 GetTargetPos () {
		return new Vector2 (Random.Range (-3f, 14f), Random.Range(-10f, 10f));
	}
	// FlyingEnemy fires a fireball
	void Shoot () {
		Debug.Log ("Shoot");
		transform.DOKill ();
		Vector2 target_pos = new Vector2 (transform.position.x + 4, transform.position.y);
		transform.DOMove (target_pos, 0.2f).OnComplete (NextMove);
		FindAngleAndPower ();
		LaunchingArrow ();
	}
	void FindAngleAndPower () {
		float trg_x = target.position.x;
		float trg_y = target.position.y;
		float arw_x = transform.position.x;
		float arw_y = transform.position.y;
		Vector2 dir = new Vector2 (arw_x - trg_x, arw_y - trg_y);
		dir.Normalize ();
		float angle_rad = Mathf.Asin (dir.y);
		float angle_deg = angle_rad * Mathf.Rad2Deg;
		// The upper bound sits 10 degrees below the direction to the target, where the mage uses
		// 20.
		angle = Random.Range (-40, angle_deg - 10);
		float distance_x = trg_x - arw_x;
		float time_squared = 2 * (arw_y + distance_x * Mathf.Tan (angle * Mathf.Deg2Rad) - trg_y) / 9.81f;
		float time = Mathf.Sqrt (time_squared);
		power = distance_x / time / Mathf.Cos (angle * Mathf.Deg2Rad);
	}
	void LaunchingArrow () {
		float cos = Mathf.Cos(angle * Mathf.Deg2Rad);
		float sin = Mathf.Sin(angle * Mathf.Deg2Rad);
		GameObject clone_fireball = Instantiate (fireball, fireball_spawn_point.position, fireball_spawn_point.rotation);
		power += GetPowerOffset ();
		Vector2 vector = new Vector2 (cos * 90 * power, sin * 90 * power);
		clone_fireball.GetComponent<Rigidbody2D>().AddForce (vector);
		if (GlobalVariables.sound) {
			AudioSource.PlayClipAtPoint (lunching_fireball_sound[Random.Range(0, lunching_fireball_sound.Length)], Vector3.zero);
		}
	}
	float GetPowerOffset () {
		return Random.Range (-1f, 1f);
	}
}
