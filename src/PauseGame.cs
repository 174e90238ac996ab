/*
 * Runs the in-game pause menu, the sound, music and background toggles, and the ways out of the
 * level. Pause flips isPaused, the pause and shading panels, the score text, the pause button and
 * Time.timeScale between 0 and 1, and Escape and loss of focus call it too. Reload,
 * ReloadTwoPlayer, Exit and ExitTwoPlayer each set timeScale back to 1; Reload and Exit also set
 * GlobalVariables.is_exit_or_reload and save the player's weapons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class PauseGame : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awoken PauseGame.
    /// </summary>
    public static PauseGame instance { get; private set; }

    public GameObject pause_panel;
    public GameObject Shading;
    public GameObject score_text;
    public GameObject pause_button;
    public bool isPaused;

    [Header("Sound")]
    public Image sound_img;
    public Sprite sound_on;
    public Sprite sound_off;

    [Header("Music")]
    public Image music_img;
    public Sprite music_on;
    public Sprite music_off;

    public Text background_text;



    void Awake()
    {
        instance = this;
        //A, after pasuing the game before exiting to main menu, the time remains 0
        Time.timeScale = 1;
    }

    void Start()
    {
        SwitchSetting();
    }

    /// <summary>
    /// Toggles between paused and running; both branches set the same five things to opposite
    /// values, so they have to be changed together.
    /// </summary>
    public void Pause()
    {

        if (!isPaused)
        {
            isPaused = true;
            pause_panel.SetActive(true);
            Shading.SetActive(true);
            score_text.SetActive(false);
            pause_button.SetActive(false);

            // Scaled time stops, which also holds back Invoke timers and scaled tweens until the
            // game is unpaused.
            Time.timeScale = 0;
        }
        else
        {
            isPaused = false;
            pause_panel.SetActive(false);
            Shading.SetActive(false);
            score_text.SetActive(true);
            pause_button.SetActive(true);

            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// true opens the pause panel like Pause but freezes time one second later; false closes it and
    /// resumes at timeScale 1. It sets the state directly instead of toggling, so repeated calls
    /// with the same value give the same state.
    /// </summary>
    public void Pause_if_invitation(bool version)
    {
        if (version)
        {
            isPaused = true;
            pause_panel.SetActive(true);
            Shading.SetActive(true);
            score_text.SetActive(false);
            pause_button.SetActive(false);

            // Time keeps running for one more second so the panel can open. The delayed call
            // ignores timeScale, so it still fires and then freezes the game, unless it was
            // unpaused or left meanwhile.
            Time.timeScale = 1;
            DOVirtual.DelayedCall(1, ()=> {

                if (isPaused && this) Time.timeScale = 0;

            }, true);
        }
        else
        {
            isPaused = false;
            pause_panel.SetActive(false);
            Shading.SetActive(false);
            score_text.SetActive(true);
            pause_button.SetActive(true);
            Time.timeScale = 1;
            Debug.Log("<<<<<<< ------ Сработал 4444 --- >>>>>>> ");

        }
      
    }

    /// <summary>
    /// Prepares a restart: sets the exit flag, saves the weapons, counts the load in Status_Scene
    /// and restores time; no scene is loaded in this method.
    /// </summary>
    public void Reload()
    {
        GlobalVariables.is_exit_or_reload = true;
        GameInventoryPanel.instance.player_weapons.SaveWeapons();
        ++Assets.All_Scripts.Status_Scene.Inst.count_load_level1_scene;
        Time.timeScale = 1;
    }

    /// <summary>
    /// Two-player restart: counts the load and reloads the two-player scene, without the weapon
    /// save that Reload does.
    /// </summary>
    public void ReloadTwoPlayer()
    {
        ++Assets.All_Scripts.Status_Scene.Inst.count_load_level1_scene;
        Time.timeScale = 1;
        SELNONO_ScenesLoader.Instance.Load_Scene("Two_Player_On_A_One_Screen",true);
       
    }

    public void Exit()
    {
        GlobalVariables.is_exit_or_reload = true;
        GameInventoryPanel.instance.player_weapons.SaveWeapons();

        Time.timeScale = 1;
        SELNONO_ScenesLoader.Instance.Load_Scene("MainMenu", true);
        
    }
    /// <summary>
    /// Loads the Main scene, then may show an interstitial ad. On the first call ADS_first_enter is
    /// cleared and the default interstitial is used; later calls use ShowInter_time. Either is
    /// shown only when Status_Admob_Purchase is true.
    /// </summary>
    public void ExitTwoPlayer()
    {
        Time.timeScale = 1;
        
        SELNONO_ScenesLoader.Instance.Load_Scene("Main", true);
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
       
    }

    void Update()
    {
        // The first Escape pauses; Escape while paused leaves for the main menu through Exit.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isPaused)
            {
                Pause();
            }
            else
            {
                Exit();
            }
        }


    }

    /// <summary>
    /// Losing focus pauses a running game; regaining focus leaves it paused.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
        {
            if (!isPaused)
            {
                Pause();
            }
        }
    }

    /// <summary>
    /// Syncs both icons with GlobalVariables. Music starts only when the setting is on, nothing is
    /// playing and is_music_paused is false; with the setting off the music is stopped.
    /// </summary>
    void SwitchSetting()
    {
        if (GlobalVariables.sound)
        {
            sound_img.sprite = sound_on;
        }
        else
        {
            sound_img.sprite = sound_off;
        }

        if (GlobalVariables.music)
        {
            music_img.sprite = music_on;
            if (!BackgroundMusic.Instance.audio.isPlaying && !GlobalVariables.is_music_paused)
            {
                BackgroundMusic.Instance.PlayMusic();
            }
        }
        else
        {
            music_img.sprite = music_off;
            BackgroundMusic.Instance.StopMusic();
        }
    }

    public void Sound()
    {
        // Flips the flag, and SwitchSetting applies the new value at once.
        GlobalVariables.sound = GlobalVariables.sound ? false : true;

        SwitchSetting();
    }
    public void Music()
    {
        GlobalVariables.music = GlobalVariables.music ? false : true;

        SwitchSetting();
    }
    public void ChangeBackGround()
    {
        Background.instance.ChangeBackground();
        // Background id 0 shows "bg" above "off"; any other id shows the number below "bg", e.g.
        // id 3 gives "bg\n3".
        if (GlobalVariables.background_id == 0) { background_text.text = "bg\noff"; }
        else { background_text.text = "bg\n" + GlobalVariables.background_id; }
    }

}
