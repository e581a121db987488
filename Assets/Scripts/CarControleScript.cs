using UnityEngine;

/// <summary>
/// The player's car control. TochScript sets braked from the Y key and the Brake button; it is read
/// and cleared every frame, so the rear wheels brake while it is set again.
/// </summary>
public class CarControleScript : MonoBehaviour
{
	public WheelCollider wheelRL;
	public WheelCollider wheelRR;
	public float brakeTorque=100;
	public bool braked;

	public void Update()
	{
		wheelRL.brakeTorque=braked ? brakeTorque : 0;
		wheelRR.brakeTorque=wheelRL.brakeTorque;
		braked=false;
	}
}
