using UnityEngine;

/// <summary>
/// The archer enemy. with_apple marks an archer with an apple, which E_dead drops on death.
/// </summary>
public class EnemyAimingD : MonoBehaviour {
	public bool with_apple;

	public void KillEnemy () {
		CancelInvoke ();
		enabled = false;
	}
}
