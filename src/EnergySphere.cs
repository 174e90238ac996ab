using UnityEngine;

/// <summary>
/// Self-destructs after life_time seconds, counted from Start.
/// </summary>
public class EnergySphere : MonoBehaviour
{
    public float life_time;
    // Start is called before the first frame update
    void Start()
    {
        Destroy(gameObject, life_time);
    }

   
}
