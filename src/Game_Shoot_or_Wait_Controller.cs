using UnityEngine;

/// <summary>
/// Starts each turn of the duel: a new turn-timer object (Game_Sh_Wa_Obj) shows "Fire" or "Wait"
/// and removes itself when it runs out.
/// </summary>
public class Game_Shoot_or_Wait_Controller : MonoBehaviour
{
    public static Game_Shoot_or_Wait_Controller Instance { get; private set; }

    /// <summary>
    /// Prefab of the turn timer; it is created under this object.
    /// </summary>
    public GameObject shoot_or_wait_prefab;

    /// <summary>
    /// Set by Game_Sh_Wa_Obj when a shooting turn starts: this side may shoot once. Every new turn
    /// clears it first, and a shot uses it up (Game_PlayerSender.Fire).
    /// </summary>
    public bool A_version_waiting_obj;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// true starts this side's shooting turn, false its waiting turn.
    /// </summary>
    public void Set_Task_Wait(bool ver)
    {
        A_version_waiting_obj = false;
        GameObject obj = Instantiate(shoot_or_wait_prefab, transform.position, transform.rotation, transform);
        obj.GetComponent<Game_Sh_Wa_Obj>().Start_Status(ver);
    }

    /// <summary>
    /// The shooter's time ran out: this side waits. MultiplayerController has no message for a
    /// passed turn, so the opponent is not told.
    /// </summary>
    public void Send_Massage_Over_Wait()
    {
        Set_Task_Wait(false);
    }
}
