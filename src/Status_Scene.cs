using UnityEngine;

namespace Assets.All_Scripts
{
    /// <summary>
    /// Flags of the menus and the online duel, kept in one instance for the whole run.
    /// </summary>
    public class Status_Scene
    {
        public static Status_Scene Inst { get; } = new Status_Scene();

        public bool status_order_invitation;
        public bool status_create_inv_native_rezult;

        public bool MainCamera_orientation;

        public int score_left;
        public int score_right;

        public bool stat_exit_mainGame;

        public GameObject new_player_gameObj;
        public GameObject new_enemy_gameObj;

        public bool status_HP_player;
        public bool status_first_shot_after_dead;

        public string what_is_this_scene;

        /// <summary>
        /// True while no matchmaking search is running.
        /// </summary>
        public bool status_MatchMaking = true;
        public bool status_Close_mMatch;

        public bool ADS_first_enter = true;

        public int count_load_level1_scene;
    }
}
