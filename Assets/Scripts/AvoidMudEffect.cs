/*
 * Logs the name of whatever object collides with this one; every other hook is empty.
 */
using UnityEngine;

[System.Serializable]
public class AvoidMudEffect : MonoBehaviour
{
	public AvoidMudEffect () {
	}

	public virtual void Start () {
	}

	public virtual void Update () {
	}

	public virtual void OnCollisionEnter (Collision obj) {
		Debug.Log(obj.gameObject.name);
	}

	public virtual void Main () {
	}
}
