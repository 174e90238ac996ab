/*
 * Runs one online two-player match. Start zeroes both scores and reads the room's participants to
 * find the opponent, the nicknames and this player's index, which picks the opening Set_Task_Wait
 * state. Once _multiplayerReady is set, Update checks for timeouts about once a second and sends
 * the arm angle and distance every 0.16 s through MultiplayerController. The exit button sets
 * _multiplayerGame, and Update then clears both flags, which stops the loop. Other members forward
 * shots, kills and confirmations, or spawn fresh archers.
 */
using System.Collections.Generic;
using DG.Tweening;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.UI;

public class Game_Controller : MonoBehaviour
{
    public static Game_Controller Instance { get; private set; }

    [SerializeField] private Text text_info;
    [SerializeField] private Text _title;

    /// <summary>
    /// Gates the Update loop and Fire_strela; it is set at the end of SetupMultiplayerGame and
    /// cleared on leaving.
    /// </summary>
    private bool _multiplayerReady = false;
    private string _myParticipantId; //мой id
    private string _oponentParticipantId; // id врага


    private float _nextBroadcastTime = 0f;
    /// <summary>
    /// Set by Exit_room_Button_Click; Update then clears it together with _multiplayerReady.
    /// </summary>
    private bool _multiplayerGame = false;
    private float _nextTimeoutCheck = 0f;

    /// <summary>
    /// Seconds without an update from MultiplayerController before the opponent is treated as gone.
    /// </summary>
    private float timeOutThreshold = 10f;
    private float _timeOutCheckInterval = 1f;
    private string activ_enemy_ID;
    private bool status_start_timer_ping = true;
    /// <summary>
    /// Lets Exit_room_Button_Click run only once per scene.
    /// </summary>
    private bool _stat_Exit_room_Button_Click = true;
    [SerializeField] public float ping_value;

    /// <summary>
    /// This player's index in the participant list; it stays 0 if this player's id is not found.
    /// </summary>
    private byte my_number_order_goog_mas = new byte();
    public byte _myNumberParticipantId = new byte();

    private float buf_time;

    public byte A_my_number_order_goog_mas { get { return my_number_order_goog_mas; } }

    bool status_Timer_one_min = false;
    float timer_one_min = 0;

    public GameObject new_playerSender_prefab;
    public GameObject new_enemyReceiver_prefab;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Assets.All_Scripts.Status_Scene.Inst.score_left = 0;
        Assets.All_Scripts.Status_Scene.Inst.score_right = 0;

        SetupMultiplayerGame();

        // Runs half a second after setup has filled in the participant data.
        DOVirtual.DelayedCall(0.5f, () =>
        {
            MultiplayerController.Instance.UPDATE_FOR_FUTURE();
        });
    }

    void Update()
    {
        if (_multiplayerReady)
        {
            DoMultiplayerUpdate();
        }

        // Clearing both flags stops DoMultiplayerUpdate from the next frame on and makes
        // Fire_strela drop shots.
        if (_multiplayerGame == true)
        {
            _multiplayerReady = false;
            _multiplayerGame = false;
        }

    }



    //МУЛЬТИПЛЕЕР----МУЛЬТИПЛЕЕР-------МУЛЬТИПЛЕЕР
    void SetupMultiplayerGame()
    {
        _myParticipantId = MultiplayerController.Instance.GetMyParticipantId();
        List<Participant> all_pl = MultiplayerController.Instance.GetAllPlayers();
        // Each entry other than this player's id becomes the opponent, so with more than two
        // players the last such entry wins. _myNumberParticipantId keeps the value set for the
        // last entry: 1 if that entry is the opponent, 0 if it is this player.
        for (int i = 0; i < all_pl.Count; i++)
        {
            string pId = all_pl[i].ParticipantId;

            if (pId != _myParticipantId)                           //беру другого игрока  и делаю его id Врага ! 
            {
                _myNumberParticipantId = 1;
                _oponentParticipantId = pId;
                MultiplayerController.Instance.nik_name_enemy = all_pl[i].DisplayName;
            }
            else
            {
                my_number_order_goog_mas = (byte)i;
                _myNumberParticipantId = 0;
                MultiplayerController.Instance.my_nik_name = all_pl[i].DisplayName;
            }
        }

        Game_UI_Button_Controller.Instance.Set_Nick_Names_Players();

        // Index 0 in the list gets Set_Task_Wait(true); any other index gets false.
        if (my_number_order_goog_mas == 0)
        {
            Game_Shoot_or_Wait_Controller.Instance.Set_Task_Wait(true);
        }
        else
        {
            Game_Shoot_or_Wait_Controller.Instance.Set_Task_Wait(false);
        }

        _multiplayerReady = true;
    }


    void DoMultiplayerUpdate()
    {
        // Each check schedules the next one _timeOutCheckInterval later, so timeouts are tested
        // about once a second rather than every frame.
        if (Time.time > _nextTimeoutCheck)
        {
            CheckForTimeOuts();
            _nextTimeoutCheck = Time.time + _timeOutCheckInterval;
        }


        // A 0.16 s gap between sends gives roughly six arm updates per second.
        if (Time.time > _nextBroadcastTime)
        {
            Update_Ruka_rotet();
            _nextBroadcastTime = Time.time + 0.16f;



        }
    }

    void Update_Ruka_rotet()
    {
        MultiplayerController.Instance.Send_Rot_Ruka(Game_PlayerSender.Instance.angle_default, Game_PlayerSender.Instance.distance_defoult);

    }

    public void Fire_strela(float angle, float distance, float force_x, float force_y)
    {
        // Shots made before setup or after leaving are dropped.
        if (_multiplayerReady)
        {
            Debug.Log(" ---- 888 ---- Отправил сообщение из Game Comtroller ");
            MultiplayerController.Instance.Fire_strela(angle, distance, force_x, force_y);
        }
    }

    void CheckForMPGameOver()
    {
        LeaveMPGame();
    }


    //ВЫХОД
    private void LeaveMPGame()
    {
        MultiplayerController.Instance.LeaveGame();
        _multiplayerReady = false;

        // LeftRoomConfirmed is scheduled only while _multiplayerGame is still set, and Update
        // clears that flag on the next frame.
        if (_multiplayerGame == true)
        {
            Invoke("LeftRoomConfirmed", 1f);
        }
    }

    public void LeftRoomConfirmed()
    {
        // Clearing the flag first makes any second call skip the scene load.
        if (Assets.All_Scripts.Status_Scene.Inst.stat_exit_mainGame)
        {
            Assets.All_Scripts.Status_Scene.Inst.stat_exit_mainGame = false;

            SELNONO_ScenesLoader.Instance.Load_Scene("Main", true);
        }
    }

    public void Exit_room_Button_Click()

    {
        if (_stat_Exit_room_Button_Click)
        {
            _stat_Exit_room_Button_Click = false; //что бы не сработало два раза за условие )

            _multiplayerGame = true;
            MultiplayerController.Instance.LeaveGame();
            // Main is loaded one second after LeaveGame is requested.
            DOVirtual.DelayedCall(1f, () => { SELNONO_ScenesLoader.Instance.Load_Scene("Main", true); });
        }

    }
    /// <summary>
    /// The id argument is not read; any call shows the opponent-left message and leaves the room.
    /// </summary>
    public void Leave_Game_happened(string id_leavd_p)
    {


        _title.text = "Ваш противник покинул игру ";
        Game_UI_Button_Controller.Instance.Open_Massage_Panel(true);


        CheckForMPGameOver();
    }
    void CheckForTimeOuts()
    {
        // Example: with the 10 s threshold, at Time.time 25 the last update must be at 15 or
        // later, otherwise the match is left.
        if (MultiplayerController.Instance.lastUpdateTime < Time.time - timeOutThreshold)
        {
            Leave_Game_happened(activ_enemy_ID);
        }
    }



    public void Exit_MP_Game_erly()
    {
        MultiplayerController.Instance.LeaveGame();
    }



    /// <summary>
    /// Spawns this player's archer on the left at x -18 and registers it in Status_Scene. It also
    /// re-arms the first-shot flag and calls Set_Task_Wait(true).
    /// </summary>
    public void Create_New_Player()
    {

        GameObject new_playerSender = Instantiate(new_playerSender_prefab);
        new_playerSender.transform.position = new Vector3(-18, -9.3f, 0);
        new_playerSender.name = "Player_I_D";
        Assets.All_Scripts.Status_Scene.Inst.new_player_gameObj = new_playerSender;
        Assets.All_Scripts.Status_Scene.Inst.status_HP_player = true;
        Assets.All_Scripts.Status_Scene.Inst.status_first_shot_after_dead = true;
        Game_Shoot_or_Wait_Controller.Instance.Set_Task_Wait(true);

    }

    /// <summary>
    /// Mirrors Create_New_Player: the enemy archer goes to x 18 on the right and gets
    /// Set_Task_Wait(false).
    /// </summary>
    public void Create_New_Enemy()
    {

        GameObject new_enemyReceiver = Instantiate(new_enemyReceiver_prefab);
        new_enemyReceiver.transform.position = new Vector3(18, -9.3f, 0);
        new_enemyReceiver.name = "Enemy_archer_D";
        Assets.All_Scripts.Status_Scene.Inst.new_enemy_gameObj = new_enemyReceiver;
        Game_Shoot_or_Wait_Controller.Instance.Set_Task_Wait(false);


    }


    //ОТПРАВЛЯЕТ СООБЩЕНИЕ ОБ УНИЧТОЖЕНИИ ВРАГА
    public void Send_Dead_Enemy()
    {
        MultiplayerController.Instance.Send_Dead_Enemy_inet();
    }


    //ОТПРАВЛЯЕТ СООБЩЕНИЕ О ПРИНЯТИИ СВОЕГО ВЫСТРЕЛА  ПОДТВЕРЖДЕНИЕ СТРЕЛЫ 
    public void Send_Confirmation_Dead()
    {
        MultiplayerController.Instance.M_Send_Confirmation_Dead();
    }



}
