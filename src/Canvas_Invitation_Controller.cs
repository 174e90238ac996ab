/*
 * Drives a persistent singleton overlay that slides in one of two invitation panels: panel_1 for a
 * single challenger, with a trimmed name and avatar, or panel_2 for a count of waiting
 * invitations. Showing a panel raises a blocker, pauses the "level1" scene through PauseGame,
 * slides the panel to its local origin and plays a sound 0.2 s later. Hiding it reverses these
 * steps. The Play, Show and Close handlers each run once per showing. They restore Time.timeScale,
 * set Status_Scene flags, may load "Main" behind a waiting panel, and call MultiplayerController
 * one second later. Both panels share status_run_panels, so only one can be open at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Assets.All_Scripts;



public class Canvas_Invitation_Controller : MonoBehaviour
{

   [SerializeField] private Text someone_text;// текст
   [SerializeField] private Image someone_photo; // аватаркаi


   [SerializeField] private GameObject Wait_plashka; // панелька о том, что сообщение показывается
   [SerializeField] private GameObject Panel_Blocker; // блокер панелек

    public Texture2D get_spt;
   

    //для показа (возможно несколько ) сообщений
    public Sprite def_someone_photo;
    [SerializeField] private Text more_someone_text;// количество сообщений
    [SerializeField] private GameObject Panel_More_inv; // панелька
    public RectTransform panel_1;
    public RectTransform panel_2;

    /// <summary>
    /// Off-screen local position that both panels slide back to when hidden; the shown position is
    /// always Vector2.zero.
    /// </summary>
    public Vector2 start_pos;
    public Vector2 end_pos;


    /// <summary>
    /// One-shot guards so that each button acts only once per showing; the matching Show method
    /// sets the pair back to true.
    /// </summary>
    private bool status_click_button_close = true;
    private bool status_click_button_play = true;
    private bool status_click_button_show_inv_more = true;
    private bool status_click_button_close_inv_more = true;


    /// <summary>
    /// Shown as-is when no name is given; when a name is given, plus_someone_text follows the
    /// trimmed name instead.
    /// </summary>
    private string def_someone_text = " challenges you!";
    private string plus_someone_text = " challenges you!";

    /// <summary>
    /// True while no panel is on screen; both Show methods check it, so a second show request while
    /// a panel is open closes that panel instead.
    /// </summary>
    private bool status_run_panels = true;
    /// <summary>
    /// Pending restore of the default text and photo, kept so the next show can finish it early.
    /// </summary>
    private Tween reset_invitation;
    public bool _status_run_panels { get { return status_run_panels; } }

    #region Singleton
    /// <summary>
    /// Singleton
    /// </summary>
    public static Canvas_Invitation_Controller Instance { get; private set; }

    /// <summary>
    /// The first instance registers itself and survives scene loads; any later copy destroys its
    /// whole GameObject, so only one set of panels exists.
    /// </summary>
    void Awake()
    {
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    #endregion

    void Start()
    {
        someone_photo.sprite = def_someone_photo;


    }

    public void test()
    {
        Show_Canvas_invitation(true, "11111");
    }

    /// <summary>
    /// A call with stat true while no panel is open shows panel_1. Any other call, including stat
    /// true while a panel is already open, takes the hide path.
    /// </summary>
    public void Show_Canvas_invitation(bool stat, string nic_name)
    {

        if (stat && status_run_panels)
        {
            status_run_panels = false;
            // A reset still waiting from the last close runs now, before this invitation's text.
            reset_invitation.Kill(true);

            Panel_Blocker.SetActive(!status_run_panels);
            isSingl_Plaer_Scene(true);


            

            // A null name also takes this branch: Get_12_Chars returns empty, so the text is the
            // leading-space suffix alone, the same as the default.
            if (nic_name != string.Empty)
            {
                someone_text.text = Get_12_Chars(nic_name) + string.Empty + plus_someone_text;
            }
            else
            {
                someone_text.text = def_someone_text;
            }



            panel_1.DOLocalMove(Vector2.zero, 0.2f).SetEase(Ease.OutBounce);

            Debug.Log("<<<<<<<<<<<<<< ПриШОЛ запрос в сам ИНВИТ >>>>>>>>>>>>>>>");


            status_click_button_close = true;
            status_click_button_play = true;


            // Delayed to match the 0.2 s slide; an AudioSource must sit on this same GameObject.
            DOVirtual.DelayedCall(0.2f, () =>
            {
                GetComponent<AudioSource>().Play();
            });



        }
        else
        {
            status_run_panels = true;

            Panel_Blocker.SetActive(!status_run_panels);
            isSingl_Plaer_Scene(false);


            // The hide path always restores normal speed, so the pause set by PauseGame cannot
            // stay stuck after closing.
            Time.timeScale = 1.0f;

            Show_plashka_waiting(false);

            panel_1.DOLocalMove(start_pos, 0.2f).SetEase(Ease.OutBounce);

            // The restore waits 1.5 s so the old name and avatar stay visible while the panel
            // slides out; a new show completes it at once.
            reset_invitation = DOVirtual.DelayedCall(1.5f, () =>
            {
                someone_photo.sprite = def_someone_photo;
                someone_text.text = def_someone_text;


            });


        }
    }

    

    //-------------------------------------

    #region СОБЫТИЕ ПРИ Значении статус = true   
    public void Click_Button_Play()
    {
        if (status_click_button_play)
        {
            status_click_button_play = false;

            // Reports the press to analytics before any other step.
            My_GoogleAnalytics.Instance.Click_Play_Invitation();

            isSingl_Plaer_Scene(false);
            Time.timeScale = 1.0f;

            // Both flags are set before the "Main" scene starts loading.
            Assets.All_Scripts.Status_Scene.Inst.status_order_invitation = true;
            Assets.All_Scripts.Status_Scene.Inst.status_create_inv_native_rezult = true;

            // в конце просто идем в игру
            Show_Canvas_invitation(false, def_someone_text);


            SELNONO_ScenesLoader.Instance.Load_Scene("Main", false);

            // Must follow the hide call, because that hide path turns the waiting panel off; in
            // the reverse order the waiting panel would vanish at once.
            Show_plashka_waiting(true);


            //--------------------------

            DOVirtual.DelayedCall(1f, () =>
            {
                // Runs one second after the scene load has been requested.
                MultiplayerController.Instance.AcceptInvitation_Click_Play();
            });
        }
    }

    /// <summary>
    /// Passing stat false closes the panel without sending the cancel to MultiplayerController.
    /// </summary>
    public void Click_Button_Close(bool stat = true)
    {
        if (status_click_button_close)
        {
            status_click_button_close = false;

            Show_plashka_waiting(false);


            isSingl_Plaer_Scene(false);
            Time.timeScale = 1.0f;


            Show_Canvas_invitation(false, def_someone_text);

            if (stat)
            {
                DOVirtual.DelayedCall(1f, () =>
                {
                    MultiplayerController.Instance.AcceptInvitation_Click_Cancel();
                });
            }
        }
    }
    #endregion

    #region Заменить Аватарку 
    /// <summary>
    /// Builds a sprite from the whole texture with its pivot at the bottom-left corner. The new
    /// avatar stays until the reset tween, 1.5 s after the next close, puts the default back.
    /// </summary>
    public void Change_Avatar(Texture2D get_sprites2d)
    {
        Sprite get_sprite = null;

        Rect destRect = new Rect(0, 0, get_sprites2d.width, get_sprites2d.height); ;
        Sprite.Create(get_sprites2d, destRect, new Vector2(0, 0), 2);

        get_sprite = Sprite.Create(get_sprites2d, destRect, new Vector2(0, 0), 0.01f);

        if (get_sprite != null)
        {
            someone_photo.sprite = get_sprite;

            Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>> ПРИШЛО АВАТАР ПОЗЖЕ И ПРИСОИЛИ  не ноль3333<<<<<<<<<<<<<<<<<<<<<<<<<<" + get_sprite);
        }
        else
        {
            Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>> ПРИШЛО АВАТАР ПОЗЖЕ И ПРИСОИЛИ  NULL   <<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
        }

    }
    #endregion


   

    #region Показать уведомления
    /// <summary>
    /// True covers the screen with the waiting panel and blocker and pauses "level1". False removes
    /// both and resumes at time scale 1.
    /// </summary>
    public void Show_plashka_waiting(bool status)
    {
        if (status)
        {
            Wait_plashka.SetActive(true);
            Panel_Blocker.SetActive(true);
            isSingl_Plaer_Scene(true);

        }
        else
        {
            Wait_plashka.SetActive(false);
            Panel_Blocker.SetActive(false);
            isSingl_Plaer_Scene(false);
            Time.timeScale = 1.0f;
        }
    }
    #endregion

    #region показ большего количества инвайтов
    /// <summary>
    /// Behaves like Show_Canvas_invitation but for panel_2. For example, count 3 gives "You have 3
    /// invitations!", while 0 gives the generic wording; hiding starts no reset tween.
    /// </summary>
    public void Show_More_invitation(bool stat, int count)
    {
        if (stat && status_run_panels)
        {
            status_run_panels = false;

            Panel_Blocker.SetActive(!status_run_panels);
            isSingl_Plaer_Scene(true);




            if (count != 0)
            {
                more_someone_text.text = "You have " + count + " invitations!";
            }
            else
            {
                more_someone_text.text = "You have a lot of invitations!";
            }



            panel_2.DOLocalMove(Vector2.zero, 0.2f).SetEase(Ease.OutBounce);

            Debug.Log("<<<<<<<<<<<<<< ПриШОЛ запрос в  всех ИНВИТ >>>>>>>>>>>>>>>");


            status_click_button_close_inv_more = true;
            status_click_button_show_inv_more = true;


            DOVirtual.DelayedCall(0.2f, () =>
            {
                GetComponent<AudioSource>().Play();
            });



        }
        else
        {
            status_run_panels = true;

            // Time scale is not restored here; both click handlers set it themselves right after
            // this call.
            Panel_Blocker.SetActive(!status_run_panels); isSingl_Plaer_Scene(false);
            
            panel_2.DOLocalMove(start_pos, 0.2f).SetEase(Ease.OutBounce);
        }
    }


    /// <summary>
    /// The order is: hide panel_2, show the waiting panel, request "Main" after 0.2 s, then open
    /// the invitation list one second after the press.
    /// </summary>
    public void Click_Button_Show()
    {
        if (status_click_button_show_inv_more)
        {
            status_click_button_show_inv_more = false;

            Assets.All_Scripts.Status_Scene.Inst.status_order_invitation = true;
            Assets.All_Scripts.Status_Scene.Inst.status_create_inv_native_rezult = true;

            // в конце просто идем в игру
            Show_More_invitation(false, 0);




            isSingl_Plaer_Scene(false);
            Time.timeScale = 1.0f;


            Show_plashka_waiting(true);
            DOVirtual.DelayedCall(0.2f, () =>
            {
                SELNONO_ScenesLoader.Instance.Load_Scene("Main", false);
            });
            //--------------------------
            DOVirtual.DelayedCall(1f, () =>
            {
                MultiplayerController.Instance.Show_invitation();
            });
        }
    }

    /// <summary>
    /// Counterpart of Click_Button_Close for panel_2; it also sends the cancel unless stat is
    /// false.
    /// </summary>
    public void Click_Button_Close_Show_Inv(bool stat = true)
    {
        if (status_click_button_close_inv_more)
        {
            status_click_button_close_inv_more = false;

            Show_plashka_waiting(false);

            Show_More_invitation(false, 0);


            isSingl_Plaer_Scene(false);
            Time.timeScale = 1.0f;


            if (stat)
            {
                DOVirtual.DelayedCall(1f, () =>
                {
                    MultiplayerController.Instance.AcceptInvitation_Click_Cancel();
                });
            }
        }
    }
    #endregion






    // 12 wrap
    // для режима инвайта много
    private string Get_12_Chars(string str)
    {

        // Returns empty for null or empty input and keeps names of up to 12 characters. Longer
        // names are cut to 9 characters plus "...", so the result is never longer than 12:
        // "ABCDEFGHIJKLMN" becomes "ABCDEFGHI...".
        string some_string = string.Empty;

        if (str != null && str != string.Empty)
        {

            if (str.Length <= 12)
            {

                some_string = str;

            }
            else if (str.Length > 12)
            {

                some_string = str.Substring(0, 9);

                some_string += "...";

            }
        }

        return some_string;



    }


    /// <summary>
    /// 1-ый сценарий - отжатие кнопки если не успел
    /// 2-ой сценарий - отжатие кнопки если когда было активно
    /// </summary>
    private void isSingl_Plaer_Scene(bool version)
    {
        // Pausing applies only while the loaded scene is "level1"; in any other scene this call
        // does nothing.
        if (Application.loadedLevelName == "level1")
        {


            if (version)
            {
                PauseGame.instance.Pause_if_invitation(true);
            }
            else
            {
                PauseGame.instance.Pause_if_invitation(false);
            }



        }
    }

}
