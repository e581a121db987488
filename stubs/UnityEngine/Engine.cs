// Stand-in for the Unity engine: the host side. A program builds a scene with GameObjects, then
// drives it here: frames, contacts, held keys and clicks. No physics, rendering or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> objects=new List<GameObject>();
		// Texture names drawn by GUI.DrawTexture in the last frame.
		public static List<string> drawn=new List<string>();
		public static HashSet<KeyCode> keys=new HashSet<KeyCode>();
		public static Vector3? click;
		// The scaled clock, in seconds.
		public static double now;
		internal static List<Timer> timers=new List<Timer>();

		internal class Timer
		{
			public MonoBehaviour owner;
			public string method;
			public IEnumerator routine;
			public double due;
			public float repeat;
		}

		public static void Reset()
		{
			objects.Clear();
			timers.Clear();
			drawn.Clear();
			keys.Clear();
			click=null;
			now=0;
			Time.timeScale=1;
			PlayerPrefs.values.Clear();
		}

		/// <summary>
		/// One frame: OnEnable and Start before a behaviour's first Update, then Update, then the
		/// coroutines and invokes that are due, then OnGUI.
		/// </summary>
		public static void Step(float frameTime)
		{
			Time.deltaTime=frameTime*Time.timeScale;
			now+=Time.deltaTime;
			List<MonoBehaviour> running=new List<MonoBehaviour>();
			foreach(GameObject gameObject in objects.ToArray())
				if(gameObject.activeInHierarchy)
					foreach(Component component in gameObject.components)
						if(component is MonoBehaviour behaviour && behaviour.enabled)
							running.Add(behaviour);
			foreach(MonoBehaviour behaviour in running)
				if(!behaviour.started)
				{
					behaviour.started=true;
					Call(behaviour,"OnEnable");
					Call(behaviour,"Start");
				}
			foreach(MonoBehaviour behaviour in running)
				Call(behaviour,"Update");
			foreach(Timer timer in timers.ToArray())
			{
				if(timer.due>now+1e-6 || !timers.Contains(timer))
					continue;
				if(timer.routine!=null)
				{
					timers.Remove(timer);
					Resume(timer);
				}
				else
				{
					if(timer.repeat<0)
						timers.Remove(timer);
					timer.due+=timer.repeat;
					Call(timer.owner,timer.method);
				}
			}
			drawn.Clear();
			foreach(MonoBehaviour behaviour in running)
				Call(behaviour,"OnGUI");
		}

		/// <summary>
		/// Sends a message such as OnTriggerEnter to every behaviour on the object.
		/// </summary>
		public static void Send(GameObject target,string message,object argument)
		{
			foreach(Component component in target.components.ToArray())
				if(component is MonoBehaviour behaviour)
					Call(behaviour,message,argument);
		}

		// Runs a coroutine to its next yield; a WaitForSeconds waits on the scaled clock.
		internal static void Resume(Timer timer)
		{
			try
			{
				if(!timer.routine.MoveNext())
					return;
			}
			catch(Exception e)
			{
				Report(e);
				return;
			}
			WaitForSeconds wait=timer.routine.Current as WaitForSeconds;
			timer.due=now+(wait==null ? 0 : wait.seconds);
			timers.Add(timer);
		}

		// Calls a script's method by name, private ones too; an exception is printed and the frame goes on.
		internal static void Call(MonoBehaviour behaviour,string method,params object[] arguments)
		{
			MethodInfo info=behaviour.GetType().GetMethod(method,BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance);
			if(info==null || info.GetParameters().Length!=arguments.Length)
				return;
			try
			{
				info.Invoke(behaviour,arguments);
			}
			catch(TargetInvocationException e)
			{
				Report(e.InnerException);
			}
		}

		static void Report(Exception e)
		{
			Console.WriteLine(e.GetType().Name+": "+e.Message);
		}
	}
}
