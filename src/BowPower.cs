/*
 * Shows the bow's draw power as a percentage label: SetPower scales, rounds and shows the value,
 * and releasing the left mouse button hides the label again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BowPower : MonoBehaviour
{
    public static BowPower instance { get; private set; } //просто вызвать с любого скрипта  BowPower.instance.------

    private void Awake()
    {
        instance = this;
    }

    public Text power;
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {

            DOVirtual.DelayedCall(0.1f, () =>
            {
            });

        }

        if (Input.GetMouseButtonUp(0))
        {
            power.enabled = false;
        }
    }

    public void SetPower(float power_count)
    {
        float k = 16.7f;
        // 16.7 maps a power of 6 to about 100: a power of 3 gives 50.1, which rounds to "50%".
        float proc_power_full = power_count * k;

        float zakruglenie = (float)System.Math.Round(proc_power_full, 0);

        power.text = string.Empty + zakruglenie + "%";
        power.enabled = true;

    }

}
