/*
 * Drives an AI car around a loop of waypoints taken from the children of pathGroup, and keeps its
 * brake light, engine pitch and particle effects in step with its speed. Start builds the waypoint
 * list, so it must run before the first Update. Each frame, while isControll is set, GetSteer
 * turns the front wheels and advances the waypoint index, the body is rotated toward the same
 * waypoint, and Move drives the rear wheels once LapTimer.overTime clears. currentSpeed is written
 * only by Move and read by EngineSound and the particle methods, so it keeps its last value while
 * Move is not running.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("CarPhys/AIScripts/AICarScript")]
public class AICarScript : MonoBehaviour
{
	public Vector3 centerOfMass;
	/// <summary>
	/// Holds Transforms in child order and is indexed by currentPathObj, which wraps back to 0
	/// after the last entry.
	/// </summary>
	public UnityScript.Lang.Array path;
	public Transform pathGroup;
	public float maxSteer=15.0f;
	public WheelCollider wheelFL;
	public WheelCollider wheelFR;
	public WheelCollider wheelRL;
	public WheelCollider wheelRR;
	public int currentPathObj=0;
	public float distFromPath=20f;
	public float maxTorque=50;
	public float currentSpeed;
	public float topSpeed=150;
	public float decellarationSpeed=10;
	public Renderer breakingMesh;
	public Material activeBreakLight;
	public bool isBreaking;
	public bool inSector;
	public bool isControll;
	/// <summary>
	/// Speed limits per gear, which must be in ascending order for EngineSound's search.
	/// </summary>
	public int[] gearRatio;
	/// <summary>
	/// These flags are static, so one value is shared by every AICarScript instance.
	/// </summary>
	public static bool collided1;
	public static bool collided2;
	public static bool collided3;
	
	public void Start()
	{
	     if(PlayerPrefs.GetString("SoundOn")=="True")
	       audio.Play();
         else
           audio.Pause(); 
		
		rigidbody.centerOfMass=centerOfMass;
		GetPath();
	}

	public void GetPath()
	{
		// GetComponentsInChildren also returns pathGroup's own Transform, so entry 0 is the group
		// object itself.
		Component[] pathTransform=pathGroup.GetComponentsInChildren(typeof(Transform));
		path=new UnityScript.Lang.Array();
		
		for(var i=0;i<pathTransform.Length;i++)
		{
			path.Add(pathTransform[i]);
		}
	}

	public void EngineSound()
	{
		// First, find range of sounds
		int gearNum=0;
		// Finds the first gear whose ratio exceeds currentSpeed, so gearRatio must be in ascending
		// order. At or above the last ratio it stays in the top gear.
		for(;gearNum<gearRatio.Length-1;gearNum++)
		{
			if(gearRatio[gearNum]>currentSpeed)
			{
				break;					
			}
		}

		float minVal=0;
		float maxVal=0;

		if(gearNum==0)
		minVal=0;
		else
		minVal=gearRatio[gearNum-1];
		
		maxVal=gearRatio[gearNum];
		
		// Calc it as float of current range defined by Gear min/max
		float enginePitch=((currentSpeed-minVal)/(maxVal-minVal))+1;
		
		//Set pitch to ratio of currentspeed and max speed for current gear
		if(PlayerPrefs.GetString("SoundOn")=="True")
			audio.pitch=enginePitch;
		else
		    audio.Pause(); 
	}	

	public void Update()
	{
		if(isControll) 
        {
		// get the steering angle
		GetSteer();
		
		Transform path_obj=path[currentPathObj] as Transform;
		
		//Special Steering
		var relPos = transform.InverseTransformPoint(path_obj.position);
		// Converts the waypoint's local x/z offset into a yaw angle in degrees, where positive
		// means the waypoint is to the right.
		var angle = Mathf.Atan2(relPos.x, relPos.z) * 180 / Mathf.PI;
		var steerVec= new Vector3(0, angle, 0);
		// Scaling by deltaTime turns the body by the angle's value per second. A 30° error at 0.02
		// s per frame turns 0.6° this frame, so the turn slows as the heading lines up.
		var dir=Quaternion.Euler(steerVec*Time.deltaTime);
		rigidbody.MoveRotation(rigidbody.rotation*dir);
		
		if(!LapTimer.overTime)
		 Move();
	   }

		// Runs after Move, so an active brake overrides the drive torque Move just set.
		BreakingEffect();
		EngineSound();
		if(gameObject.tag=="Quad-1")
		 getParticalSystem1();
		
		if(gameObject.tag=="Quad-2")
		{
		  getParticalSystem2();
		}

		if(gameObject.tag=="Quad-3")
		{
		  getParticalSystem3();
		}
	}

	public void GetSteer()
	{
		Transform path_obj=path[currentPathObj] as Transform;
		
		Vector3 relativevector = transform.InverseTransformPoint(path_obj.position);
		// x divided by the distance lies in [-1, 1], which keeps steer within ±maxSteer. A
		// waypoint at local (5, 0, 12), at distance 13, gives 15·5/13 ≈ 5.8°.
		float steer=maxSteer * (relativevector.x / relativevector.magnitude);
		
		//Apply Steering to WheelColliders
		wheelFL.steerAngle=steer;
		wheelFR.steerAngle=steer;
		
		//Go to the next waypoint
		if(relativevector.magnitude<=distFromPath)
		{
			currentPathObj++;
		}
		
		// Wraps the index so the car loops the path without stopping.
		if(currentPathObj>=path.length)
		{
			currentPathObj=0;
		}
	}	

	public void Move()
	{
		// Derives speed from the rear-left wheel only. With radius 0.5 and 500 rpm,
		// 6·0.5·500·60/1000 gives 90.
		currentSpeed=6*wheelRL.radius*wheelRL.rpm*60/1000;
		currentSpeed=Mathf.Round(currentSpeed);
		// While inSector is set, neither branch changes the wheel torques, so they keep their last
		// values.
		if(currentSpeed<=topSpeed && !inSector)
		{
			//Apply Drive Force to Wheels
			wheelRL.motorTorque=maxTorque;
			wheelRR.motorTorque=maxTorque;
			wheelRL.brakeTorque=0;
			wheelRR.brakeTorque=0;
		}
		else
		{
			if(!inSector)
			{
			//Slow Speed to topSpeed
			wheelRL.motorTorque=0;
			wheelRR.motorTorque=0;
			// Above topSpeed the motor is cut and the brakes pull speed back down, and the next
			// frame at or below the limit releases them.
			wheelRL.brakeTorque = decellarationSpeed;
			wheelRR.brakeTorque = decellarationSpeed;
			}
		}
	}

	public void BreakingEffect()
	{
		if(isBreaking)
		{
			wheelRL.motorTorque=0;
			wheelRR.motorTorque=0;
			wheelRL.brakeTorque = decellarationSpeed;
			wheelRR.brakeTorque = decellarationSpeed;
			// Only switches the light on; nothing in this class puts the old material back.
			breakingMesh.material=activeBreakLight;
		}
	}
	
	public void getParticalSystem1()
	{
	
     // Expects four children named partical1 to partical4 with ParticleEmitter components.
     Transform newChild1=transform.Find("partical1");
	 ParticleEmitter partSys1=(ParticleEmitter)newChild1.GetComponent(typeof(ParticleEmitter));

	 Transform newChild2=transform.Find("partical2");
	 ParticleEmitter partSys2=(ParticleEmitter)newChild2.GetComponent(typeof(ParticleEmitter));

	 Transform newChild3=transform.Find("partical3");
	 ParticleEmitter partSys3=(ParticleEmitter)newChild3.GetComponent(typeof(ParticleEmitter));

	 Transform newChild4=transform.Find("partical4");
	 ParticleEmitter partSys4=(ParticleEmitter)newChild4.GetComponent(typeof(ParticleEmitter));
     if(!collided1)
     {
     // Emission follows speed, so 90 speed gives 81 particles at most.
     partSys1.maxEmission = currentSpeed*0.9f;
     partSys2.maxEmission = currentSpeed*0.9f;
     partSys3.maxEmission = currentSpeed*0.9f;
     partSys4.maxEmission = currentSpeed*0.9f;
     }
     else
     {
       if(gameObject.tag=="Quad-1")
       {
     partSys1.maxEmission = 0;
     partSys2.maxEmission = 0;
     partSys3.maxEmission = 0;
     partSys4.maxEmission = 0;
       }
     }
	}
	
	public void  getParticalSystem2()
	{
	    Transform newChild1=transform.Find("partical1");
	 ParticleEmitter partSys1=(ParticleEmitter)newChild1.GetComponent(typeof(ParticleEmitter));

	 Transform newChild2=transform.Find("partical2");
	 ParticleEmitter partSys2=(ParticleEmitter)newChild2.GetComponent(typeof(ParticleEmitter));

	 Transform newChild3=transform.Find("partical3");
	 ParticleEmitter partSys3=(ParticleEmitter)newChild3.GetComponent(typeof(ParticleEmitter));

	 Transform newChild4=transform.Find("partical4");
	 ParticleEmitter partSys4=(ParticleEmitter)newChild4.GetComponent(typeof(ParticleEmitter));
     if(!collided2)
     {
     partSys1.maxEmission = currentSpeed*0.9f;
     partSys2.maxEmission = currentSpeed*0.9f;
     partSys3.maxEmission = currentSpeed*0.9f;
     partSys4.maxEmission = currentSpeed*0.9f;
     }
     else
     {
       if(gameObject.tag=="Quad-2")
       {
     partSys1.maxEmission = 0;
     partSys2.maxEmission = 0;
     partSys3.maxEmission = 0;
     partSys4.maxEmission = 0;
       }
     }
	}
	

	public void  getParticalSystem3()
	{
	    Transform newChild1=transform.Find("partical1");
	 ParticleEmitter partSys1=(ParticleEmitter)newChild1.GetComponent(typeof(ParticleEmitter));

	 Transform newChild2=transform.Find("partical2");
	 ParticleEmitter partSys2=(ParticleEmitter)newChild2.GetComponent(typeof(ParticleEmitter));

	 Transform newChild3=transform.Find("partical3");
	 ParticleEmitter partSys3=(ParticleEmitter)newChild3.GetComponent(typeof(ParticleEmitter));

	 Transform newChild4=transform.Find("partical4");
	 ParticleEmitter partSys4=(ParticleEmitter)newChild4.GetComponent(typeof(ParticleEmitter));
     if(!collided3)
     {
     partSys1.maxEmission = currentSpeed*0.9f;
     partSys2.maxEmission = currentSpeed*0.9f;
     partSys3.maxEmission = currentSpeed*0.9f;
     partSys4.maxEmission = currentSpeed*0.9f;
     }
     else
     {
       if(gameObject.tag=="Quad-3")
       {
     partSys1.maxEmission = 0;
     partSys2.maxEmission = 0;
     partSys3.maxEmission = 0;
     partSys4.maxEmission = 0;
       }
     }
	}
}
