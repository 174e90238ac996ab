/*
 * Aims and fires the player's bow from pointer drags. A press records the start point, holding
 * records the current point and poses the arms, head, bow and bowstring, and release fires a
 * projectile whose force comes from the drag direction and length. The pose values pass between
 * Update, RotateAimingBlog, Moving, Rotating and LunchArrow through fields, so a shot uses
 * whatever the last accepted drag left there. When a Game_PlayerSender is on the same object, it
 * receives the aim values and the shot instead of the inventory spending an arrow.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class PlayerBowShooting_0 : MonoBehaviour {

	public Transform R_arm;
	public Transform L_arm;
	public Transform R_arm_part;
	public Transform L_arm_part;
	public Transform head;
	public Transform bow;
	public Transform bow_point;
	public bool isAiming;
	Vector2 pos1;
	Vector2 pos2;

	Vector2 fingerVector;
	Vector2 previous_fingerVector;
	Vector2 directionVector;
	Vector2 vDistance;
	Vector2 force;

	public SpriteRenderer R_arm_spr_rnd;
	public LineRenderer bowstring;

	float k;

	public GameObject arrow;
	public GameObject bullet;
	GameObject bulletInstance;

	public bool is_Dead;
	public bool arrow_is_active;

	float angle;
	float distance;
	float power;
	float D;
	float deg;
	float required_angle;
	float offset;

	public AudioClip[] lunching_arrow_sound;
	// This side's archer in the online duel, when the bow is on one: it gets the aim and the shot.
	Game_PlayerSender duel_archer;

	// Use this for initialization
	void Start () {
		// This is null when the object has no Game_PlayerSender; each duel branch below checks for
		// that.
		duel_archer = GetComponent<Game_PlayerSender> ();

		// The three vertices are the top, the pull point and the bottom, and only the middle one
		// moves while aiming.
		bowstring.SetVertexCount (3);
		bowstring.sortingOrder = 3;

		bowstring.SetPosition(0, new Vector3(-0.4f, 1.38f, 0f));
		bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0f));
		bowstring.SetPosition(2, new Vector3(-0.4f, -1.38f, 0f));

		float H = Mathf.Abs (R_arm.position.x - L_arm.position.x);
		float Ha = Mathf.Abs (transform.TransformPoint (L_arm.position).x - transform.TransformPoint (bow_point.position).x);

		// k is the horizontal gap between the two arms divided by the gap between the left arm and
		// the bow point; Rotating uses it to turn the aim angle into the bow's angle.
		k = H / Ha;

	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetMouseButtonDown (0)) {

			// A press over a UI element does not start aiming.
			if (EventSystem.current.IsPointerOverGameObject ()) 
				return;
			
			if (is_Dead)
				return;

			// In the duel, only this side's Fire turn may draw a shot.
			if (duel_archer != null && !Game_Shoot_or_Wait_Controller.Instance.A_version_waiting_obj)
				return;
			
			if (!isAiming)
				isAiming = true;

			// Drag points are kept in world units, so the 6-unit caps below are world distances.
			Vector3 v = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			pos1 = new Vector2 (v.x, v.y);

		}

		if (Input.GetMouseButton (0)) {

			if (is_Dead)
				return;

			if (!isAiming)
				return;

			Vector3 v = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			pos2 = new Vector2 (v.x, v.y);

			RotateAimingBlog ();

		}

		if (Input.GetMouseButtonUp (0)) {

			if (is_Dead)
				return;

			if (!isAiming)
				return;
			
			isAiming = false;

			// The string's middle vertex goes back to rest before the shot.
			bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0f));

			LunchArrow ();


		}

	}


	//======================================================================================================
	void RotateAimingBlog(){

		// The vector points from the current finger position back toward the press point, opposite
		// to the pull, so the shot goes against the drag.
		fingerVector = pos1 - pos2;

		// The drag is compared before it is normalized, as the spear scripts do, so a longer pull
		// in the same direction still draws further.
		if (previous_fingerVector == fingerVector)
			return;
		fingerVector.Normalize ();
		
		// The drag is capped at 6 units, so power tops out at 6 × 142 = 852; a drag shorter than
		// 0.5 units gives less than 71 and leaves the pose unchanged.
		vDistance = Vector2.ClampMagnitude (pos1 - pos2, 6); //magnitude = 6
		power = vDistance.magnitude * 142;

		if (power < 71)
			return;

		if (!arrow_is_active) {
			arrow_is_active = true;
			arrow.SetActive (true);
		}

		Moving ();
		Rotating ();
		// The clamped angle and draw distance are copied to the duel archer each time the pose
		// changes.
		if (duel_archer != null) {
			duel_archer.angle_default = angle;
			duel_archer.distance_defoult = distance;
		}
		 
		// This is stored only after a full pose update, so the early returns above keep the older
		// value.
		previous_fingerVector = fingerVector; 

	}

	//=====================================================================================================
	void Moving(){ // Moving Blog forward and back
		
		distance = Vector2.Distance (pos1, pos2);
		if (distance > 6) {
			distance = 6;
		}

		// This is the hand's rest height, taken from the bow point's height in the right arm's
		// space.
		offset = 1.607f + R_arm.InverseTransformPoint (bow_point.position).y;

		// The hand slides a quarter of the draw distance, so a full 6-unit pull moves it 1.5 local
		// units.
		R_arm_part.localPosition = new Vector2 (0, offset + distance/4);

        if (R_arm_part.localPosition.y > 0.029f)
        {
			R_arm_spr_rnd.enabled = false;
        } else
        {
			R_arm_spr_rnd.enabled = true;
        }

		// The middle vertex moves left by the same quarter, so at full draw it sits at x = -1.9.
		bowstring.SetPosition (1, new Vector3 (-0.4f - distance / 4, -0.1f, 0f));
		BowPower.instance.SetPower (distance);
	}

	//========================================================================================
	void Rotating(){ // This method rotates Head/Arms/Bow

		angle = Mathf.Atan2(fingerVector.y, fingerVector.x) * Mathf.Rad2Deg;

		if (angle > 65) {
			angle = 65;
		}
		else if (angle < -60) {
			angle = -60;
		}

		// The head follows the aim angle only up to 25 degrees either way.
		if (angle < 25 && angle > -25)
			head.rotation = Quaternion.AngleAxis (angle, Vector3.forward);
		else if(angle > 25)
			head.rotation = Quaternion.AngleAxis (25, Vector3.forward);
		else
			head.rotation = Quaternion.AngleAxis (-25, Vector3.forward);
		

		R_arm.rotation = Quaternion.AngleAxis(angle + 90, Vector3.forward);

		float alpha = angle * Mathf.Deg2Rad;

		// Asin is defined only for D between -1 and 1. Example: with k = 0.5 and a 30-degree aim,
		// D = 0.25 and deg ≈ 14.5, so required_angle = 180 - 14.5 - 30 + 90 = 225.5 and the bow's
		// z rotation is -104.5.
		D = k * Mathf.Sin (alpha);

		deg = Mathf.Asin (D) * Mathf.Rad2Deg;

		required_angle = 180 - deg - angle; // Required angle for Left_Arm
		required_angle = required_angle + 90;
		L_arm.rotation = Quaternion.AngleAxis(-required_angle, Vector3.forward);

 		bow.localRotation = Quaternion.Euler(new Vector3(0,0,-(90 + deg)));

		// The direction comes from the clamped angle, so a drag aimed above 65 degrees still fires
		// at 65.
		directionVector = new Vector2(Mathf.Cos(alpha), Mathf.Sin(alpha));

	}


	//========================================================================================
	void LunchArrow(){

		// The same 71 threshold as in RotateAimingBlog, so a short tap fires nothing.
		if (power < 71)
			return;

		arrow.SetActive (false);
		arrow_is_active = false;

		bulletInstance = Instantiate(bullet, arrow.transform.position, arrow.transform.rotation);
		// Force grows with the square of the drag length, 142 × d²: a 3-unit pull gives 1278 and a
		// full 6-unit pull gives 5112.
		force = directionVector * vDistance.magnitude * power;

		bulletInstance.GetComponent<Rigidbody2D>().AddForce(force);


		if (GlobalVariables.sound)
			AudioSource.PlayClipAtPoint (lunching_arrow_sound [Random.Range (0, lunching_arrow_sound.Length)], new Vector3 (0, 0, 0));

		Player_statistics.arrows_count += 1;
		// The duel has no weapon bar: its shot is sent to the opponent instead.
		if (duel_archer != null)
			duel_archer.Fire (force);
		else
			GameInventoryPanel.instance.player_weapons.SpendArrow (CurrentWeapon.instance.current_weapon_id);
	}

	//===================================================================================
	void ResetBowString(){
		bowstring.SetPosition(0, new Vector3(-0.4f, 1.38f, 0f));
		bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0f));
		bowstring.SetPosition(2, new Vector3(-0.4f, -1.38f, 0f));
	}

	//=====================================================================================================
	void Reset_R_arm_part(){ // After reload pulley return on place

		float offset = 1.607f + R_arm.InverseTransformPoint (bow_point.position).y;
		R_arm_part.localPosition = new Vector2 (0, offset);
		R_arm_spr_rnd.enabled = true;

	}

	//====================================================================
	// Player die
	public void KillPlayer(){
		is_Dead = true;

		CancelInvoke ("FindAngleAndPower");
		CancelInvoke ("LaunchingArrow");

		// The hand part is released to physics and its hinge turned on so it swings.
		R_arm_part.GetComponent<Rigidbody2D> ().isKinematic = false;
        R_arm_part.GetComponent<HingeJoint2D> ().enabled = true;
		ResetBowString ();
		R_arm_part.localPosition = new Vector2 (0,-0.76f);
		R_arm_spr_rnd.enabled = true;

		// The arrow and the bow each fall after their own random delay of 0.1 to 0.3 seconds.
		Invoke ("ReleaseArrow", Random.Range (0.1f, 0.3f));
		Invoke ("ReleaseBow", Random.Range (0.1f, 0.3f));



	}

	void ReleaseBow(){
		bow.SetParent (null);
		bow.GetComponent<Rigidbody2D> ().isKinematic = false;
		// After unparenting, the bow takes the left arm part's velocity so it falls with the arm.
		bow.GetComponent<Rigidbody2D> ().velocity = L_arm_part.GetComponent<Rigidbody2D> ().velocity;
	}
		
	void ReleaseArrow(){
		arrow.transform.SetParent (null);
		arrow.GetComponent<Rigidbody2D> ().isKinematic = false;
		arrow.GetComponent<Rigidbody2D> ().velocity = R_arm_part.GetComponent<Rigidbody2D> ().velocity;
	}

}
