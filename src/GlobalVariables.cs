/// <summary>
/// Settings and state shared by every scene. Sound, music, invitations and the player standing on
/// the left start on.
/// </summary>
public class GlobalVariables
{
    public static bool sound = true;
    public static bool music = true;
    public static bool is_music_paused;

    public static int background_id;

    public static bool tutorial_is_completed;

    public static int deaths_from_first_enemy_count;

    public static bool invitation = true;

    public static bool is_exit_or_reload;

    /// <summary>
    /// True: the player stands on the left.
    /// </summary>
    public static bool player_potision = true;
}
