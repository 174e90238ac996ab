/*
 * Component whose empty Start adds no behaviour.
 */
using UnityEngine;

public class Money : MonoBehaviour
{
    void Start()
    {
        
    }


}
