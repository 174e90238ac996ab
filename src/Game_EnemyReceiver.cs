using UnityEngine;

/// <summary>
/// The opponent's archer in the duel; KillEnemy stops it when it dies.
/// </summary>
public class Game_EnemyReceiver : MonoBehaviour
{
    public void KillEnemy()
    {
        CancelInvoke();
        enabled = false;
    }
}
