using UnityEngine;

/// <summary>
/// The third protective skill: a pivot at the player's centre that turns all the time, carrying
/// the EnergyBall on its child around the player. It is up from the moment PlayerSkills shows it.
/// </summary>
public class FlyingShield : MonoBehaviour
{
    public bool is_active;
    public float reload_time;
    /// <summary>
    /// Degrees per second; the sign is the direction.
    /// </summary>
    public float rotation_speed;

    private float angle;

    void OnEnable()
    {
        is_active = true;
    }

    void Update()
    {
        angle += rotation_speed * Time.deltaTime;
        transform.localRotation = Quaternion.Euler(0, 0, angle);
    }

    public void ChangeDirection()
    {
        rotation_speed = -rotation_speed;
    }
}
