using System;

/// <summary>
/// Announces a new round of the duel: arrows are cleared and hp restored by the subscribers.
/// </summary>
public class Game_Send_Massage_Controller
{
    public static event Action Kill_all_arrow;

    public static void Send_Kill_all_arrow()
    {
        if (Kill_all_arrow != null)
        {
            Kill_all_arrow();
        }
    }
}
