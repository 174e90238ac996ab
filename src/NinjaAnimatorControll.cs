using UnityEngine;

/// <summary>
/// Sits on the animated body and hands the animation events on to the aiming script, which
/// SpearAiming.Start sets.
/// </summary>
public class NinjaAnimatorControll : MonoBehaviour
{
    public static NinjaAnimatorControll instance { get; private set; }

    public SpearAiming aiming;

    void Awake()
    {
        instance = this;
    }

    // Animation event of the throw.
    void LaunchSimpleSpear()
    {
        aiming.LaunchSimpleSpear();
    }

    // Animation event at the end of a jump or crouch.
    void EndAnimationJump()
    {
        aiming.EndAnimationJump();
    }
}
