/*
 * Handles the main screen's buttons and the multiplayer connection panel. Clicks set flags in
 * Status_Scene and call MultiplayerController to sign in, search for a random opponent, create or
 * show invitations, or leave. Open_Multiplaer_Panel uses a status string to switch the panel
 * between its choice, waiting and failure layouts. Button_Click_Close and Button_Click_OK read
 * status_create_inv_native_rezult and status_MatchMaking to decide whether the room must be left.
 * The exit and play buttons show interstitial ads only when Status_Admob_Purchase is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Main_UI_Button_Controller : MonoBehaviour
{
    public static Main_UI_Button_Controller Instance { get; private set; }  //просто вызвать с любого скрипта  Main_UI_Button_Controller.Instance.------
    /// <summary>
    /// Children of the connection panel that Open_Multiplaer_Panel and Button_Click_OK show and
    /// hide.
    /// </summary>
    [SerializeField] GameObject Panel_Connect, Button_Find_Friend, Progress_Prog, Text_Connec_failed, Button_OK, Pane_Wait, Button_Show_invi, Button_Create_inv;

    [SerializeField] GameObject Settings_panel;

    [SerializeField] Image Panel_background;
    [Header("--- panels sprites ---")]
    [SerializeField] Sprite sp_panel_3_button;
    [Header("--- panels sprites ---")]
    [SerializeField] Sprite sp_panel_waite_connect;

    [Header("--- panels sprites ---")]
    [SerializeField] Sprite sp_panel_faild_ok;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Assets.All_Scripts.Status_Scene.Inst.what_is_this_scene = "Main";

        // The settings panel starts visible; the connection layouts hide it through
        // Hide_Settings_panel.
        Settings_panel.SetActive(true);


        // Invitation buttons are drawn at alpha 255 when invitations are enabled and at 127 when
        // they are not; in that case Button_Click_Create_invitation and
        // Button_Click_Show_invitation do nothing.
        if (GlobalVariables.invitation)
        {
            Button_Show_invi.GetComponent<Image>().color = new Color32(255, 255, 255, 255);

            Button_Create_inv.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        }
        else
        {
            Button_Show_invi.GetComponent<Image>().color = new Color32(255, 255, 255, 127);

            Button_Create_inv.GetComponent<Image>().color = new Color32(255, 255, 255, 127);
        }



    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            Debug.Log("<<<<<<<<<<<<    ФОКУС ПОЯВИЛСЯ >>>>>>>>>>>>>");

            // Each time focus returns, this starts the coroutine that clears the waiting overlay.
            StartCoroutine(Is_Active_Waiting_Panel_Afier());


        }
        else
        {
            Debug.Log("<<<<<<<<<<<<    ФОКУС БЫЛ ПОТЕРЕН >>>>>>>>>>>>>");
        }
    }



    IEnumerator Is_Active_Waiting_Panel_Afier()
    {
        Canvas_Invitation_Controller.Instance.Show_plashka_waiting(true); //Показывает затемнение окна ожидания

        // The loop body runs once: yield break ends the coroutine right after hiding, so the
        // overlay is shown and hidden within the same call.
        for (int i = 0; i < 3; i++)
        {
            Canvas_Invitation_Controller.Instance.Show_plashka_waiting(false); //Убирает затемнение окна ожидания
            yield break;

        }

    }





    public void Button_Click_Multiplaer() //---
    {
        Open_Multiplaer_Panel("open_panel_wait");
        MultiplayerController.Instance.SignInAndStartMPGame();
    }

    /// <summary>
    /// Random matchmaking: status_MatchMaking set to false marks a search in progress.
    /// Button_Click_Close uses it to leave the room, and Button_Click_OK resets it to true.
    /// </summary>
    public void Button_Click_Find_Opponent()
    {
        Assets.All_Scripts.Status_Scene.Inst.status_order_invitation = true; //id случайного инвайта ! - статус   
        Pane_Wait.SetActive(false);
        Assets.All_Scripts.Status_Scene.Inst.status_MatchMaking = false;
        Assets.All_Scripts.Status_Scene.Inst.status_Close_mMatch = true;
        // Settings are hidden first, then the panel switches to the progress layout before the
        // search starts.
        Open_Multiplaer_Panel("hide_settings_panel");
        Open_Multiplaer_Panel("open_connect_panel_and_progres_wite");
        MultiplayerController.Instance.StartMatchMaking();
    }


    public void Button_Click_OK()
    {
        // When an invitation flow is open, the room is left before the panel closes. The flag is
        // then cleared so a later close does not leave again.
        if (Assets.All_Scripts.Status_Scene.Inst.status_create_inv_native_rezult) //если этот статус не перезаписан то выходит из createInv лобби и удаляем комнату 
        {
            MultiplayerController.Instance.LeaveGame(); //очищает id roum из бд 
        }
        Assets.All_Scripts.Status_Scene.Inst.status_create_inv_native_rezult = false;

        Button_Show_invi.SetActive(false);
        Button_Create_inv.SetActive(false);
        Button_Find_Friend.SetActive(false);
        Progress_Prog.SetActive(false);
        Text_Connec_failed.SetActive(false);
        Button_OK.SetActive(false);

        Panel_Connect.SetActive(false);

        // Marks that no random search is in progress any more.
        Assets.All_Scripts.Status_Scene.Inst.status_MatchMaking = true;
    }

    public void Button_Click_Close()
    {

        // In the invitation flow, the invitation is cancelled and the room is left.
        if (Assets.All_Scripts.Status_Scene.Inst.status_create_inv_native_rezult) //если этот статус не перезаписан то выходит из createInv лобби и удаляем комнату 
        {
            MultiplayerController.Instance.AcceptInvitation_Click_Cancel();
            MultiplayerController.Instance.LeaveGame(); //очищает id roum из бд 
            Assets.All_Scripts.Status_Scene.Inst.status_order_invitation = false;
        }


        Assets.All_Scripts.Status_Scene.Inst.status_create_inv_native_rezult = false;

        // A random search still in progress also leaves, so LeaveGame can be called twice here.
        // The flag cleared above keeps Button_Click_OK from calling it a third time.
        if (Assets.All_Scripts.Status_Scene.Inst.status_MatchMaking == false)
        {
            Assets.All_Scripts.Status_Scene.Inst.status_Close_mMatch = false;
            MultiplayerController.Instance.LeaveGame();
        }

        My_GoogleAnalytics.Instance.Close_Multiplaer_Connection(); //зафиксировали закрытие комнаты!
        // Closing ends with the same reset as the OK button.
        Button_Click_OK();
    }

    public void Open_Multiplaer_Panel(string status)
    {
        // Runs for every status, so "open_panel_wait" hides and then reshows the wait panel, and
        // an unknown status only hides it.
        Pane_Wait.SetActive(false);

        switch (status)
        {
            case ("open_connect_panel"):
                Panel_background.sprite = sp_panel_3_button;

                Panel_Connect.SetActive(true);
                Button_Show_invi.SetActive(true);
                Button_Create_inv.SetActive(true);
                Button_Find_Friend.SetActive(true);
                break;

            case ("open_connect_panel_and_progres_wite"):
                Panel_background.sprite = sp_panel_waite_connect;

                Panel_Connect.SetActive(true);
                Button_Show_invi.SetActive(false);
                Button_Create_inv.SetActive(false);
                Button_Find_Friend.SetActive(false);
                Progress_Prog.SetActive(true);
                Canvas_Invitation_Controller.Instance.Show_plashka_waiting(false); //Убирает затемнение окна ожидания
                break;

            case ("open_connect_panel_hide_settings_panel_and_Text_Connec_failed"):
                Panel_background.sprite = sp_panel_faild_ok;

                Hide_Settings_panel();//прячем настройки
                Panel_Connect.SetActive(true);
                Button_Show_invi.SetActive(false);
                Button_Create_inv.SetActive(false);
                Button_Find_Friend.SetActive(false);
                Progress_Prog.SetActive(false);
                Text_Connec_failed.SetActive(true);

                // The shorter text is shown in the invitation flow, the connection hint otherwise.
                if (Assets.All_Scripts.Status_Scene.Inst.status_create_inv_native_rezult)
                {
                    Text_Connec_failed.GetComponent<Text>().text = "Failed :(";
                }
                else
                {
                    Text_Connec_failed.GetComponent<Text>().text = "Connection failed...\nCheck your internet connection :(";
                }


                Button_OK.SetActive(true);
                break;

            case ("open_panel_wait"):
                Pane_Wait.SetActive(true); //открывает пенел ожидания инвайта           
                break;

            case ("hide_panel_wait"):
                Pane_Wait.SetActive(false); //закрывает панель ожидания инвайта           
                break;

            case ("hide_settings_panel"):
                Hide_Settings_panel();
                break;
        }
 

    }

    public void Hide_Settings_panel()
    {
        Settings_panel.SetActive(false);
    }


    public void Exit_This_Game()
    {
        // While ADS_first_enter is set, exiting clears it and shows the default interstitial;
        // later exits show the timed one. Ads need Status_Admob_Purchase, and MainMenu loads
        // either way.
        if (Assets.All_Scripts.Status_Scene.Inst.ADS_first_enter)
        {
            Assets.All_Scripts.Status_Scene.Inst.ADS_first_enter = false;
            if (Unity_PurchaiseIAP.Instance.Status_Admob_Purchase)
            {
                Start_Admob.Instance.Show_Inter_default();
            }
        }
        else
        {
            if (Unity_PurchaiseIAP.Instance.Status_Admob_Purchase)
            {
                Start_Admob.Instance.ShowInter_time();
            }
        }

        SELNONO_ScenesLoader.Instance.Load_Scene("MainMenu", true);
    }

    public void Button_Click_Single_Player()
    {
        if (Unity_PurchaiseIAP.Instance.Status_Admob_Purchase)
        {
            Start_Admob.Instance.ShowInter_time();
        }

        // Counts the clicks in count_load_level1_scene, after any ad.
        Assets.All_Scripts.Status_Scene.Inst.count_load_level1_scene++;
    }

    public void Button_Click_Two_Players() //---
    {
        if (Unity_PurchaiseIAP.Instance.Status_Admob_Purchase)
        {
            Start_Admob.Instance.ShowInter_time();
        }    
    }

    public void Button_Click_Create_invitation()
    {
        // Acts only when invitations are enabled. Both invitation flags are set so that closing or
        // failing the panel takes the invitation path.
        if (GlobalVariables.invitation)
        {
            Assets.All_Scripts.Status_Scene.Inst.status_order_invitation = true; //id случайного инвайта ! - статус   
            Assets.All_Scripts.Status_Scene.Inst.status_create_inv_native_rezult = true;
            Open_Multiplaer_Panel("hide_settings_panel");
            Open_Multiplaer_Panel("open_connect_panel_and_progres_wite");
            MultiplayerController.Instance.StartMatchMaking_Create_invitation();
        }
    }

    public void Button_Click_Show_invitation()
    {
        if (GlobalVariables.invitation)
        {
            // Sets the same flags as creating an invitation, but leaves the panels as they are
            // before showing invitations.
            Assets.All_Scripts.Status_Scene.Inst.status_order_invitation = true;
            Assets.All_Scripts.Status_Scene.Inst.status_create_inv_native_rezult = true;
            MultiplayerController.Instance.Show_invitation();
        }
    }


}
