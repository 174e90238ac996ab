using UnityEngine;

/// <summary>
/// The platform under an enemy; it is removed 4 seconds after the enemy dies, as the enemy is.
/// </summary>
public class EnemyPlatform : MonoBehaviour {
	public void DestroyAfterTime () {
		Destroy (gameObject, 4);
	}
}
