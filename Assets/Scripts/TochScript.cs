/*
 * Sets the braked flag on the car control component of the root object, either while the Y key is
 * held or when the on-screen Brake button is clicked; this script never clears the flag.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class TochScript : MonoBehaviour 
{
    public CarControleScript carScript;
    private CarControleNitro nitro;
    public Rect buttonBrake;
    public Rect buttonNitro;

	// Use this for initialization
	public virtual void Start () 
    {
        // The lookup goes through the root, so this script can sit on any child object of the car.
        carScript = (CarControleScript)transform.root.gameObject.GetComponent("CarControleScript");
        nitro = (CarControleNitro)transform.root.gameObject.GetComponent("CarControleNitro");
	}
	
	// Update is called once per frame
	public virtual void Update () 
    {
        if(Input.GetKey(KeyCode.Y))
            carScript.braked = true;
	}

    public virtual void OnGUI()
    {
        // GUI.Button returns true once per click.
        if (GUI.Button(buttonBrake, "Brake"))
            carScript.braked = true;
    }
}
