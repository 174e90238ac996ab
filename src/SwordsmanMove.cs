using UnityEngine;
using DG.Tweening;

/// <summary>
/// The swordsman's movement; KillEnemy stops it where it is.
/// </summary>
public class SwordsmanMove : MonoBehaviour {
	public void KillEnemy () {
		transform.DOKill ();
		CancelInvoke ();
		enabled = false;
	}
}
