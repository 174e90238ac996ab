using UnityEngine;

/// <summary>
/// This side's archer in the duel: the arm's angle and draw that Game_Controller sends to the
/// opponent.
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
}
