/*
 * Flies and walks a dragon rigidbody from cross-platform input and keeps its animation in step.
 * Once per frame, Update reads the Horizontal, Vertical and LiftAxis axes and builds them up into
 * the hMove tilt vector and the FlyForce lift value, then calls Animate. FixedUpdate turns those
 * values into lift, thrust, yaw torque and a tilt pose on DragonModel, or into ground walking. The
 * isFlaying and isLanding flags choose between air and ground handling, and trigger contacts with
 * tagged ground, mountain and water objects switch them. Die sets the death animation; in the air
 * it also enables gravity and sets isDead, which stops FixedUpdate from applying forces.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class DragonController : MonoBehaviour
{
	public float TurnForce =3f;
	public float ForwardForce =10f;
	public float ForwardTiltForce =20f;
	public float TurnTiltForce =30f;

	public float EffectiveHeight =100f;
	public Rigidbody DragonModel;
	public DragonAnimationCotroller ModelAnimationController;

	public float turnTiltForcePercent =1.5f;
	public float turnForcePercent  = 1.3f;
	public float GlideChangeValue = 15f;
	public float UpperForce = 100f;
	public float LowerForce = -10f;
	public float middleForce = 30f;
	/// <summary>
	/// Smoothed yaw factor, carried between physics steps by MoveProcess.
	/// </summary>
	float hTurn;
	/// <summary>
	/// Accumulated tilt input: x is turning in [-1,1] and y is forward pitch in [-2,1].
	/// </summary>
	Vector2 hMove = Vector2.zero;
	/// <summary>
	/// Smoothed pitch and roll angles in degrees, written by TiltProcess.
	/// </summary>
	Vector2 hTilt= Vector2.zero;

	public float speed = 3.0f;
	public float rotateSpeed = 3.0f;

	public float topWalkSpeed;

	bool isFlaying;
	bool isLanding;

	CharacterController controller;
	Collider[] enemyCollider;

	public Collider flyCollider;
	public float FlyForce;
	public bool IsFlaying
	{
		get{return isFlaying;}
	}

	public bool IsLanding
	{
		get{ return isLanding; }
	}

	[HideInInspector]
	public bool IsOnGround;

	Vector3 MoveVelocity = Vector3.zero;

	public bool isDead;

	float walkSpeed;

	bool JustOnceForTutorial;
	bool justForOnceTimerTutorial;

	Joystick joystick;
	float tutorialTimer =1;
	void Awake(){
	}

	// Use this for initialization
	void Start () {

		joystick = FindObjectOfType<Joystick>();

		this.isFlaying = true;
		this.isLanding = false;
		FlyForce = 20f;
		Animate ();
		controller = GetComponent<CharacterController> ();
	}

	/// <summary>
	/// True while flying with no lift input; Update then nudges FlyForce by 1 per frame.
	/// </summary>
	bool isStable= false;
	float stable_yPos;

	void Update ()
	{

		float tiltAroundZ = 0;
		float tiltAroundX = 0;




		// By default each hMove axis drifts back toward zero at one unit per second; the key
		// checks below overwrite these values.
		if(hMove .y > 0)
			tiltAroundZ =  -Time.deltaTime;
		
		else if(hMove .y < 0)
			tiltAroundZ =   Time.deltaTime ;


		if( hMove.x > 0 )
			tiltAroundX = - Time.deltaTime ;
		
		else if(hMove .x < 0 )
			tiltAroundX = + Time.deltaTime ;
		
		

		float hor = CrossPlatformInputManager.GetAxis("Horizontal");
		float ver = CrossPlatformInputManager.GetAxis("Vertical");



		// Holding lift adds 2 per frame up to UpperForce, so the start value 20 reaches 100 in 40
		// frames.
		if( CrossPlatformInputManager.GetAxis("LiftAxis") > 0.5)
		{
			isStable = false;
			if(FlyForce < UpperForce)
				FlyForce+=2;
			isFlaying = true;
			isLanding = false;
		}
		else if(CrossPlatformInputManager.GetAxis("LiftAxis") < -0.5 && isLanding ==false){
			isStable = false;
			FlyForce-=1;

			if(FlyForce< LowerForce)
				FlyForce = LowerForce;
		}



		// In the air, forward input grows hMove.y by one unit per second and back input shrinks it
		// twice as fast.
		if(ver > 0.5f)
		{
			if(isLanding == false)
				tiltAroundZ = Time.deltaTime;
			else
				Move(Vector3.forward  , Vector3.zero,   new Vector3(this.transform.forward.x * topWalkSpeed, DragonModel.velocity.y, this.transform.forward.z * topWalkSpeed) );
		}
		if(ver < -0.5f)
		{
			if(isLanding == false)
				tiltAroundZ = - Time.deltaTime*2;
			else
				Move(Vector3.back,Vector3.zero, new Vector3(this.transform.forward.x * topWalkSpeed, DragonModel.velocity.y, this.transform.forward.z * topWalkSpeed) );
		}
		if(hor > 0.5f)
		{
			// With forward input the turn goes through hMove.x and the tilt pose. Without it,
			// torque is applied directly and weakens as hMove.y grows: at turnForcePercent 1.3 and
			// hMove.y 1 the factor is 0.3.
			if(ver >0 && isLanding == false )
				tiltAroundX = Time.deltaTime*2  ;
			else if(isLanding)
				Move(Vector3.zero , Vector3.up,  Vector3.zero);
			else{
				float tun = (turnForcePercent - Mathf.Abs(hMove.y));
				DragonModel.AddRelativeTorque(  0, tun * DragonModel.mass , 0 );
		
			}

		}

		if(hor < -0.5f)
		{
			if(ver >0 && isLanding == false )
				tiltAroundX = - Time.deltaTime*2  ;
			else if(isLanding)
				Move(Vector3.zero , Vector3.down,  Vector3.zero);
			else{
				float tun = - (turnForcePercent - Mathf.Abs(hMove.y));
				DragonModel.AddRelativeTorque(  0, tun *DragonModel.mass , 0 );
			}

		}

		// Compares against last frame's height: a rise lowers FlyForce by 1, while a fall or no
		// change raises it, which damps vertical drift.
		if (isStable) {


		
				if (stable_yPos < this.transform.position.y) {
					FlyForce -= 1;
				} else {
					FlyForce += 1;
				}


		
		}



		hMove.x += tiltAroundX;
		hMove.x = Mathf.Clamp( hMove.x,-1f,1f );

		//Z
		hMove.y += tiltAroundZ;
		hMove.y = Mathf.Clamp( hMove.y, -2f , 1f );
		// This runs after the check above, so on the first still frame isStable only becomes true
		// and stable_yPos is recorded below; adjustment starts the next frame.
		constantFlyForce ();
		Animate ();

		if (isStable)
			stable_yPos = this.transform.position.y;
			
		

	}

	/// <summary>
	/// Enters stable mode only when LiftAxis is exactly zero in flight, and zeroes FlyForce while
	/// grounded so no lift builds up.
	/// </summary>
	void constantFlyForce()
	{
		if (CrossPlatformInputManager.GetAxis ("LiftAxis") == 0 && this.isFlaying == true && isLanding ==false) {

			if (isStable == false)
				isStable = true;


		} else if (isFlaying == false && isLanding == true)
			FlyForce = 0;
	}

	void FixedUpdate ()
	{
		if(isDead == false){			

			// Ground walking is suppressed while the landBreath bool is raised.
			if (this.isFlaying == false && this.isLanding == true && ModelAnimationController.DragonAnimatior.GetBool ("landBreath") == false) {
				characterWalk ();
			}


			LiftProcess ();
			MoveProcess ();
			TiltProcess();

		}
	}

	void OnTriggerEnter(Collider other)
	{
		// Only a flying dragon reacts. After a flying death it switches to the fall animation;
		// otherwise it lands, stops and shows the ground animation.
		if(other.gameObject.tag == "groundtag" || other.gameObject.tag =="CastleGround")
		{
			if(isFlaying == true){
				if (ModelAnimationController.DragonAnimatior.GetBool ("flyingDeath")) {
					ModelAnimationController.DragonAimation = DragonAnimationCotroller.AnimStates.fallToGround;
					ModelAnimationController.ChnageAnimation ();
				} else {
					IsOnGround = true;
					this.isFlaying = false;
					this.isLanding = true;
					DragonModel.velocity = Vector3.zero;
					this.transform.Rotate (Vector3.zero);
					Animate ();
				}
			}
		}

		// Mountains switch to ground handling without stopping the body or setting IsOnGround.
		if (other.gameObject.tag == "mountain") {

			isFlaying = false;
			this.isLanding = true;
		}
		// Water forces flight and resets FlyForce to its start value of 20.
		if (other.gameObject.tag == "WaterPatch") {
			
			isFlaying = true;
			isLanding = false;
			IsOnGround = false;
			FlyForce = 20f;
			Animate ();
		}

	}

	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == "groundtag" || other.gameObject.tag =="CastleGround")
		{
			IsOnGround = false; 
		}
		// Leaving a mountain or water likewise restores flight with FlyForce 20.
		if (other.gameObject.tag == "mountain" || other.gameObject.tag == "WaterPatch") {
			isFlaying = true;
			isLanding = false;
			IsOnGround = false;
			FlyForce = 20f;
			Animate ();
		}
	}

	/// <summary>
	/// Hides every target marker, then shows the TargetPrefab child on each enemytag collider
	/// within 60 units, the same radius that OnDrawGizmosSelected draws.
	/// </summary>
	void checkEnemy()
	{
		GameObject[] targetFountain = GameObject.FindGameObjectsWithTag("target");
		foreach (GameObject target in targetFountain)
		{
			target.SetActive(false);
		}
	    enemyCollider = Physics.OverlapSphere(gameObject.transform.position, 60f);

		foreach(Collider col in enemyCollider)
		{
			if(col.tag == "enemytag" && col.transform.FindChild("TargetPrefab"))
			{
				col.transform.FindChild("TargetPrefab").gameObject.SetActive(true);
			}
		}
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, 60);
	}

	void Move(Vector3 forceDirection, Vector3 angleDirection, Vector3 velocity)
	{
	}

	/// <summary>
	/// Per physics step, yaw turns by Horizontal times rotateSpeed degrees. With default fields,
	/// full Vertical gives a forward force of 3*10/8 = 3.75 times mass, and negative Vertical
	/// pushes backward.
	/// </summary>
	void characterWalk()
	{
		this.transform.Rotate(0, CrossPlatformInputManager.GetAxis("Horizontal") * rotateSpeed, 0);
		
		
		
		Vector3 forwards = this.transform.TransformDirection(Vector3.forward);	
		float curSpeed = speed  * CrossPlatformInputManager.GetAxis("Vertical"); 
		DragonModel.AddRelativeForce( Vector3.forward * curSpeed  * ForwardForce * DragonModel.mass/8 );
	}

	void MoveProcess()
	{
		// Full turn input gives 3 when hMove.y is zero or less, but at hMove.y 1 the lerp reaches
		// 1*(1.5-1), so only 1.5: turning weakens at full forward speed. This local float hides
		// the hTilt field.
		float hTilt = TurnForce * Mathf.Lerp(hMove.x,
		                                     hMove.x * (turnTiltForcePercent - Mathf.Abs(hMove.y)), // Turning on Air when moving fast
		                                     Mathf.Max(0f, hMove.y));

		// With a 0.02 s fixed step and TurnForce 3, hTurn moves 6% of the way to its target each
		// step.
		hTurn = Mathf.Lerp (hTurn, 							
		                    hTilt, Time.fixedDeltaTime * TurnForce);

		DragonModel.AddRelativeTorque(0, hTurn * DragonModel.mass, 0 );

		// Thrust is applied only for positive hMove.y; a backward tilt gives none.
		DragonModel.AddRelativeForce(Vector3.forward *  Mathf.Max(0, hMove.y * ForwardForce * DragonModel.mass));
	}

	void LiftProcess()
	{
	
		
			// Lift fades linearly with height. At y 50 with EffectiveHeight 100 the coefficient is
			// 0.5, so FlyForce 20 gives 10 times mass; at or above 100 it is zero.
			float liftPowerCoef = 1 - Mathf.Clamp(DragonModel.transform.position.y / EffectiveHeight, 0f, 1f);
			liftPowerCoef = Mathf.Lerp(0f, FlyForce, liftPowerCoef) * DragonModel.mass;
			DragonModel.AddRelativeForce( Vector3.up*  liftPowerCoef );

	
	
	}

	void TiltProcess()
	{
		// In FixedUpdate, Time.deltaTime equals the fixed step, so each angle eases toward its
		// target; for example, hMove.y 1 eases pitch toward 20 degrees.
		hTilt.x = Mathf.Lerp(hTilt.x, hMove.x * TurnTiltForce, Time.deltaTime);
		hTilt.y = Mathf.Lerp(hTilt.y, hMove.y * ForwardTiltForce, Time.deltaTime);
		// Overwrites pitch and roll directly each step and keeps only the physics-driven yaw.
		DragonModel.transform.localRotation = Quaternion.Euler(hTilt.y,	// X - Turn around flying Direction
		                                                       DragonModel.transform.localEulerAngles.y, 	    // Y - Turn around Steer
		                                                       - hTilt.x);  	// Z - Tilting around flying Direction

	}

	void Animate ()
	{
		ModelAnimationController.resetAllstates ();
		// && binds tighter than ||, so any nonzero LiftAxis selects fly, even on the ground. A
		// flying speed of exactly GlideChangeValue matches neither fly nor gliding and falls
		// through to takeoff. If no branch matches, the previous state is reapplied.
		if (DragonModel.velocity.magnitude >= 1 && (DragonModel.velocity.magnitude < GlideChangeValue && isFlaying == true) || CrossPlatformInputManager.GetAxis ("LiftAxis") != 0) {
			this.ModelAnimationController.DragonAimation = DragonAnimationCotroller.AnimStates.fly;
		}  else if (DragonModel.velocity.magnitude > GlideChangeValue  && isFlaying == true) {

			this.ModelAnimationController.DragonAimation = DragonAnimationCotroller.AnimStates.gliding;
		
		} else if (isFlaying == true && FlyForce > 0  && !isLanding) {
			this.ModelAnimationController.DragonAimation = DragonAnimationCotroller.AnimStates.takeoff;
	
		} else if (isFlaying == false && DragonModel.velocity.magnitude < 0.25f && isLanding) {
			this.ModelAnimationController.       DragonAimation = DragonAnimationCotroller.AnimStates.idle;
		}   else if (isFlaying == false && DragonModel.velocity.magnitude > 0 &&  isLanding ){
			this.ModelAnimationController.DragonAimation = DragonAnimationCotroller.AnimStates.walk;
		}
		ModelAnimationController.ChnageAnimation ();
	}

	public void Die()
	{
		

			// On the ground only the animation changes and physics keeps running. In the air,
			// gravity is enabled and isDead halts FixedUpdate; OnTriggerEnter later sees the
			// flyingDeath bool and plays fallToGround.
			if (IsLanding) {
				ModelAnimationController.DragonAimation = DragonAnimationCotroller.AnimStates.landDeath;
				ModelAnimationController.ChnageAnimation ();
			} else {
				ModelAnimationController.DragonAimation = DragonAnimationCotroller.AnimStates.flyingDeath;

				DragonModel.useGravity = true;
				isDead = true;
				ModelAnimationController.ChnageAnimation ();
			}
		
	}

	void ForTestingOnly()
	{
	
			Application.LoadLevel (Application.loadedLevel);
	
	}

	void OnCollisionEnter(Collision col)
	{
		
	}

	void ShakeEffect()
	{
	
		
	}

	public void throwFireBreatth()
	{
		
	}
}
