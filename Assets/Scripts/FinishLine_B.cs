/*
 * Records finishing times at a trigger: when a tagged racer enters, that racer's named object has
 * its rigidbody frozen, and the shared lap total is saved under a key numbered by finishing order.
 */
using UnityEngine;

[System.Serializable]
public class FinishLine_B : MonoBehaviour
{
	private int counter;

	public FinishLine_B () {
	}

	public virtual void Start () {
	}

	public virtual void Update () {
	}

	public virtual void OnTriggerEnter (Collider obj) {
		if ((obj.gameObject.tag == "Player")) {
			// A kinematic rigidbody marks a racer as already finished, so a second entry by the
			// same racer records nothing.
			if ((GameObject.Find("Player") && (!GameObject.Find("Player").rigidbody.isKinematic))) {
				GameObject.Find("Player").rigidbody.isKinematic = true;
				counter ++;
				// Keys follow arrival order, not racer identity: if John arrives first, his time
				// goes to Player1.
				PlayerPrefs.SetInt(("Player" + counter), LapTimer.totTime);
			}
		} else if ((obj.gameObject.tag == "Quad-1")) {
			if ((GameObject.Find("John") && (!GameObject.Find("John").rigidbody.isKinematic))) {
				GameObject.Find("John").rigidbody.isKinematic = true;
				counter ++;
				PlayerPrefs.SetInt(("Player" + counter), LapTimer.totTime);
			}
		} else if (((obj.gameObject.tag == "Quad-2") && GameObject.Find("Peter") && (!GameObject.Find("Peter").rigidbody.isKinematic))) {
			if (GameObject.Find("Peter")) {
				GameObject.Find("Peter").rigidbody.isKinematic = true;
				counter ++;
				PlayerPrefs.SetInt(("Player" + counter), LapTimer.totTime);
			}
		} else if ((((obj.gameObject.tag == "Quad-3") && GameObject.Find("Aron")) && (!GameObject.Find("Aron").rigidbody.isKinematic))) {
			GameObject.Find("Aron").rigidbody.isKinematic = true;
			counter ++;
			PlayerPrefs.SetInt(("Player" + counter), LapTimer.totTime);
		}
	}

	public virtual void Main () {
	}
}
