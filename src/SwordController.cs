/*
 * A blade that, on touching a Player collider, finds the exact contact with a linecast from itself
 * to point. The first Player hit in the results takes the damage at that point, the blade stops
 * simulating and shows blood, and once a Player is found, later contacts are ignored.
 */
using UnityEngine;

public class SwordController : MonoBehaviour
{
    bool isStack;
    
    public Rigidbody2D bulletRigidbody;
    public Transform point;

    public GameObject mini_explosion;
    public SpriteRenderer blood;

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

    void CollideWithPlayer(Collider2D other)
    {
        // If no Player collider lies on the line, nothing is marked, and the blade can still react
        // to a later contact.
        RaycastHit2D[] hit_point = Physics2D.LinecastAll(transform.position, point.position);

        for (int i = 0; i < hit_point.Length; i++)
        {
            if (hit_point[i].collider == null)
            {
                continue;
            }

            if (hit_point[i].collider.tag == "Player")
            {
                if (!isStack)
                {
                    isStack = true;

                    blood.enabled = true;
                    GetComponentInChildren<Collider2D>().enabled = false;
                }
                // Physics stops and a mini explosion shows for 0.04 seconds; the break limits each
                // contact to one Player hit.
                bulletRigidbody.simulated = false;
                hit_point[i].collider.GetComponent<PlayerCriticalPointD>().TakeHit(hit_point[i].point, bulletRigidbody.rotation);

                GameObject ex = Instantiate(mini_explosion, hit_point[i].point, transform.rotation);
                Destroy(ex, 0.04f);
                break;
            }
        }
    }
}
