/*
 * When an object tagged Arrow enters this trigger, the shared GameInventoryPanel instance is asked
 * to add bonus arrows; any other collider is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusBox : MonoBehaviour
{
    //=========================================================================================
    void OnTriggerEnter2D(Collider2D other){

        // Collision with Arrow
        if ( other.tag == "Arrow" )
        {
            CollideWithArrow();
            return;
        }

    }

    void CollideWithArrow()
    {
        // give bonus arrows
        GameInventoryPanel.instance.AddBonusArrows();
    }


}
