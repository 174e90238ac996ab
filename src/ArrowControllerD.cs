/*
 * Drives a projectile that, on its first handled trigger contact, sticks into what it hit, bounces
 * off hard armour or explodes. OnTriggerEnter2D first handles Ground and floor surfaces, then
 * filters hits by side using isEnemy and the arrow's own tag, then routes by the other collider's
 * name or tag to one Collide method. Each Collide method calls SpawnExplotion before its own work
 * and guards the rest with isStack, so the first handled hit wins. Hit bodies are pushed at the
 * end of the frame by TransferArrowImpact, and OnDestroy reports player arrows that never stuck.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowControllerD : MonoBehaviour
{
    /// <summary>
    /// Set once the arrow has stuck, bounced or exploded; every trigger handler and OnDestroy read
    /// it, and SetStack lets other objects change it.
    /// </summary>
    public bool isStack;
    public bool isFollowTrajectory;
    public Rigidbody2D bulletRigidbody;
    public Transform blade;
    public SpriteRenderer blade_spr_rnd;
    public GameObject mini_explosion;
    public GameObject explosion;
    /// <summary>
    /// In the shown code 4 explodes on contact, 6 passes through enemies without sticking and 1
    /// plays particle_on_arrow on sticking; the value is also passed to Shield.TakeHit and
    /// E_criticalPoint.TakeHit.
    /// </summary>
    public int damage_type;
    public float damage;

    public bool delete_smoke_after_stack;
    public GameObject smoke;

    public ParticleSystem particle_on_arrow;

    /// <summary>
    /// Found on this object in Start; its velocity is read for the impact push and zeroed for
    /// bouncing hits.
    /// </summary>
    private Rigidbody2D rgb;
    /// <summary>
    /// Body of whatever was hit; the coroutine reads this shared field at the end of the frame, so
    /// it uses the last value assigned before then.
    /// </summary>
    private Rigidbody2D hit_body_rgb;
    private Vector2 arrow_velocity_vector;

    public TrailRenderer trail;
    /// <summary>
    /// Chooses which side's colliders OnTriggerEnter2D ignores.
    /// </summary>
    public bool isEnemy;
    public GameObject spark;
    public GameObject wood;
    public GameObject floor;

    private void Start()
    {
        rgb = GetComponent<Rigidbody2D>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(isStack)
        {
            return;
        }
        // Ground and floor differ only in sound and spawned debris: the arrow is frozen, drawn
        // behind the surface, parented so it moves with it, and removed after 5 seconds.
        if (other.tag == "Ground")
        {
            if (!isStack)
            {
                SoundEffects.instance.PlayWoodImpactSounds();
                Instantiate(wood, transform.position, transform.rotation);
                isStack = true;
                isFollowTrajectory = false;
                trail.enabled = false;
                GetComponent<SpriteRenderer>().sortingOrder = -5;
            }
            GetComponentInChildren<Collider2D>().enabled = false;
            bulletRigidbody.simulated = false;
            blade_spr_rnd.sortingOrder = -10;
            transform.SetParent(other.transform);
            Destroy(gameObject, 5);
        }

        if (other.tag == "floor")
        {
            if (!isStack)
            {
                SoundEffects.instance.PlayGroundImpactSounds();
                Instantiate(floor, transform.position, transform.rotation);
                isStack = true;
                isFollowTrajectory = false;
                trail.enabled = false;
                GetComponent<SpriteRenderer>().sortingOrder = -5;
            }
            GetComponentInChildren<Collider2D>().enabled = false;
            bulletRigidbody.simulated = false;
            blade_spr_rnd.sortingOrder = -10;
            transform.SetParent(other.transform);
            Destroy(gameObject, 5);
        }


        // There is no return after the surface branches, so execution continues, but isStack is
        // now true and SpawnExplotion and every guarded Collide block do nothing. A non-enemy
        // arrow ignores Player colliders unless its own tag is e_arrow, and an enemy arrow ignores
        // Enemy colliders unless its tag is Arrow.
        if (!isEnemy) {

            if (other.tag == "Player" && tag != "e_arrow") {
                return;
            }

        } else if (other.tag == "Enemy" && tag != "Arrow") {
            return;
        }

        // An object named Helmet is matched by name before any tag check and takes the hit as a
        // helmet (HelmetController.TakeHit), and the method returns right after.
        if (other.name == "Helmet") 
        {
            CollideWithEnemy(other);
            return;
        }
        else if (other.tag == "helmet" || other.tag == "Arrow" || other.tag == "e_arrow")
        {
            // Helmet tags and other arrows act as hard surfaces, so the arrow bounces off instead
            // of sticking.
            CollideWithHelmet(other);
        }
        else if (other.tag == "shield")
        {
            CollideWithShield(other);
        }
        else if (other.tag == "Enemy" || other.tag == "shield_indestructible")
        {
            // shield_indestructible goes to the shield branch of CollideWithEnemy, which also
            // calls Shield.TakeHit.
            CollideWithEnemy(other);
        }
        else if (other.tag == "Player")
        {
            CollideWithPlayer(other);
        }
    }

    void CollideWithPlayer(Collider2D other)
    {
        if (other.tag == "helmet")
        {
            SpawnExplotion(other.transform.position);
            if (!isStack)
            {
                isStack = true;
                isFollowTrajectory = false;
                trail.enabled = false;
                hit_body_rgb = other.transform.GetComponent<Rigidbody2D>();
                // Velocity is captured before it is zeroed two lines down; for example (10, 0)
                // stores a push of (300, 0).
                arrow_velocity_vector = rgb.velocity * 30;
                StartCoroutine(TransferArrowImpact());
                rgb.velocity = Vector2.zero;
                if (other.GetComponent<HelmetController>().is_on_player) {
                    rgb.AddTorque(Random.Range(-500f, 500f));
                } else {
                    // Both bounds are 500 here, so this spin is a fixed 500.
                    rgb.AddTorque(Random.Range(500f, 500f));
                }
                blade_spr_rnd.sortingOrder = 8;
                GetComponentInChildren<Collider2D>().enabled = false;
                other.GetComponent<HelmetController>().TakeHit();
                Destroy(gameObject, 4);
            }
        }

        else if (other.tag == "Player")
        {
            SpawnExplotion(other.transform.position);
            if (!isStack)
            {
                isStack = true;
                isFollowTrajectory = false;
                trail.enabled = false;
                GetComponentInChildren<Collider2D>().enabled = false;
                bulletRigidbody.simulated = false;
                blade_spr_rnd.sortingOrder = -10;
                transform.SetParent(other.transform);
                // Damage is applied with the blade transform and body rotation after the arrow is
                // parented to the player.
                other.GetComponent<PlayerCriticalPointD>().TakeHit(blade, bulletRigidbody.rotation, damage);
                hit_body_rgb = other.transform.GetComponent<Rigidbody2D>();
                arrow_velocity_vector = rgb.velocity * 30;
                StartCoroutine(TransferArrowImpact());
            }
        }
    }

    void CollideWithEnemy(Collider2D other)
    {
        if(other.name == "Helmet")
        {
            // For damage_type 4 this destroys the arrow and sets isStack, so the guarded block
            // below is skipped.
            SpawnExplotion(other.transform.position);
            if (!isStack)
            {
                isStack = true;
                isFollowTrajectory = false;
                trail.enabled = false;
                hit_body_rgb = other.transform.GetComponent<Rigidbody2D>();
                arrow_velocity_vector = rgb.velocity * 30;
                StartCoroutine(TransferArrowImpact());
                rgb.velocity = Vector2.zero;
                // The spin here is random in both directions, up to 500.
                rgb.AddTorque(Random.Range(-500f, 500f));
                blade_spr_rnd.sortingOrder = 8;
                GetComponentInChildren<Collider2D>().enabled = false;
                other.GetComponent<HelmetController>().TakeHit();
            }
        }
        else if (other.tag == "shield" || other.tag == "shield_indestructible")
        {
            SpawnExplotion(other.transform.position);
            if (!isStack)
            {
                isStack = true;
                isFollowTrajectory = false;
                trail.enabled = false;
                GetComponentInChildren<Collider2D>().enabled = false;
                // An indestructible shield stops the arrow and spins it with a metal sound;
                // physics is then turned off for both shield kinds.
                if (other.tag == "shield_indestructible") {
                    rgb.velocity = Vector2.zero;
                    rgb.AddTorque(Random.Range(-500f, 500f));
                    SoundEffects.instance.PlayMetalImpactSounds();
                    blade_spr_rnd.sortingOrder = 8;
                }

                bulletRigidbody.simulated = false;

                GetComponent<SpriteRenderer>().sortingOrder = 8;
                blade_spr_rnd.sortingOrder = -10;
                transform.SetParent(other.transform);
                DeleteSmoke();
                other.GetComponent<Shield>().TakeHit(damage_type);
            }
        }
        else if (other.tag == "Enemy")
        {
            SpawnExplotion(other.transform.position);
            if (!isStack)
            {
                
                // With damage_type 6 the arrow neither sticks nor stops simulating, so it can go
                // on to hit further enemies; every type that reaches here still calls TakeHit
                // below.
                if (damage_type != 6)
                {
                    isStack = true;
                    isFollowTrajectory = false;
                    trail.enabled = false;
                    GetComponentInChildren<Collider2D>().enabled = false;
                    bulletRigidbody.simulated = false;
                    blade_spr_rnd.sortingOrder = -10;
                    transform.SetParent(other.transform);
                    hit_body_rgb = other.transform.GetComponent<Rigidbody2D>();
                    arrow_velocity_vector = rgb.velocity * 30f;
                    StartCoroutine(TransferArrowImpact());
                    DeleteSmoke();
                }
                
                other.GetComponent<E_criticalPoint>().TakeHit(blade, bulletRigidbody.rotation, damage_type, damage);
            }
        }
    }
    
    void CollideWithHelmet (Collider2D other)
    {
        if (other.tag == "helmet" || other.tag == "Arrow" || other.tag == "e_arrow")
        {
            SpawnExplotion(other.transform.position);
            if (!isStack)
            {
                // Sparks and a metal sound mark the deflection; the arrow is stopped, given a
                // fixed torque of 500 and removed after 4 seconds, while the hit body still gets
                // the stored push.
                SoundEffects.instance.PlayMetalImpactSounds();
                Instantiate(spark, transform.position, transform.rotation);

                isStack = true;
                isFollowTrajectory = false;
                trail.enabled = false;
                hit_body_rgb = other.transform.GetComponent<Rigidbody2D>();
                arrow_velocity_vector = rgb.velocity * 30;
                StartCoroutine(TransferArrowImpact());
                rgb.velocity = Vector2.zero;
                rgb.AddTorque(Random.Range(500f, 500f));
                Debug.Log(rgb.name);
                blade_spr_rnd.sortingOrder = 8;
                GetComponentInChildren<Collider2D>().enabled = false;
                Destroy(gameObject, 4);
            }
        }
    }

    void CollideWithShield(Collider2D other)
    {
        if (other.tag == "shield")
        {
            SpawnExplotion(other.transform.position);
            if (!isStack)
            {
                // Sticks into a breakable shield, parents to it and passes damage_type to
                // Shield.TakeHit.
                isStack = true;
                isFollowTrajectory = false;
                trail.enabled = false;
                GetComponentInChildren<Collider2D>().enabled = false;
                bulletRigidbody.simulated = false;
                GetComponent<SpriteRenderer>().sortingOrder = 8;
                blade_spr_rnd.sortingOrder = -10;
                transform.SetParent(other.transform);
                DeleteSmoke();
                other.GetComponent<Shield>().TakeHit(damage_type);
            }
        }
    }

    /// <summary>
    /// Marking the arrow stuck or free also decides whether OnDestroy reports it.
    /// </summary>
    public void SetStack(bool value)
    {
        isStack = value;
    }

    void SpawnExplotion( Vector2 pos)
    {
        // Only damage_type 4 explodes, and only once. isStack is set before Destroy so OnDestroy
        // does not report the arrow, and because Unity destroys objects at the end of the frame,
        // the caller keeps running but finds isStack true.
        if(damage_type != 4 || isStack)
        {
            return;
        }
        Instantiate(explosion,pos, transform.rotation);
        isStack = true;
        Destroy(gameObject);
    }

    void DeleteSmoke()
    {
        
        // Called only when sticking into a shield or an enemy.
        if (delete_smoke_after_stack)
        {
            smoke.SetActive(false);
        }

        if (damage_type == 1)
        {
            particle_on_arrow.Play();
        }

    }

    private void OnDestroy()
    {
        // Only player arrows (tag Arrow) that never stuck, bounced or exploded call
        // Player_statistics.ArrowHit, with all three flags false.
        if (tag == "Arrow" && !isStack)
        {
            Player_statistics.ArrowHit(false, false, false);
        }
    }

    IEnumerator TransferArrowImpact()
    {
        // The push uses the velocity stored at impact; objects named spear(Clone) push twice as
        // hard, so a stored (300, 0) becomes (600, 0).
        yield return new WaitForEndOfFrame();
        if(name == "spear(Clone)")
        {
            hit_body_rgb.AddForce(arrow_velocity_vector * 2);
        } else
        {
            hit_body_rgb.AddForce(arrow_velocity_vector);
        }
        
    }
}
