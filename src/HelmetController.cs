/*
 * Tracks a helmet's hits and knocks it off when they run out or its wearer dies. TakeHit lowers
 * the count and plays a sound, and at zero frees the helmet to physics with a push. After
 * ReleseHelmet, hits only play an impact sound.
 */
using UnityEngine;

public class HelmetController : MonoBehaviour {
	public delegate void HealAction ();
	public static event HealAction OnHit;
	public AudioClip[] impact_sounds;
	public AudioClip knock_down_sound;
	public int helmet_hp;
	private bool isDead;
	public bool is_on_player;
	public int helmet_type;

	public void TakeHit () {
		if (isDead) {
			if (GlobalVariables.sound) {
				AudioSource.PlayClipAtPoint(impact_sounds[Random.Range(0, impact_sounds.Length)], Vector3.zero);
			}
			return;
		}
		helmet_hp--;
		if (helmet_hp <= 0) {
			if (GlobalVariables.sound) {
				AudioSource.PlayClipAtPoint(impact_sounds[Random.Range(0, impact_sounds.Length)], Vector3.zero);
			}
			transform.SetParent (null);
			GetComponent<Rigidbody2D>().isKinematic = false;
			// The integer Random.Range returns -1 or 0, so the push lands at the centre or 1 unit
			// right of it.
			Vector2 pos = new Vector2 (transform.position.x - Random.Range (-1, 1), transform.position.y);
			if (is_on_player) {
				gameObject.GetComponent<Rigidbody2D>().AddForceAtPosition (new Vector2(-400, 400), pos);
			}
			else {
				gameObject.GetComponent<Rigidbody2D>().AddForceAtPosition (new Vector2(400, 400), pos);
			}
			if (is_on_player) {
				Destroy (gameObject, 5);
			}
		}
		else {
			if (GlobalVariables.sound) {
				AudioSource.PlayClipAtPoint (knock_down_sound, Vector3.zero);
			}
		}
		// Type 1 raises OnHit on every hit that reaches here, the final one included.
		if (helmet_type == 1 && OnHit != null) {
			OnHit.Invoke ();
		}
	}
	public void ReleseHelmet () {
		isDead = true;
		transform.SetParent (null);
		GetComponent<Rigidbody2D>().isKinematic = false;
		if (is_on_player) {
			Destroy (gameObject, 6);
		}
	}
}
