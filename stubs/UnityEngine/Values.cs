// Stand-in for the Unity engine: the static classes and value types that the race scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public static void DrawTexture(Rect position,Texture image)
		{
			Engine.drawn.Add(image.name);
		}

		// True when the host's click of this frame falls inside the button.
		public static bool Button(Rect position,string text)
		{
			return Engine.click.HasValue && position.Contains(Engine.click.Value);
		}
	}

	public struct Rect
	{
		public float x,y,width,height;

		public Rect(float x,float y,float width,float height)
		{
			this.x=x;
			this.y=y;
			this.width=width;
			this.height=height;
		}

		public bool Contains(Vector3 point)
		{
			return point.x>=x && point.x<x+width && point.y>=y && point.y<y+height;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720, where Unity gives the size of the actual window.
		/// </summary>
		public static int width=1280;
		public static int height=720;
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale=1;
	}

	public enum KeyCode
	{
		/// <summary>
		/// Only Y exists here, whereas Unity's KeyCode names every key, so a scenario key line can
		/// name no other.
		/// </summary>
		Y
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key)
		{
			return Engine.keys.Contains(key);
		}
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		public static Dictionary<string,object> values=new Dictionary<string,object>();

		public static string GetString(string key)
		{
			return values.TryGetValue(key,out object value) && value is string text ? text : "";
		}

		public static void SetString(string key,string value)
		{
			values[key]=value;
		}

		public static int GetInt(string key,int defaultValue)
		{
			return values.TryGetValue(key,out object value) && value is int number ? number : defaultValue;
		}

		public static void SetInt(string key,int value)
		{
			values[key]=value;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Mathf
	{
		public const float PI=(float)Math.PI;

		public static float Atan2(float y,float x)
		{
			return (float)Math.Atan2(y,x);
		}

		public static float Round(float f)
		{
			return (float)Math.Round(f);
		}
	}

	public struct Vector3
	{
		public float x,y,z;
		/// <summary>
		/// A writable field here; in Unity Vector3.zero is a read-only property.
		/// </summary>
		public static Vector3 zero=new Vector3(0,0,0);

		public Vector3(float x,float y,float z)
		{
			this.x=x;
			this.y=y;
			this.z=z;
		}

		public float magnitude { get { return (float)Math.Sqrt(x*x+y*y+z*z); } }

		public static Vector3 operator +(Vector3 a,Vector3 b) { return new Vector3(a.x+b.x,a.y+b.y,a.z+b.z); }
		public static Vector3 operator -(Vector3 a,Vector3 b) { return new Vector3(a.x-b.x,a.y-b.y,a.z-b.z); }
		public static Vector3 operator *(Vector3 a,float d) { return new Vector3(a.x*d,a.y*d,a.z*d); }

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture,"({0:F2}, {1:F2}, {2:F2})",x,y,z);
		}
	}

	public struct Vector4
	{
		public static Vector4 zero=new Vector4();
	}

	public struct Quaternion
	{
		public float x,y,z,w;
		public static Quaternion identity=new Quaternion(0,0,0,1);

		public Quaternion(float x,float y,float z,float w)
		{
			this.x=x;
			this.y=y;
			this.z=z;
			this.w=w;
		}

		// Degrees about z, then x, then y.
		public static Quaternion Euler(Vector3 euler)
		{
			return Axis(euler.y,0,1,0)*Axis(euler.x,1,0,0)*Axis(euler.z,0,0,1);
		}

		static Quaternion Axis(float degrees,float x,float y,float z)
		{
			float sin=(float)Math.Sin(degrees*Math.PI/360);
			return new Quaternion(x*sin,y*sin,z*sin,(float)Math.Cos(degrees*Math.PI/360));
		}

		public static Quaternion Inverse(Quaternion q)
		{
			return new Quaternion(-q.x,-q.y,-q.z,q.w);
		}

		public static Quaternion operator *(Quaternion a,Quaternion b)
		{
			return new Quaternion(
				a.w*b.x+a.x*b.w+a.y*b.z-a.z*b.y,
				a.w*b.y-a.x*b.z+a.y*b.w+a.z*b.x,
				a.w*b.z+a.x*b.y-a.y*b.x+a.z*b.w,
				a.w*b.w-a.x*b.x-a.y*b.y-a.z*b.z);
		}

		public static Vector3 operator *(Quaternion q,Vector3 v)
		{
			Quaternion turned=q*new Quaternion(v.x,v.y,v.z,0)*Inverse(q);
			return new Vector3(turned.x,turned.y,turned.z);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds=seconds;
		}
	}
}

namespace UnityScript.Lang
{
	public class Array
	{
		List<object> items=new List<object>();

		public object this[int index] { get { return items[index]; } }
		public int length { get { return items.Count; } }

		public void Add(object item)
		{
			items.Add(item);
		}
	}
}
