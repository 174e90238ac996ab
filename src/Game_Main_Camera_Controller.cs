using UnityEngine;

public class Game_Main_Camera_Controller : MonoBehaviour
{
    /// <summary>
    /// Moved in Awake so the camera is placed before any Start runs.
    /// </summary>
    void Awake()
    {

        // The second device looks from behind: z = 10 and a 180 degree turn around Y mirror the
        // scene so each player sees their own archer on the same side.
        if (!Assets.All_Scripts.Status_Scene.Inst.MainCamera_orientation)
        {
            gameObject.transform.position = new Vector3(0, 0, 10);
            gameObject.transform.localRotation = Quaternion.Euler(0, 180, 0);
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
