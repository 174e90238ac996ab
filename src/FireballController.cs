/*
 * An enemy fireball that, on its first contact with a Player collider, deals damage through
 * PlayerCriticalPointD, leaves an explosion and destroys itself.
 */
using UnityEngine;

public class FireballController : MonoBehaviour
{
    bool isStack;

    public float damage;

    public GameObject explosion;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (isStack)
        {
            return;
        }
        if (other.tag == "Player")
        {
            CollideWithPlayer(other);
            return;
        }

    }

    void CollideWithPlayer(Collider2D other) {
        // Set first so that a second Player contact before the deferred Destroy is ignored.
        isStack = true;
        other.GetComponent<PlayerCriticalPointD>().TakeHit(transform, transform.eulerAngles.z, damage);
        Instantiate(explosion, transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
