/*
 * Keeps archer-prefab enemies coming: Start sets the spawn bounds and places the first one, and
 * each OnEnemyDead raised while this component is enabled places the next unless the player is
 * dead. Each enemy is created at y -20 and slid up to its spawn height in 0.3 seconds, and only
 * then are its arrow detector's positions set.
 */
using UnityEngine;
using DG.Tweening;

public class EnemySpawner : MonoBehaviour {
	public PlayerHPD player_hp;
	[Header ("Archers")]
	public GameObject archer;
	private void OnEnable() {
		E_dead.OnEnemyDead += SpawnNextEnemy;
	}

	private void OnDisable() {
		E_dead.OnEnemyDead -= SpawnNextEnemy;
	}

	void Awake()
	{
	}
	void Start () {
		SpawnPosition.Init ();
		SpawnFirstEnemy ();
	}
	 void SpawnFirstEnemy () {
		GameObject arc = Instantiate (archer, new Vector2(SpawnPosition.GetSpawnPos(true, false).x, -20), transform.rotation);
		// The target y is read from the same roll as the x above, which is also the recorded
		// previous position.
		arc.transform.DOMoveY (SpawnPosition.spawn_pos.y, 0.3f).SetEase (Ease.Linear).OnComplete (delegate {
			arc.GetComponent<EnemySpearmanAiming>().arrowDetect.SetStartAndEndPos();
		});
	}
	public void SpawnNextEnemy () {
		if (SingleGameController_1.instance.isPlayerDead) {
			CancelInvoke ("SpawnEnemy");
			return;
		}
		if (SingleGameController_1.instance.firs_enemy_was_killed == false) {
			// Runs once per game, on the first kill.
			GlobalVariables.deaths_from_first_enemy_count = 0;
			SingleGameController_1.instance.firs_enemy_was_killed = true;
		}
		SpawnArcher ();
	}
	void SpawnArcher () {
		SpawnPosition.GetSpawnPos(false, false);
		GameObject arc = Instantiate (archer, new Vector2(SpawnPosition.spawn_pos.x, -20), transform.rotation);
		arc.transform.DOMoveY (SpawnPosition.spawn_pos.y, 0.3f).SetEase (Ease.Linear).OnComplete (delegate {
			arc.GetComponent<EnemySpearmanAiming>().arrowDetect.SetStartAndEndPos();
		});
	}
}
