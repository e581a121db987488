/*
 * Checks the race scripts through the same Race.Build and Race.Play that the program uses, with a
 * fresh scene for each test. Run plays lines and keeps the last output a line gave. Log captures
 * what the lines print to the console, which is where Debug.Log and the ad stub write. Of finds a
 * component by object name or path. Most tests play a wait before sending contacts or calling
 * scripts, so each Start has already run.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts share statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization=true)]

/// <summary>
/// Each test builds the example's race scene and drives it with scenario lines, as the program does.
/// The countdown ends at 7.05 s; the clock then counts a second at 8.05 s, 9.05 s and so on.
/// </summary>
public class RaceTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so every test starts from a rebuilt scene with
	/// reset clock, input and PlayerPrefs; Build does not touch the scripts' own static fields.
	/// </summary>
	public RaceTests()
	{
		Race.Build();
	}

	static string Run(params string[] lines)
	{
		// Null results from set, contact and key lines are skipped, so the caller gets what the
		// last wait, show or pref read printed.
		string shown=null;
		foreach(string line in lines)
			shown=Race.Play(line) ?? shown;
		return shown;
	}

	static string Log(params string[] lines)
	{
		TextWriter console=Console.Out;
		StringWriter log=new StringWriter();
		// Swapping Console.Out catches Debug.Log and the engine's exception reports, both of which
		// write to the console in these stubs.
		Console.SetOut(log);
		Run(lines);
		Console.SetOut(console);
		return log.ToString();
	}

	static T Of<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	static void Lap()
	{
		Run("enter Player CheckPoints/2","enter Player CheckPoints/1","enter Player CheckPoints/3");
	}

	[Fact]
	public void CountdownDrawsFourLightsHoldsTheCarsThenStartsTheClock()
	{
		// "wait 2.5" is 50 frames ending at 2.50 s; the following "wait 3" ends at 5.50 s.
		Assert.Contains("| light1 |",Run("wait 2.5"));
		Assert.Contains("| light4 |",Run("wait 3"));
		int grown=Of<LapTimer>("GameManager").oneI;
		Run("wait 0.05");
		Assert.True(Of<LapTimer>("GameManager").oneI>grown);
		Assert.Equal(0,Of<AICarScript>("John").wheelRL.motorTorque);
		// Torque is still 0 at 5.55 s and expected to be 50 by 7.50 s, after the countdown; at
		// 8.50 s the clock shows one second.
		Run("wait 1.95");
		Assert.Equal(50,Of<AICarScript>("John").wheelRL.motorTorque);
		Assert.Contains("gameTime \"00:01\"",Run("wait 1"));
	}

	[Fact]
	public void HudShowsClockPositionRanksAndDoubledSpeed()
	{
		// A velocity of 6.2 is expected to show as speed 12; only rankTxt1 gets a name, and the
		// other ranks show just their numbers.
		string shown=Run("set Player Rigidbody.velocity 6.2,0,0","set GameManager LapTimer.rank1 John","wait 7.5");
		Assert.Contains("gameTime \"00:00\" playerPos \"0\" rankTxt1 \"1-John\" rankTxt2 \"2-\" rankTxt3 \"3-\" rankTxt4 \"4-\" bikeSpeed \"12\"",shown);
		Assert.Contains("gameTime \"00:03\"",Run("wait 3"));
	}

	[Theory]
	[InlineData(549,"09:09")]
	[InlineData(610,"10:10")]
	public void ClockTextPadsMinutesAndSecondsBelowTen(int seconds,string text)
	{
		// One frame first, so the LapTimer's Start runs before totTime is set by hand; 549 s is 9
		// min 9 s.
		Run("wait 0.05");
		LapTimer.totTime=seconds;
		Of<LapTimer>("GameManager").setMinSec();
		Assert.Contains("gameTime \""+text+"\"",Run("wait 0.05"));
	}

	[Fact]
	public void CompletedRaceStopsTheClockHidesTheHudShowsThePanelAndFreezesTime()
	{
		Run("wait 9.5","set GameManager LapTimer.rank1 Aron");
		LapTimer.isLevelComp=true;
		string shown=Run("wait 1");
		Assert.EndsWith("| | result panel shown",shown);
		// Engine.now grows by frameTime times timeScale, so an identical line, time included,
		// means time is frozen.
		Assert.Equal(shown,Run("wait 1"));
		Assert.Equal(2,LapTimer.totTime);
		Assert.Equal("Aron",PlayerPrefs.GetString("rank-1"));
		Of<LapTimer>("GameManager").OnEnable();
		Assert.Equal(1,Time.timeScale);
	}

	[Fact]
	public void LapWithAllCheckpointsKeepsTheTimeAndCompletes()
	{
		Run("wait 9.5","enter Player Start","enter Player CheckPoints/2");
		Assert.Equal("1",PlayerPrefs.GetString("start"));
		// The notification shows at 10.00 s and is gone by 11.00 s; the lap then ends at 11.00 s,
		// when the clock has counted 8.05, 9.05 and 10.05, hence a time of 3.
		Assert.Contains("Notification \"2 Check Point\"",Run("wait 0.5"));
		Assert.DoesNotContain("Notification",Run("wait 1"));
		Lap();
		Assert.Contains("ad shown",Log("enter Player FinishLine"));
		Assert.Equal(3,PlayerPrefs.GetInt("time",0));
		Assert.True(LapTimer.isLevelComp);
	}

	[Fact]
	public void SolidContactsCountCheckpointsAsCompletedAndClearStart()
	{
		Run("wait 0.05","enter Player Start","hit Player Start","hit Player CheckPoints/1");
		Assert.Equal("",PlayerPrefs.GetString("start"));
		Assert.Equal("1 Completed",Of<GUIText>("Notification").text);
		Run("hit Player CheckPoints/2","hit Player CheckPoints/3");
		Assert.Contains("ad shown",Log("hit Player FinishLine"));
		Assert.True(LapTimer.isLevelComp);
	}

	[Theory]
	[InlineData(5,3)]
	[InlineData(2,2)]
	public void BestTimeIsReplacedOnlyByALowerOrEqualLap(int kept,int best)
	{
		// With 5 kept, the lap of 3 replaces it; with 2 kept, the 2 stays because 3 is larger.
		Run("wait 0.05","pref time "+kept);
		Lap();
		LapTimer.totTime=3;
		Run("enter Player FinishLine");
		Assert.Equal(best,PlayerPrefs.GetInt("time",0));
	}

	[Fact]
	public void FinishWithoutAllCheckpointsCompletesNothingAndACheckpointCountsOnce()
	{
		// Entering CheckPoints/1 twice gives "1,2", not "1,2,1"; without checkpoint 3, the finish
		// neither completes the race nor saves a time.
		Run("wait 0.05","enter Player CheckPoints/1","enter Player CheckPoints/2","enter Player CheckPoints/1","enter Player FinishLine");
		Assert.Equal("1,2",PlayerPrefs.GetString("Check_Point"));
		Assert.False(LapTimer.isLevelComp);
		Assert.False(PlayerPrefs.values.ContainsKey("time"));
	}

	[Fact]
	public void LowerMarkerShowsABlinkingWarningUntilTheNextForwardOne()
	{
		Run("wait 0.05","enter Player Markers/3","enter Player Markers/2");
		// Of two waits of 6 frames each, exactly one output is expected to show the warning: that
		// is the blink.
		Assert.Single(new[]{Run("wait 0.3"),Run("wait 0.3")},shown => shown.Contains("WrongWay \"Wrong Side..\""));
		Run("enter Player Markers/4");
		Assert.DoesNotContain("Wrong",Run("wait 0.3")+Run("wait 0.3"));
	}

	[Theory]
	[InlineData("54","1",false)]
	[InlineData("1","54",true)]
	public void MarkersWrapForwardFrom54AndBackwardFrom1(string from,string to,bool warns)
	{
		// Going from 54 to 1 counts as forward, and going from 1 to 54 as backward, which warns.
		Run("wait 0.05","enter Player Markers/"+from,"enter Player Markers/"+to);
		Assert.Equal(warns,(Run("wait 0.3")+Run("wait 0.3")).Contains("Wrong Side.."));
	}

	[Fact]
	public void AiSteersAndTurnsTowardItsWaypointDrivesAfterTheCountdownAndBrakesOnIsBreaking()
	{
		AICarScript ai=Of<AICarScript>("Peter");
		// currentPathObj 2 targets waypoint2, because index 0 is the Path group itself.
		Run("wait 7.5","set Peter AICarScript.currentPathObj 2","wait 0.05");
		// From (0,0,-40) to waypoint2 at (100,0,100).
		Assert.Equal(15*100/Math.Sqrt(100*100+140*140),ai.wheelFL.steerAngle,3);
		Assert.True(GameObject.Find("Peter").transform.forward.x>0);
		Assert.Equal((50f,0f),(ai.wheelRR.motorTorque,ai.wheelRR.brakeTorque));
		Run("set Peter AICarScript.isBreaking true","wait 0.05");
		Assert.Equal((0f,10f),(ai.wheelRR.motorTorque,ai.wheelRR.brakeTorque));
		Assert.Equal("activeBreakLight",ai.breakingMesh.material.name);
	}

	[Fact]
	public void WaypointAdvancesWithinDistFromPathFromTheGroupAndWrapsBackToIt()
	{
		AICarScript ai=Of<AICarScript>("Peter");
		Run("wait 0.05");
		// Index 0 is the Path group at the origin; at (0,0,-15) the car is 15 from it and moves on
		// to waypoint1.
		Assert.Equal(0,ai.currentPathObj);
		Run("set Peter Transform.position 0,0,-15","wait 0.05");
		Assert.Equal(1,ai.currentPathObj);
		// At (100,0,10) the car is 10 from waypoint3, the last index, so the target wraps to 0,
		// the group again.
		Run("set Peter Transform.position 100,0,10","set Peter AICarScript.currentPathObj 3","wait 0.05");
		Assert.Equal(0,ai.currentPathObj);
	}

	[Fact]
	public void AiBrakesAboveTopSpeedAndLeavesTorquesAloneInASector()
	{
		AICarScript ai=Of<AICarScript>("Peter");
		// At rpm 1250, inSector keeps torque 50 and brake 0; out of the sector the car brakes, and
		// back in a sector at rpm 500 those braking torques stay as they were.
		Run("wait 7.5","set Peter AICarScript.inSector true","set Peter AICarScript.wheelRL.rpm 1250","wait 0.05");
		Assert.Equal((50f,0f),(ai.wheelRL.motorTorque,ai.wheelRL.brakeTorque));
		Run("set Peter AICarScript.inSector false","wait 0.05");
		Assert.Equal((0f,10f),(ai.wheelRL.motorTorque,ai.wheelRL.brakeTorque));
		Run("set Peter AICarScript.inSector true","set Peter AICarScript.wheelRL.rpm 500","wait 0.05");
		Assert.Equal((0f,10f),(ai.wheelRL.motorTorque,ai.wheelRL.brakeTorque));
	}

	[Fact]
	public void EngineSoundPlaysWithSoundOnAndItsPitchFollowsTheGear()
	{
		Run("pref SoundOn True","wait 7.5","set Peter AICarScript.wheelRL.rpm 500","wait 0.05");
		AudioSource audio=Of<AudioSource>("Peter");
		Assert.True(audio.isPlaying);
		Assert.Equal(1.44f,audio.pitch,3);
		Run("set Peter AICarScript.wheelRL.rpm 125","wait 0.05");
		Assert.Equal(1.36f,audio.pitch,3);
		// 270 is past the last ratio (250): the pitch goes on rising in the top gear.
		Run("set Peter AICarScript.wheelRL.rpm 1875","wait 0.05");
		Assert.Equal(2.4f,audio.pitch,3);
	}

	[Fact]
	public void EngineSoundIsPausedWithoutSoundOn()
	{
		Run("wait 0.05","set Peter AudioSource.isPlaying true","wait 0.05");
		Assert.False(Of<AudioSource>("Peter").isPlaying);
	}

	[Fact]
	public void ExhaustFollowsSpeedAndGoesOutWhileThatDriverIsInTheBridge()
	{
		Run("wait 7.5","set John AICarScript.wheelRL.rpm 500","set Peter AICarScript.wheelRL.rpm 500","enter Peter/driverCollider2 Bridge","wait 0.05");
		Assert.Equal(64.8f,Of<ParticleEmitter>("John/partical4").maxEmission,3);
		Assert.Equal(0,Of<ParticleEmitter>("Peter/partical1").maxEmission);
		Run("exit Peter/driverCollider2 Bridge","wait 0.05");
		Assert.Equal(64.8f,Of<ParticleEmitter>("Peter/partical1").maxEmission,3);
	}

	[Fact]
	public void BridgeSetsFlagsOnEnterAndStayAndClearsThemOnExit()
	{
		Run("wait 0.05","enter Player Bridge","enter John/driverCollider1 Bridge");
		Assert.True(BridgeCollider.collided && AICarScript.collided1);
		Run("exit Player Bridge","exit John/driverCollider1 Bridge");
		Assert.False(BridgeCollider.collided || AICarScript.collided1);
		Run("stay John/driverCollider1 Bridge");
		Assert.True(AICarScript.collided1);
		// Ends with an exit so that collided1, a static that Build does not reset, is left false
		// for later tests.
		Run("exit John/driverCollider1 Bridge");
	}

	[Fact]
	public void FinishOrderRecordsEachRacerOnceAtItsArrivalPlace()
	{
		// Player4 is preset to 9 and expected to read 0 by the end, as Player3 does; Aron's second
		// crossing takes no place.
		Run("pref Player4 9","wait 0.05");
		OnFinishSaveTime finish=Of<OnFinishSaveTime>("FinishLine");
		LapTimer.totTime=2;
		finish.OnTriggerEnter(Of<Collider>("Aron"));
		LapTimer.totTime=5;
		finish.OnTriggerEnter(Of<Collider>("Player"));
		finish.OnTriggerEnter(Of<Collider>("Aron"));
		Assert.Equal(new[]{2,5,0,0},Enumerable.Range(1,4).Select(i => PlayerPrefs.GetInt("Player"+i,-1)));
	}

	[Fact]
	public void FinishLineBMakesTheFinisherKinematicSoASecondPassTakesNoPlace()
	{
		Run("wait 0.05");
		FinishLine_B finish=Of<FinishLine_B>("FinishLine");
		LapTimer.totTime=4;
		// Peter's first pass records 4 as Player1 and makes him kinematic; his second pass at 6
		// takes no place, so John's 6 becomes Player2.
		finish.OnTriggerEnter(Of<Collider>("Peter"));
		LapTimer.totTime=6;
		finish.OnTriggerEnter(Of<Collider>("Peter"));
		finish.OnTriggerEnter(Of<Collider>("John"));
		Assert.True(Of<Rigidbody>("Peter").isKinematic);
		Assert.Equal((4,6),(PlayerPrefs.GetInt("Player1",-1),PlayerPrefs.GetInt("Player2",-1)));
	}

	[Fact]
	public void YKeyAndBrakeButtonBrakeThePlayersRearWheels()
	{
		CarControleScript car=Of<CarControleScript>("Player");
		// "wait 0.1" is two frames, both with Y held; keys are cleared after the wait, so the next
		// wait releases the brake.
		Run("key Y","wait 0.1");
		Assert.Equal(100,car.wheelRR.brakeTorque);
		Run("wait 0.1");
		Assert.Equal(0,car.wheelRR.brakeTorque);
		// The point (60,600) lies inside the brake button Rect(20,560,120,120).
		Run("click 60 600","wait 0.1");
		Assert.Equal(100,car.wheelRR.brakeTorque);
	}

	[Fact]
	public void MudLogsWhatHitsIt()
	{
		Run("wait 0.05");
		Assert.Equal("Peter",Log("hit Mud Peter").Trim());
	}
}
