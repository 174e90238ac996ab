/*
 * A shield with hit points and a lifetime. Activate refills current_hp, grows the shield and
 * starts a cancellable life timer; Deactivate ends it, either early or on time. Each e_arrow
 * contact is blocked or reflected, costs one hit point while active, and spawns a ripple effect
 * that GetAngle turns toward the contact point. For the player's shield, Deactivate notifies
 * PlayerSkills.
 */
using DG.Tweening;
using UnityEngine;

public class EnergyShield : MonoBehaviour
{
    public float life_time;
    public int hp;
    public int current_hp;
    public bool is_active;

    public ParticleSystem EffectOnCollision, EffectOnCollision_2;

    public ParticleSystem collition_effect, collition_effect_2;
    public AudioClip[] impact_sounds;

    public bool is_player_shield;
    public PlayerSkills playe_skills;
    public Collider2D shield_coll;

    public bool is_reflects_arrows;
    public Sprite reflecting_sprite;

    private Rigidbody2D other_rgb;
    private Tween life_timer;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void MakeReflecting()
    {
        GetComponent<SpriteRenderer>().sprite = reflecting_sprite;
        is_reflects_arrows = true;
        // Adds 3 seconds, which count only if this runs before Activate reads life_time.
        life_time += 3f;
    }

    public void Activate()
    {
        current_hp = hp;
        transform.DOScale(1f,0.3f).SetEase(Ease.OutBack);
        is_active = true;
        shield_coll.enabled = true;
        // The tween is kept so Deactivate can kill it; otherwise a shield broken by hits would get
        // a second Deactivate when the timer fires.
        life_timer = DOVirtual.DelayedCall(life_time, ()=> { Deactivate(); });
       
    }

    public void Deactivate()
    {
        life_timer.Kill();
        is_active = false;
        // The collider stays on during the 0.3-second shrink and is switched off when the shrink
        // completes.
        transform.DOScale(0f, 0.3f).SetEase(Ease.InBack).OnComplete(()=> { shield_coll.enabled = false; });
        if (is_player_shield)
        {
            playe_skills.EnergyShieldDeactivated();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "e_arrow")
        {
            CollideWithArrow(other);
            // Runs after CollideWithArrow; the arrow's position can still be read because Unity
            // destroys objects at the end of the frame.
            GetAngle(other.transform.position);
            return;
        }
       
    }

    void CollideWithArrow(Collider2D other)
    {
        if (GlobalVariables.sound)
        {
            AudioSource.PlayClipAtPoint(impact_sounds[Random.Range(0, impact_sounds.Length)], Vector3.zero);
        }

        if (is_reflects_arrows)
        {

            Instantiate(collition_effect_2, other.transform.position, other.transform.rotation);
            other_rgb = other.transform.parent.GetComponent<Rigidbody2D>();
            other_rgb.velocity = -other_rgb.velocity * Random.Range(0.9f, 1.1f);
        }
        else
        {
            Instantiate(collition_effect, other.transform.position, other.transform.rotation);
            Destroy(other.transform.parent.gameObject);
        }


        // Arrows are still blocked while the shield shrinks, but only an active shield loses hit
        // points; with hp 3, the third arrow deactivates it.
        if (!is_active)
        {
            return;
        }

        current_hp--;
        if (current_hp <= 0)
        {
            Deactivate();
        }
    }

    void GetAngle(Vector3 p)
    {
        // The contact point in shield space gives the angle from the local +x axis, negated above
        // it and converted to radians; a hit at local (0, 1) gives 90, then -90 degrees, about
        // -1.57.
        Vector3 dir = transform.InverseTransformPoint(p);
        float angle = Vector3.Angle(dir, new Vector3(1, 0, 0));

        if (dir.y > 0)
        {
            angle *= -1;
        }

        if (is_reflects_arrows)
        {
            EffectOnCollision_2.startRotation = angle * Mathf.Deg2Rad;
            Instantiate(EffectOnCollision_2, transform.position, EffectOnCollision_2.transform.rotation, transform);
        } else
        {
            EffectOnCollision.startRotation = angle * Mathf.Deg2Rad;
            Instantiate(EffectOnCollision, transform.position, EffectOnCollision.transform.rotation, transform);
        }

        

    }

    void hn()
    {
        Deactivate();
    }

    void ho()
    {
        shield_coll.enabled = false;
    }
}
