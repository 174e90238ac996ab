using UnityEngine;

/// <summary>
/// An enemy's shield. Each arrow lowers hp by 1; at 0 the shield drops from the enemy and is
/// removed 4 seconds later; it needs a kinematic Rigidbody2D to fall. A shield tagged
/// shield_indestructible never breaks.
/// </summary>
public class Shield : MonoBehaviour {
	public int hp;

	public void TakeHit (int damage_type) {
		if (tag == "shield_indestructible") {
			return;
		}
		hp--;
		if (hp <= 0) {
			transform.SetParent (null);
			GetComponent<Rigidbody2D> ().isKinematic = false;
			Destroy (gameObject, 4);
		}
	}
}
