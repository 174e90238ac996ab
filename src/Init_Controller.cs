/*
 * Waits three seconds after the scene starts, then loads the MainMenu scene.
 */
using DG.Tweening;
using UnityEngine;

public class Init_Controller : MonoBehaviour
{
    void Start()
    {
        DOVirtual.DelayedCall(3f, () => {  SELNONO_ScenesLoader.Instance.Load_Scene("MainMenu", false);  });
    }
}
