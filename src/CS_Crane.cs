/*
 * Runs a claw-machine crane as a string-keyed state machine. SetOperation stores the mode and does
 * that mode's one-time setup, such as physics flags, constraints and hinge spring strengths.
 * FixedUpdate then applies the mode's per-step motion: sliding along X then Z, falling under
 * gravity, closing the pegs, rising, travelling back to the start corner and reopening. When the
 * close, rise, return and open steps finish, they report game states 80, 90, 100 and 10 to the
 * game manager. gValueHolder.gameType 1 mirrors every X target to the negative side.
 */
using UnityEngine;
using System.Collections.Generic;           // Dictionary

public class CS_Crane : MonoBehaviour {
	
	// link
	public GameObject neck, pegs, arm_L, arm_R, shaft; 
	[HideInInspector] public string mode_function;
	private CS_ValueHolder gValueHolder;
	private CS_GameManager gGameManager;
	
	// setting
	private int center_x, range_x; [HideInInspector] public int max_x; private int min_x, max_z; [HideInInspector] public int min_z;   
	/// <summary>
	/// dist_neck and dist_arms are the vertical gaps from the crane body down to the neck and arms,
	/// measured once in Awake. InitPosition reuses them to rebuild the assembly under any start
	/// point.
	/// </summary>
	private float dist_neck, dist_arms, defaultY; 
	private float speed_h;
	
	// initialize
	private static Dictionary<string, int> offset_move;
	private static Dictionary<string, int> offset_extra;
	
	void Awake() {
		// link
		GameObject tempObj = GameObject.FindWithTag("ValueHolder");    // it is BETTER to LINK thru EDITOR.
		if (tempObj == null)
			print("WARNING:Crane CANNOT find ValueHolder!!!!!");
		gValueHolder = tempObj.GetComponent<CS_ValueHolder>();
		//        
		tempObj = GameObject.Find("GameManager");
		if (tempObj == null)
			print("WARNING*Crane CANNOT find GameManager!!!!");
		gGameManager = tempObj.GetComponent<CS_GameManager>();
		
		// setting
		center_x = 30;
		range_x = 21;
		// With center 30 and range 21, max_x is 51 (the start column) and min_x is 9 (the far
		// limit of the X move).
		max_x = center_x + range_x;
		min_x = center_x - range_x;
		max_z = 27;
		min_z = -21;
		speed_h = 4f;
		// defaultY is the body's height at startup. Resets return to it, and "up" stops when it
		// reaches it.
		defaultY = GetComponent<Rigidbody>().position.y;
		dist_neck = GetComponent<Rigidbody>().position.y - neck.GetComponent<Rigidbody>().position.y;
		dist_arms = GetComponent<Rigidbody>().position.y - arm_L.GetComponent<Rigidbody>().position.y;
		
		GetComponent<Rigidbody> ().useGravity = true;
		GetComponent<Rigidbody> ().drag = 10;
		//
		neck.GetComponent<Rigidbody> ().isKinematic = false;
		neck.GetComponent<Rigidbody> ().useGravity = true;
		//
		arm_L.GetComponent<Rigidbody> ().isKinematic = false;
		arm_L.GetComponent<Rigidbody> ().useGravity = true;
		// Freezing X and Y rotation leaves the arms free to turn only about Z, so their hinge
		// swing stays in one plane.
		arm_L.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		//
		arm_R.GetComponent<Rigidbody> ().isKinematic = false;
		arm_R.GetComponent<Rigidbody> ().useGravity = true;
		arm_R.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	

	}

	/// <summary>
	/// Places the crane at its start corner and idles it: (51, defaultY, -21) for gameType 0, or
	/// (-51, defaultY, -21) for gameType 1.
	/// </summary>
	public void Reset(){
		
		// init position
		float tempV = max_x;
		if (gValueHolder.gameType == 1) {
			tempV *= -1;	
		}
		InitPosition(new Vector3(tempV, defaultY, min_z));
		
		SetOperation("idol");
	}
	
	
	void FixedUpdate () {
		switch (mode_function) {
		case "idol":
			break;
		case "ready":
			break;
		case "goX":
			// gameType 0 moves left from 51 toward 9, and gameType 1 moves right toward -9. At 4
			// units per second, the full 42-unit run takes 10.5 seconds.
			if (gValueHolder.gameType == 0) {
				GetComponent<Rigidbody> ().MovePosition (GetComponent<Rigidbody> ().position + Vector3.left * speed_h * Time.fixedDeltaTime);
				// Once a step reaches or passes the limit, the move target is reissued exactly on
				// the limit so the crane cannot overshoot.
				if (GetComponent<Rigidbody> ().position.x <= min_x)
					GetComponent<Rigidbody> ().MovePosition (new Vector3 (min_x, GetComponent<Rigidbody> ().position.y, GetComponent<Rigidbody> ().position.z));
			} else {
				GetComponent<Rigidbody> ().MovePosition (GetComponent<Rigidbody> ().position + Vector3.right * speed_h * Time.fixedDeltaTime);
				if (-min_x <= GetComponent<Rigidbody> ().position.x)
					GetComponent<Rigidbody> ().MovePosition (new Vector3 (-min_x, GetComponent<Rigidbody> ().position.y, GetComponent<Rigidbody> ().position.z));
			}
			break;
		case "stopX":
			break;
		case "goZ":
			// Z travel is the same for both game types. From -21 to 27 is 48 units, or 12 seconds
			// at speed 4.
			GetComponent<Rigidbody> ().MovePosition (GetComponent<Rigidbody> ().position + Vector3.forward * speed_h * Time.fixedDeltaTime);
			if (max_z <= GetComponent<Rigidbody> ().position.z)
				GetComponent<Rigidbody> ().MovePosition (new Vector3 (GetComponent<Rigidbody> ().position.x, GetComponent<Rigidbody> ().position.y, max_z));	
			break;
		case "down":
			// gravity keeps the crane falling and falling and falling
			break;
		case "catch":
			// The pegs' X scale shrinks by 0.2 per second, so going from 1 to 0.1 takes 4.5
			// seconds. After clamping, state 80 is reported on every step until the mode changes.
			Vector3 tempScale = pegs.transform.localScale;
			tempScale.x -= 0.2f * Time.fixedDeltaTime;
			pegs.transform.localScale = tempScale;
			
			if (tempScale.x <= 0.1) {
				tempScale.x = 0.1f;
				pegs.transform.localScale = tempScale;
				
				gGameManager.SetGameState(80);
			}
			break;
		case "up":
			// Fast-forward multiplies the climb speed by 4, from 4 to 16 units per second. The
			// climb writes the transform directly rather than going through the rigidbody.
			float speed_v = 4f;
			if (gGameManager.bt_FF_state >= 1)
				speed_v *= 4;

			Vector3 tempPosition = gameObject.transform.position;
			tempPosition.y += speed_v * Time.fixedDeltaTime;
			gameObject.transform.position = tempPosition;
			
			if (defaultY <= tempPosition.y){
				tempPosition.y = defaultY;
				gameObject.transform.position = tempPosition;
				
				gGameManager.SetGameState(90);
			}
			break;
		case "return":
			// quit starts true and is cleared by any axis still short of its target. State 100 is
			// therefore sent only once both X and Z have arrived. Both axes move at the same rate,
			// so the nearer one finishes first and waits.
			bool quit = true;
			float tSpeed_H = speed_h;
			if (gGameManager.bt_FF_state >= 1)
				tSpeed_H *= 4;

			float posX = GetComponent<Rigidbody>().position.x;
			if (gValueHolder.gameType == 0) {
				if (posX < max_x) {
					posX += tSpeed_H * Time.fixedDeltaTime;
					if(max_x <= posX)
						posX = max_x;
					else
						quit = false;
				}
			} else {
				// Mirror of the branch above: X decreases toward -max_x.
				if (-max_x < posX) {
					posX -= tSpeed_H * Time.fixedDeltaTime;
					if(posX <= -max_x)
						posX = -max_x;
					else
						quit = false;
				}
			}

			float posZ = GetComponent<Rigidbody>().position.z;
			// Z returns to min_z in both game types.
			if (min_z < posZ) {
				posZ -= tSpeed_H * Time.fixedDeltaTime;
				if(posZ <= min_z)
					posZ = min_z;
				else
					quit = false;
			}

			GetComponent<Rigidbody>().MovePosition(
				new Vector3(posX,
				            GetComponent<Rigidbody>().position.y,
							posZ
				            )
				);
			
			if (quit) {
				gGameManager.SetGameState(100);
			}
			
			break;
		case "open":
			// The pegs widen by 0.1 per second, or 0.4 with fast-forward. Going from 0.1 to 1
			// takes 9 or 2.25 seconds, and the clamp then reports state 10.
			float aperture = 0.1f;
			if (gGameManager.bt_FF_state >= 1)
				aperture *= 4;

			Vector3 tempScale2 = pegs.transform.localScale;
			tempScale2.x += aperture * Time.fixedDeltaTime;

			pegs.transform.localScale = tempScale2;
			
			if (1 <= tempScale2.x) {
				tempScale2.x = 1;
				pegs.transform.localScale = tempScale2;
				
				gGameManager.SetGameState(10);
			}
			break;
		}
		
		// cable stuff
		shaft.transform.position = neck.transform.position;
		// The cable hangs from the neck, and its Y scale is (60 - y) / 60. For example, a neck at
		// y = 30 gives 0.5 and one at y = 0 gives 1, so the cable lengthens as the neck drops.
		float cableDiff = 60 - shaft.transform.position.y;
		cableDiff /= 60;
		Vector3 shaftScale = shaft.transform.localScale;
		shaftScale.y = cableDiff;
		shaft.transform.localScale = shaftScale;
	}
	
	
	/// <summary>
	/// Pegs stop detecting collisions and the arms become kinematic before the teleport, so the
	/// parts cannot push each other or nearby objects during the jump. Every part is then placed
	/// relative to thePosition, with the arms 3 units to each side. Rotations and velocities are
	/// cleared, and both hinges get the initial spring strength.
	/// </summary>
	private void InitPosition(Vector3 thePosition){
		//
		pegs.GetComponent<Rigidbody>().detectCollisions = false;
		arm_L.GetComponent<Rigidbody> ().isKinematic = true;
		arm_R.GetComponent<Rigidbody> ().isKinematic = true;
		
		GetComponent<Rigidbody>().position = thePosition;
		neck.GetComponent<Rigidbody>().position = thePosition + new Vector3(0, -dist_neck, 0);
		pegs.GetComponent<Rigidbody>().position = thePosition + new Vector3(0, -dist_neck, 0);
		arm_L.GetComponent<Rigidbody>().position = thePosition + new Vector3(-3, -dist_arms, 0);
		arm_R.GetComponent<Rigidbody>().position = thePosition + new Vector3(3, -dist_arms, 0);
		GetComponent<Rigidbody>().rotation = Quaternion.identity;
		neck.GetComponent<Rigidbody>().rotation = Quaternion.identity;
		pegs.GetComponent<Rigidbody>().rotation = Quaternion.identity;
		arm_L.GetComponent<Rigidbody>().rotation = Quaternion.identity;
		arm_R.GetComponent<Rigidbody>().rotation = Quaternion.identity;
		
		pegs.GetComponent<Rigidbody>().detectCollisions = true;
		arm_L.GetComponent<Rigidbody> ().isKinematic = false;
		arm_R.GetComponent<Rigidbody> ().isKinematic = false;
		
		neck.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
		pegs.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
		arm_L.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
		arm_R.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
		neck.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
		pegs.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
		arm_L.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
		arm_R.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);

		//
		JointSpring tempLSpring = arm_L.GetComponent<Rigidbody>().GetComponent<HingeJoint>().spring;
		// JointSpring is a struct and HingeJoint.spring returns a copy, so the copy is edited and
		// assigned back.
		tempLSpring.spring = gValueHolder.GetInitialSpringValue ();
		arm_L.GetComponent<Rigidbody>().GetComponent<HingeJoint>().spring = tempLSpring;
		//
		JointSpring tempRSpring = arm_R.GetComponent<Rigidbody>().GetComponent<HingeJoint>().spring;
		tempRSpring.spring = gValueHolder.GetInitialSpringValue ();
		arm_R.GetComponent<Rigidbody>().GetComponent<HingeJoint>().spring = tempRSpring;
	}
	
	/// <summary>
	/// The mode is stored before setup runs, so the next FixedUpdate step already follows the new
	/// mode.
	/// </summary>
	public void SetOperation(string theOperation){
		mode_function = theOperation;

		switch (mode_function)
		{
		case "idol":
			break;
		case "ready":
			// Same start-corner placement as Reset, but the mode stays "ready".
			float tempV = max_x;
			if (gValueHolder.gameType == 1) {
				tempV *= -1;	
			}
			InitPosition(new Vector3(tempV, defaultY, min_z));

			break;
		case "goX":
			break;
		case "stopX":
			break;
		case "goZ":
			break;
		case "down":
			// release gravity/rigidbody, rigidbody constraint
			GetComponent<Rigidbody> ().isKinematic = false;
			// While falling, the body may only move along Y and cannot rotate, and the neck may
			// only move along Y. Zeroing every velocity keeps leftover travel motion out of the
			// drop.
			GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			neck.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
			
			// stop any movements
			GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
			GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
			neck.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
			neck.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
			arm_L.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
			arm_L.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
			arm_R.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
			arm_R.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
			pegs.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
			pegs.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
			break;
		case "catch":
			// no need to cease the fall
			GetComponent<Rigidbody> ().isKinematic = true;
			neck.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
			break;
		case "up":
			break;
		case "return":
			//release rigidbody constraint
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			
			//set the spring value back to default
			float springPower = gValueHolder.GetMovingSpringValue ();
			
			JointSpring tempLSpring = arm_L.GetComponent<Rigidbody>().GetComponent<HingeJoint>().spring;
			tempLSpring.spring = springPower;
			arm_L.GetComponent<Rigidbody>().GetComponent<HingeJoint>().spring = tempLSpring;
			
			JointSpring tempRSpring = arm_R.GetComponent<Rigidbody>().GetComponent<HingeJoint>().spring;
			tempRSpring.spring = springPower;
			arm_R.GetComponent<Rigidbody>().GetComponent<HingeJoint>().spring = tempRSpring;
			break;
		case "open":
			break;
		}
	}
}
