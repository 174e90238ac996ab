using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hit points of the opponent's archer on this device; each hit lowers the shared health bar and a
/// kill scores once per life.
/// </summary>
public class EnemyHP : MonoBehaviour
{
    public static EnemyHP Instance { get; private set; }    //просто вызвать с любого скрипта  EnemyHP.Instance.------

    public Rigidbody2D[] rgd_bodies;
    public Game_EnemyReceiver game_enemy_receiver;
    public float hp;
    public AudioClip head_shot_sound;
    public AudioClip[] impact_sounds;
    public AudioClip[] dead_sounds;
    public ParticleSystem plus_1;
    public Rigidbody2D body_rgd;
    bool status_dead_one = true;

    private void Awake()
    {
        Instance = this;

        // Collects every ragdoll part below this object so death can release them all together.
        rgd_bodies = GetComponentsInChildren<Rigidbody2D>();

        for (int i = 0; i < rgd_bodies.Length; i++)
        {
            // Parts stay upright while alive; Dead() unfreezes them so the body falls.
            rgd_bodies[i].freezeRotation = true;
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    public void TakeDamage(float damage)
    {
        // The flag is cleared on the killing hit, so later arrows into the corpse neither lower hp
        // nor score again.
        if (status_dead_one) //срабатывает только один раз
        {
            hp -= damage;

            // A damage of exactly 2 passes half a step, every other value a full step; the bar
            // itself shows hp out of 4.
            if (damage == 2)
            {
                Game_UI_Button_Controller.Instance.Change_Live_Scrol(true, 0.5f);
            }
            else
            {
                Game_UI_Button_Controller.Instance.Change_Live_Scrol(true, 1);
            }

            if (hp <= 0)
            {
                status_dead_one = false;

                // Which side scores depends on camera orientation, since each device sees its own
                // archer on a different side.
                if (Assets.All_Scripts.Status_Scene.Inst.MainCamera_orientation)
                {
                    Game_UI_Button_Controller.Instance.Set_Scores(true);

                }
                else
                {
                    Game_UI_Button_Controller.Instance.Set_Scores(false);
                }


                Dead();
                Debug.Log("Отправил сообщение !!!");

                // The kill is sent to the other device only after local death effects have run.
                Game_Controller.Instance.Send_Dead_Enemy();
            }

        }
    }

    void Dead()
    {
        for (int i = 0; i < rgd_bodies.Length; i++)
        {
            rgd_bodies[i].freezeRotation = false;
        }

        // Turning off kinematic hands the root body to physics so the ragdoll collapses.
        body_rgd.isKinematic = false;

        game_enemy_receiver.KillEnemy();

        // The +1 effect spawns 6 units above the body's pivot.
        Vector2 posi_fon = new Vector2(transform.position.x, transform.position.y + 6);
        Instantiate(plus_1, posi_fon, plus_1.transform.rotation);

        PlayDeadSounds();
    }

    public void PlayImpactSound(int type) //Добавляет звуки удара стрелы в тело 
    {
        if (GlobalVariables.sound)
        {

            if (type == 1)
            {
                // Type 1 plays the head-shot clip, type 2 a random impact clip; any other type
                // plays nothing.
                AudioSource.PlayClipAtPoint(head_shot_sound, Vector3.zero);    //прописан в редакторе
            }
            else if (type == 2)
            {
                AudioSource.PlayClipAtPoint(impact_sounds[UnityEngine.Random.Range(0, impact_sounds.Length)], Vector3.zero); //Звуки прописываются из папки  
            }
        }

    }

    void PlayDeadSounds()
    {
        if (GlobalVariables.sound)
        {
            AudioSource.PlayClipAtPoint(dead_sounds[UnityEngine.Random.Range(0, dead_sounds.Length)], Vector3.zero);  //Звуки прописываются из папки
        }

    }


    void OnEnable()
    {
        Game_Send_Massage_Controller.Kill_all_arrow += Restart_HP;
    }

    void OnDisable()
    {
        Game_Send_Massage_Controller.Kill_all_arrow -= Restart_HP;
    }

    /// <summary>
    /// Restores hp to 4, and the health bar with it, when all arrows are cleared for a new round;
    /// status_dead_one is not reset here.
    /// </summary>
    void Restart_HP() //Подписка
    {
        hp = 4;
        Game_UI_Button_Controller.Instance.Change_Live_Scrol(false, hp);
    }
}
