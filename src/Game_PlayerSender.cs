using UnityEngine;

/// <summary>
/// This side's archer in the duel: the arm's angle and draw that Game_Controller sends to the
/// opponent. The PlayerBowShooting_0 on the same archer aims and shoots and hands both on here.
/// </summary>
public class Game_PlayerSender : MonoBehaviour
{
    public static Game_PlayerSender Instance { get; private set; }

    public float angle_default;
    public float distance_defoult;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Sends the bow's shot with its aim; it uses up this Fire turn.
    /// </summary>
    public void Fire(Vector2 force)
    {
        Game_Shoot_or_Wait_Controller.Instance.A_version_waiting_obj = false;
        Game_Controller.Instance.Fire_strela(angle_default, distance_defoult, force.x, force.y);
    }
}
