/*
 * A shell that poisons the first Enemy collider it touches, leaving a poison explosion and
 * destroying itself; Player and all other contacts change nothing.
 */
using UnityEngine;

public class PoisonedShell : MonoBehaviour
{
    public GameObject poison_explosion;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Enemy")
        {
            CollideWithEnemy(other);
            return;
        }

        if (other.tag == "Player")
        {
            return;
        }
    }

    void CollideWithEnemy(Collider2D other)
    {
        Instantiate(poison_explosion, transform.position, transform.rotation);
        // PoisonEnemy is called on the object that carries the touched enemy collider.
        other.GetComponent<E_criticalPoint>().PoisonEnemy();
        Destroy(gameObject);
    }
}
