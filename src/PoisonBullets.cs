/*
 * Scatters three poison shells upward and removes itself after 4 seconds.
 */
using UnityEngine;

public class PoisonBullets : MonoBehaviour
{
    public Rigidbody2D poison_shell;

    Transform tr;

    Vector2 pos, force;

    // Start is called before the first frame update
    void Start()
    {
        tr = transform;
        Destroy(gameObject,4f);
        for (int i = 0; i < 3; i++)
        {
            // Each shell starts 2.5 units above and up to 1.2 to either side, and is pushed along
            // that offset times 300; an offset of (0.6, 2.5) gives a force of (180, 750).
            pos = new Vector2(tr.position.x + Random.Range(-1.2f, 1.2f), tr.position.y + 2.5f);
            Rigidbody2D p = Instantiate(poison_shell, pos, tr.rotation);
            force = pos - (Vector2)tr.position;
            p.AddForce(force * 300f);
        }
    }
}
