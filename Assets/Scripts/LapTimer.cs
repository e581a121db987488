/*
 * Runs the race start countdown, the race clock and the on-screen race HUD, sharing race state
 * with other scripts through static fields. Start resets the flags and launches countDownStart.
 * That coroutine advances counter once a second while OnGUI draws the matching start signal. When
 * the countdown ends it clears overTime, which lets AI cars drive, and starts startTimer, which
 * counts whole seconds into totTime. Update copies this state into UI texts, and when isLevelComp
 * is set it shows the result panel and sets timeScale to 0. OnEnable sets it back to 1.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

[Serializable]
public class LapTimer : MonoBehaviour {
	public GUISkin guiSkin;
	public float  timer=-1;
	public  float minute;
	
	
	private float SW=Screen.width;
	private float SH=Screen.height;
	
	private int counter=-1;
	private string minutes;
	private string seconds;
	private int hour1;
	private int min1;
	private int sec1;
	

	public static bool isLevelFailed;
	public static bool playOnce;
	public static bool isLevelComp ;
	public static int carSpeed;
	public static int totTime;
	public static string rank1=String.Empty;
	public static string rank2=String.Empty;
	public static string rank3=String.Empty;
	public static string rank4=String.Empty;
	
	public Texture signalTexture1;
	public Texture signalTexture2;
	public Texture signalTexture3;
	public Texture signalTexture4;
	
	
	
	public int oneI;
	private bool once=false;
	
	public static bool overTime;
	public static int currentPos=0;
	public static int prePos=0;
	public static int myPos=0;
	
	public static int pos1=0;
	public static int pos2=0;
	public static int pos3=0;
	public static string pos=String.Empty;
	
	public GameObject bike;
	
	public Canvas game_UI_Canvas;
	public Text gameTime;
	public Text playerPos;
	public Text rankTxt1;
	public Text rankTxt2;
	public Text rankTxt3;
	public Text rankTxt4;
	public Text bikeSpeed;
	
	public RectTransform  panel;
	
	public void OnEnable() {
     		Time.timeScale=1;
               }
	public void Start () 
	{
	   
	    playOnce=false;
	    totTime=0;
		isLevelFailed=false;
		overTime=true;
		isLevelComp=false;
		StartCoroutine(countDownStart());
		overTime=true;
	}
	
	
	public void Update ()
	{
	  
	  // playOnce makes this block run only once after the level completes.
	  if(isLevelComp && !playOnce) 
	   {
	   playOnce=true;
	   CancelInvoke("startTimer");
	   }
	  
	  if(totTime>0) 	  
	   gameTime.text=String.Empty+minutes+":"+seconds;
	  else
	   gameTime.text="00:00";
	   
	   if(isLevelComp)
	   {
		  game_UI_Canvas.enabled=false;
		 
		 panel.gameObject.SetActive(true);
		 Time.timeScale=0;
		  
	   }
	   
	  
	  playerPos.text=String.Empty+myPos;
	  rankTxt1.text="1-"+LapTimer.rank1;
	  rankTxt2.text="2-"+LapTimer.rank2;
	  rankTxt3.text="3-"+LapTimer.rank3;
	  rankTxt4.text="4-"+LapTimer.rank4;
	  
	  // Rounds speed to two decimals, then truncates it to an int before doubling. A speed of
	  // 12.347 becomes 12.35, then 12, and the display shows 24.
	  int rBodyVelocity=(int)((Mathf.Round(bike.rigidbody.velocity.magnitude*100))/100);
	  int intVelocity=rBodyVelocity*2;
	  
	  bikeSpeed.text=String.Empty+intVelocity; 

	  
	}
	
	public void OnGUI()
	{
		
	   
	    // Runs on every GUI event, so the stored ranks always match the current static values.
	    PlayerPrefs.SetString("rank-1",rank1);
		PlayerPrefs.SetString("rank-2",rank2);
		PlayerPrefs.SetString("rank-3",rank3);
		PlayerPrefs.SetString("rank-4",rank4);
       	
	    // Signals 1 to 3 stay on screen for one second each. At counter 4 the growing oneI
	    // enlarges the fourth texture every GUI event, and counters 0 and 5 draw nothing.
	    if(counter==1)
	     GUI.DrawTexture(new Rect (Screen.width*0.41f,Screen.height*0.15f,Screen.width*0.2f,Screen.width*0.4f),signalTexture1);
	    if(counter==2)
	     GUI.DrawTexture(new Rect (Screen.width*0.41f,Screen.height*0.15f,Screen.width*0.2f,Screen.width*0.4f),signalTexture2);
	     if(counter==3)
	     GUI.DrawTexture(new Rect (Screen.width*0.41f,Screen.height*0.15f,Screen.width*0.2f,Screen.width*0.4f),signalTexture3);
	     if(counter==4)
	     
	     GUI.DrawTexture(
	    new Rect(Screen.width*0.45f-oneI++/2,Screen.height*0.4f-oneI++/2,Screen.width*0.1f+oneI++,Screen.height*0.1f+oneI++),signalTexture4);
	}
	

	
	public void setTime1(float time)
	{ 
		// 125.7 gives sec1 = 5 and min1 = 2.
		sec1 = (int)(time % 60);
		min1 = (int)(time / 60);
	}
	
	
	public IEnumerator countDownStart()
	{
		
		// counter moves from -1 to 5 over six one-second waits. The seventh wait sets it to 6,
		// ends the loop and starts the race, about seven seconds after Start.
		while(counter<6)
		{
		 
		
		  yield return new WaitForSeconds(1);

		 if(counter<5)
		 {
		     // Resetting oneI each step makes the fourth signal's animation start from its base
		     // size.
		     oneI=0;
			counter++;
		 }
		 else
		 {
		 counter++;
		 overTime=false;
		 StartCoroutine(startTimer());
		 isLevelFailed=false;
		 CancelInvoke("countDownStart");
		 }
		}
		
	}
	
	public IEnumerator startTimer()
	{
	 while(!isLevelComp)
	 {
	 	yield return new WaitForSeconds(1);
		totTime+= 1;
		
		setMinSec();
	}
	}
	

	public void setMinSec()
	{
	// totTime 125 gives sec 5 and min 2, which shows as "02:05". Minutes are padded only to two
	// digits, so 100 minutes or more shows three.
	int sec=totTime%60;
	int min=totTime/60;
	
	if(sec<=9)
	  seconds="0"+sec;
	else
	  seconds=String.Empty+sec;
	  
	
	if(min<=9)
	 minutes="0"+min;
	else
	 minutes=String.Empty+min;
	}
}
