/*
 * Drives one Fire or Wait countdown bar. Set_Task_Wait sets the label, the colour and the fire
 * permission, then a coroutine fills the scrollbar in 100 steps. When a Fire countdown completes
 * with the first-shot flag set, it notifies Game_Shoot_or_Wait_Controller. In every case the bar
 * is reset and the object destroys itself; a Kill_all_arrow event destroys it early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game_Sh_Wa_Obj : MonoBehaviour
{

    [SerializeField] Scrollbar Shoot_or_Wait;

    [SerializeField] Text text_wait;
    [SerializeField] Image image_wait;
    private float procent_bih = 0;
    bool status_acces_fire = false;

    public void Start_Status(bool st)
    {
        Debug.Log("Создался новый обект для ожидания ");
        Set_Task_Wait(st);

    }

    public void Set_Task_Wait(bool ver)
    {
        if (ver)
        {
            text_wait.text = "Fire";
            image_wait.color = Color.green;
            status_acces_fire = true;
        }
        else
        {
            text_wait.text = "Wait";
            image_wait.color = Color.red;
            status_acces_fire = false;
        }


        StartCoroutine(Wait(ver));
    }

    IEnumerator Wait(bool st)
    {
        float time = 0;

        if (st)
        {
            time = 4;
            Game_Shoot_or_Wait_Controller.Instance.A_version_waiting_obj = true;
        }
        else
        {
            time = 5;
        }

        Debug.Log("hhijtimer" + time);
        // The duration is split into 100 steps: 4 s gives 0.04 s per step, 5 s gives 0.05 s.
        float timer = time / 100;

        for (int i = 0; i < 100; i++)
        {
            yield return new WaitForSeconds(timer);

            procent_bih = Shoot_or_Wait.size;

            // Adds 0.01 to a copy of the size and tests it for exactly 1; only on that match is
            // the bar pinned at 1 and the loop left early.
            if ((procent_bih += 0.01f) != 1)
            {
                Shoot_or_Wait.size += 0.01f;
            }
            else
            {
                Shoot_or_Wait.size = 1;
                break;
            }
        }

        // The 0.99 bound, rather than 1, accepts a bar built from many 0.01 float steps.
        if (status_acces_fire && Shoot_or_Wait.size >= 0.99f && Assets.All_Scripts.Status_Scene.Inst.status_first_shot_after_dead)
        {
            Game_Shoot_or_Wait_Controller.Instance.Send_Massage_Over_Wait();

            Debug.Log("Отправил сообщение из обекта который должен будет удален смене");
        }

        procent_bih = 0;
        Shoot_or_Wait.size = 0;
        status_acces_fire = false;

        Destroy_this_obj();
    }

    public void Destroy_this_obj()
    {

        Debug.Log("  ---- 3  ---- Образец удален");
        Destroy(gameObject);

    }

    void OnEnable()
    {
        Game_Send_Massage_Controller.Kill_all_arrow += Kill_arrow;
    }

    void OnDisable()
    {
        Game_Send_Massage_Controller.Kill_all_arrow -= Kill_arrow;
    }

    void Kill_arrow() //Подписка
    {


        Destroy_this_obj();
    }


}
