/*
 * Saves finishing times at a trigger: Start clears Player1 through Player4, then each tagged
 * racer's first entry stores the shared lap total under a key numbered by arrival order.
 */
using UnityEngine;

[System.Serializable]
public class OnFinishSaveTime : MonoBehaviour
{
	private int counter;

	/// <summary>
	/// One flag per racer, set true in the constructor and cleared on that racer's first entry, so
	/// later entries record nothing.
	/// </summary>
	private bool playOnce1;

	private bool playOnce2;

	private bool playOnce3;

	private bool playOnce4;

	public OnFinishSaveTime () {
		playOnce1 = true;
		playOnce2 = true;
		playOnce3 = true;
		playOnce4 = true;
	}

	public virtual void Start () {
		for (int i = 1; i <= 4; i++) {
			PlayerPrefs.SetInt(("Player" + i), 0);
		}
	}

	public virtual void Update () {
	}

	public virtual void OnTriggerEnter (Collider obj) {
		if (((obj.gameObject.tag == "Player") && playOnce1)) {
			if (GameObject.Find("Player")) {
				playOnce1 = false;
				counter ++;
				// Whichever racer arrives first fills Player1, and the fourth arrival fills
				// Player4.
				PlayerPrefs.SetInt(("Player" + counter), LapTimer.totTime);
			}
		} else if (((obj.gameObject.tag == "Quad-1") && playOnce2)) {
			if (GameObject.Find("John")) {
				playOnce2 = false;
				counter ++;
				PlayerPrefs.SetInt(("Player" + counter), LapTimer.totTime);
			}
		} else if (((obj.gameObject.tag == "Quad-2") && playOnce3)) {
			if (GameObject.Find("Peter")) {
				playOnce3 = false;
				counter ++;
				PlayerPrefs.SetInt(("Player" + counter), LapTimer.totTime);
			}
		} else if ((((obj.gameObject.tag == "Quad-3") && playOnce4) && GameObject.Find("Aron"))) {
			playOnce4 = false;
			counter ++;
			PlayerPrefs.SetInt(("Player" + counter), LapTimer.totTime);
		}
	}

	public virtual void Main () {
	}
}
