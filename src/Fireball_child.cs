/*
 * A trigger on part of a fireball: when a player arrow (tag Arrow) touches it, the arrow's parent
 * object and the whole fireball are destroyed, and the fireball's explosion is spawned here.
 */
using UnityEngine;

public class Fireball_child : MonoBehaviour
{
    public FireballController fireball_controller;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Arrow")
        {
            CollideWithArrow(other);
            return;
        }

    }

    void CollideWithArrow(Collider2D other)
    {
        Destroy(other.transform.parent.gameObject);
        Instantiate(fireball_controller.explosion, transform.position, transform.rotation);
        Destroy(fireball_controller.gameObject);
    }
}
