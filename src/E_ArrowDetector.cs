using UnityEngine;

public class E_ArrowDetector : MonoBehaviour {

    public EnemySpearmanAiming ninja;
    public E_mageAttack mage;
    
    Vector2 start_pos;
    Vector2 end_pos;
    Vector2 center_pos;

    bool use_shield;
    bool use_teleport;

    public GameObject dot;

    // Use this for initialization
    void Start () {
        
    }

    public void SetProtectValues(bool shield_value, bool teleport_value) {
        use_shield = shield_value;
        use_teleport = teleport_value;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Arrow")
        {
            // A mage does not dodge: it raises its shield, or teleports while the shield is not up.
            if (mage != null)
            {
                if (use_shield) mage.UseShield();
                if (use_teleport) mage.UseTeleport();
                return;
            }
            float arrow_speed = other.transform.GetComponent<Rigidbody2D>().velocity.magnitude;
            // The look-ahead time is 10 divided by speed, so the end point lies about 10 units
            // along the launch velocity plus GetPos's gravity drop; at speed 20 that is t = 0.5.
            // Only the straight segment from the arrow to this point is tested.
            Vector2 finishPosition = ArrowDetector_Methods.GetPos(other.transform.position, other.transform.GetComponent<Rigidbody2D>().velocity, 10 / arrow_speed);

            if (ArrowDetector_Methods.LineSegmentIntersection(other.transform.position, finishPosition, start_pos, center_pos))
            {
                // The lower half is tested first, so a path that crosses both halves, for example
                // through center_pos, makes the ninja jump.
                ninja.Dodge("jump");
            }

            else if (ArrowDetector_Methods.LineSegmentIntersection(other.transform.position, finishPosition, center_pos, end_pos))
            {
                ninja.Dodge("crouch");
            }
        }
    }

    public void SetStartAndEndPos() {
        // The lower half spans y - 2.8 to y - 0.4 and the upper half spans y - 0.4 to y + 2.3, all
        // at x + 4.
        start_pos = new Vector2(transform.position.x + 4, transform.position.y - 2.8f);
        end_pos = new Vector2(transform.position.x + 4, transform.position.y + 2.3f);
        center_pos = new Vector2(transform.position.x + 4, transform.position.y + -0.4f);
    }
}
