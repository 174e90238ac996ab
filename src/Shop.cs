/*
 * Declares an empty panel class with no members.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour {




}
