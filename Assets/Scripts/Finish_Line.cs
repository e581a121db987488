/*
 * Records a race run as the car touches tagged objects: checkpoints are stored as a
 * comma-separated name list in PlayerPrefs, and the finish line accepts the lap only when
 * checkpoints 1, 2 and 3 are all in that list. Accepting the lap saves the best time, sets the
 * LapTimer end flags and shows an ad. Integer-named markers are compared in sequence to detect
 * driving the wrong way, and a repeating timer blinks that warning. Trigger and collision contacts
 * run the same checks.
 */
using UnityEngine;
using System.Collections;

public class Finish_Line : MonoBehaviour {
	/// <summary>
	/// PlayerPrefs key whose value lists the checkpoint names reached this run, for example
	/// "1,3,2".
	/// </summary>
	private string key = "Check_Point";
	
	/// <summary>
	/// Numbers of the latest and previous wrong-way markers reached; static, so they are shared by
	/// all instances.
	/// </summary>
	public static int currentpoint = 1;
	public static int prepoint = 1;
    public GUIText notificationMassage;
    public GUIText wrongMassage;
    private int blickCounter;
    private string wrongMsg=string.Empty;

	void Start () {
		
		// Clearing the stored list means checkpoints from an earlier run never count toward this
		// lap.
		PlayerPrefs.SetString (key, string.Empty);
        PlayerPrefs.SetString("start", string.Empty);
		currentpoint = 1;
		prepoint = 1;
        // Starts at once and repeats every 0.3 s until the object is destroyed.
        InvokeRepeating("blickWrongText", 0f, 0.3f);
	}
	void OnTriggerEnter(Collider col) {
        if (col.gameObject.name == "Start")
        {
            PlayerPrefs.SetString("start", "1");

        }
        if (col.gameObject.tag == "Finish")
        {
            string checkPoints = PlayerPrefs.GetString(key);
         
            // Splitting an empty string gives one empty element, so a fresh run's list contains
            // none of "1", "2" or "3".
            string[] _split = checkPoints.Split(new char[] { ',' });
            ArrayList checkPointList = new ArrayList(_split);
        
            // Only membership is tested, so checkpoints reached in any order complete the lap.
            if (checkPointList.Contains("1") && checkPointList.Contains("2") && checkPointList.Contains("3"))
            {
                int bestTime = PlayerPrefs.GetInt("time", 0);
                // A stored 0 means no best time yet. Example: best 85, lap 80 saves 80; lap 90
                // keeps 85.
                if (LapTimer.totTime <= bestTime || bestTime == 0)
                {
                    PlayerPrefs.SetInt("time", LapTimer.totTime);
                }
                LapTimer.overTime = true;
                LapTimer.isLevelComp = true; 
                AdsManager.ShowAd();
          
            }
            else
            {
                notificationMassage.text ="";
                Invoke("removeMassage", 1.0f);
            }
        }
        if (col.gameObject.tag == "CheckPoint")
        {
   
            string checkPoints = PlayerPrefs.GetString(key);
            string[] _split = checkPoints.Split(new char[] { ',' });
            ArrayList checkPointList = new ArrayList(_split);
            // The first name starts the list and later names are appended only if absent, so
            // passing checkpoint 2 again leaves "1,2" unchanged.
            if (checkPoints == string.Empty || checkPoints == null)
            {
                checkPoints = col.gameObject.name;
            }
            else
            {
                if (!checkPointList.Contains(col.gameObject.name))
                {
                    checkPoints = checkPoints + "," + col.gameObject.name;
                }
            }


            PlayerPrefs.SetString(key, checkPoints);
            notificationMassage.text = col.gameObject.name + " Check Point";
            Invoke("removeMassage", 1.0f);
        }
        if (col.gameObject.tag == "wrongpathcheck") { 
				// Markers must be named with integers, or int.Parse throws a FormatException.
				currentpoint = int.Parse (col.gameObject.name);
				// Markers run 1 to 54 around the track, so moving from 54 to 1 is forward and
				// clears the warning.
				if (prepoint == 54 && currentpoint == 1) {
					prepoint = currentpoint;
                    wrongMsg = "";
					return ;
				}
				else if(currentpoint < prepoint) {
                    wrongMsg = "Wrong Side..";
				}
				else
				{
                    wrongMsg = "";
				}
				// Moving from 1, or from 0, back to 54 is the backward wrap and also sets the
				// warning.
				if (currentpoint == 54)
				{
					if(prepoint == 1 || prepoint == 0)
					{
                        wrongMsg = "Wrong Side..";
					}
				}
		
			prepoint = currentpoint;
		}
	}
    private void removeMassage()
    {
        notificationMassage.text = "";
    }
    private void blickWrongText()
    {
        // Even ticks show the message and odd ticks blank it, so it blinks with a 0.6 s cycle.
        if (this.blickCounter % 2 == 0)
        {
            wrongMassage.text =wrongMsg;
        }
        else
        {
            wrongMassage.text = "";
        }
        this.blickCounter++;
    }
	/// <summary>
	/// Mirrors OnTriggerEnter for solid colliders, except that touching Start clears the start flag
	/// instead of setting it.
	/// </summary>
	void OnCollisionEnter(Collision col) {
        if (col.gameObject.name == "Start")
        {
            PlayerPrefs.SetString("start", "");
          
        }
		if(col.gameObject.tag=="Finish")
		{
            string checkPoints = PlayerPrefs.GetString(key);
			string[] _split = checkPoints.Split(new char[]{','});
			ArrayList checkPointList =new ArrayList(_split);
          
            if (checkPointList.Contains("1") && checkPointList.Contains("2") && checkPointList.Contains("3"))
            {
                int bestTime = PlayerPrefs.GetInt("time",0);


                if (LapTimer.totTime <= bestTime || bestTime==0)
                {
                    PlayerPrefs.SetInt("time", LapTimer.totTime);
                }
               
                AdsManager.ShowAd();
                LapTimer.overTime = true;
                LapTimer.isLevelComp = true;
              
            }
            else
            {
                notificationMassage.text = "";
                Invoke("removeMassage", 1.0f);
            }
			Debug.Log(checkPoints);
		}
        if (col.gameObject.tag == "CheckPoint")
        {
    
			string checkPoints = PlayerPrefs.GetString(key);
			string[] _split = checkPoints.Split(new char[]{','});
			ArrayList checkPointList =new ArrayList(_split);
			if(checkPoints==string.Empty || checkPoints== null)
			{
                checkPoints = col.gameObject.name;
			}
			else
			{
				if(!checkPointList.Contains(col.gameObject.name))
				{
                    checkPoints = checkPoints + "," + col.gameObject.name;
				}
			}
           
			
            PlayerPrefs.SetString(key, checkPoints);
            notificationMassage.text = col.gameObject.name + " Completed";
            Invoke("removeMassage", 1.0f);
		}
        // Same wrong-way check as the trigger path, with the marker pair also written to the log.
        if (col.gameObject.tag == "wrongpathcheck")
        {
          
			currentpoint = int.Parse (col.gameObject.name);
            Debug.Log(currentpoint + " , " + prepoint);
			if (prepoint == 54 && currentpoint == 1) {
				prepoint = currentpoint;
                wrongMsg = "";
				return ;
			}
			else if(currentpoint < prepoint) {
                wrongMsg = "Wrong Side..";
			}
			else
			{
                wrongMsg = "";
			}
			if (currentpoint == 54)
			{
				if(prepoint == 1 || prepoint == 0)
				{
                    wrongMsg = "Wrong Side..";
				}
			}
		
			prepoint = currentpoint;
		}
	}
}
