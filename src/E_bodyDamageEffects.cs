/*
 * Caches the enemy's E_dead component and every HingeJoint2D under its main body Rigidbody2D on
 * Awake.
 */
using UnityEngine;

public class E_bodyDamageEffects : MonoBehaviour {
	private float birning_time;
	private float freezing_time;
	private float poisoning_time;

	private HingeJoint2D[] hinge_joins;
	private E_dead e_dead;
	void Awake () {
		e_dead = transform.GetComponent<E_dead> ();
		hinge_joins = e_dead.body_rgd.GetComponentsInChildren<HingeJoint2D> ();
	}
}
