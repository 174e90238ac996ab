using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Duel screen: the opponent's health bar, the score, the nicknames and the message panel.
/// </summary>
public class Game_UI_Button_Controller : MonoBehaviour
{
    public static Game_UI_Button_Controller Instance { get; private set; }

    [SerializeField] Scrollbar enemy_live_scrol;
    [SerializeField] Text scores_text;
    [SerializeField] Text my_nik_name_text;
    [SerializeField] Text enemy_nik_name_text;
    [SerializeField] GameObject massage_panel;

    // EnemyHP starts with 4 hp, and the full bar has size 1.
    private const float enemy_max_hp = 4;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The bar shows the opponent's hp out of 4. After a hit (down) it reads EnemyHP's hp, since the
    /// step EnemyHP passes (1, or 0.5 for a hit of 2) is not a share of it; false sets it to step hp,
    /// which a new round restores.
    /// </summary>
    public void Change_Live_Scrol(bool down, float step)
    {
        if (down)
        {
            enemy_live_scrol.size = EnemyHP.Instance.hp / enemy_max_hp;
        }
        else
        {
            enemy_live_scrol.size = step / enemy_max_hp;
        }
    }

    public void Set_Scores(bool left)
    {
        if (left)
        {
            Assets.All_Scripts.Status_Scene.Inst.score_left++;
        }
        else
        {
            Assets.All_Scripts.Status_Scene.Inst.score_right++;
        }

        scores_text.text = Assets.All_Scripts.Status_Scene.Inst.score_left + " : " + Assets.All_Scripts.Status_Scene.Inst.score_right;
    }

    public void Set_Nick_Names_Players()
    {
        my_nik_name_text.text = MultiplayerController.Instance.my_nik_name;
        enemy_nik_name_text.text = MultiplayerController.Instance.nik_name_enemy;
    }

    public void Open_Massage_Panel(bool status)
    {
        massage_panel.SetActive(status);
    }
}
