/*
 * Tracks whether the object tagged Player, or any of three objects named driverCollider1,
 * driverCollider2 and driverCollider3, is inside this trigger volume, exposing the answer as
 * static flags that other scripts can read; entering or staying sets the matching flag and leaving
 * clears it.
 */
using UnityEngine;

public class BridgeCollider : MonoBehaviour {
	/// <summary>
	/// Static, so every BridgeCollider instance reads and writes this one value; an exit from any
	/// instance clears it.
	/// </summary>
	public static bool collided;

	void Start () {

	}
	
	void Update () {
	}
	void OnTriggerEnter(Collider other){

		if (other.gameObject.tag=="Player") {
			collided=true;
		}
		if(other.gameObject.name=="driverCollider1"){
			AICarScript.collided1=true;
		}
		if(other.gameObject.name=="driverCollider2"){
			AICarScript.collided2=true;
		}
		if(other.gameObject.name=="driverCollider3"){
			AICarScript.collided3=true;
		}
	}
	void OnTriggerExit(Collider other){
		if (other.gameObject.tag=="Player") {
			collided=false;
		}
		if(other.gameObject.name=="driverCollider1"){
			AICarScript.collided1=false;
		}
		if(other.gameObject.name=="driverCollider2"){
			AICarScript.collided2=false;
		}
		if(other.gameObject.name=="driverCollider3"){
			AICarScript.collided3=false;
		}
	}
	/// <summary>
	/// Stay runs on each physics step while overlapping, so it sets the flags again if another
	/// instance's exit cleared them while the object is still inside.
	/// </summary>
	void OnTriggerStay(Collider other){
		if (other.gameObject.tag=="Player") {
			collided=true;
		}
		if(other.gameObject.name=="driverCollider1"){
			AICarScript.collided1=true;
		}
		if(other.gameObject.name=="driverCollider2"){
			AICarScript.collided2=true;
		}
		if(other.gameObject.name=="driverCollider3"){
			AICarScript.collided3=true;
		}
	}
}
