using UnityEngine;

/// <summary>
/// Scene effect bank: each call spawns its effect prefab at the given place.
/// </summary>
public class Effects : MonoBehaviour
{
    public static Effects instance { get; private set; }

    public GameObject plus_one;
    public GameObject burn_dead_effect;
    public GameObject poison_dead_effect;

    void Awake()
    {
        instance = this;
    }

    public void SpawnPlusOne(Vector2 pos)
    {
        Instantiate(plus_one, pos, plus_one.transform.rotation);
    }

    /// <summary>
    /// The effect is parented to the body, so it follows the falling ragdoll and goes with it.
    /// </summary>
    public void BurnDeadEffect(Transform body)
    {
        Instantiate(burn_dead_effect, body.position, burn_dead_effect.transform.rotation, body);
    }

    public void PoisonDeadEffect(Transform body)
    {
        Instantiate(poison_dead_effect, body.position, poison_dead_effect.transform.rotation, body);
    }
}
