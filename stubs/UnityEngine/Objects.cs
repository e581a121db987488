// Stand-in for the Unity engine: objects, components and the members of them that the race
// scripts call. Values that physics would set (wheel rpm, velocity, positions) are set by the host.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Only a null reference gives false here; in Unity a destroyed object also compares false.
		/// </summary>
		public static implicit operator bool(Object o)
		{
			return (object)o!=null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }

		public Component GetComponent(Type type)
		{
			return gameObject.GetComponent(type);
		}

		public Component GetComponent(string type)
		{
			return gameObject.GetComponent(type);
		}

		// The object's own components first, then its children's in order.
		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found=gameObject.components.FindAll(type.IsInstanceOfType);
			foreach(Transform child in transform.children)
				found.AddRange(child.GetComponentsInChildren(type));
			return found.ToArray();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled=true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		// Runs to the first yield at once; the rest runs as frames pass.
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Resume(new Engine.Timer{owner=this,routine=routine});
		}

		public void Invoke(string method,float time)
		{
			InvokeRepeating(method,time,-1);
		}

		public void InvokeRepeating(string method,float time,float repeatRate)
		{
			Engine.timers.Add(new Engine.Timer{owner=this,method=method,due=Engine.now+time,repeat=repeatRate});
		}

		// Cancels invokes only; a coroutine of the same name goes on.
		public void CancelInvoke(string method)
		{
			Engine.timers.RemoveAll(t => t.owner==this && t.method==method);
		}
	}

	public class GameObject : Object
	{
		public string tag="Untagged";
		public bool activeSelf=true;
		public Transform transform;
		internal List<Component> components=new List<Component>();

		public GameObject(string name,params Type[] components)
		{
			this.name=name;
			AddComponent(typeof(Transform));
			foreach(Type type in components)
				AddComponent(type);
			Engine.objects.Add(this);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent==null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Only sets the flag; Unity also calls OnEnable or OnDisable on the object's scripts at
		/// once.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelf=value;
		}

		// A Transform added later, such as a RectTransform, takes the place of the first.
		public Component AddComponent(Type type)
		{
			// Unity runs Awake and OnEnable as a script is added; here a script first gets
			// OnEnable and Start in the next Engine.Step.
			Component component=(Component)Activator.CreateInstance(type);
			component.gameObject=this;
			component.name=name;
			if(component is Transform added)
			{
				components.Remove(transform);
				components.Insert(0,added);
				transform=added;
			}
			else
				components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return components.Find(type.IsInstanceOfType);
		}

		public Component GetComponent(string type)
		{
			return components.Find(c => c.GetType().Name==type);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		// An active object by name, or by a path such as "CheckPoints/1".
		public static GameObject Find(string path)
		{
			string[] names=path.Split('/');
			foreach(GameObject found in Engine.objects)
				if(found.activeInHierarchy && found.name==names[0])
				{
					Transform transform=found.transform;
					for(int i=1;i<names.Length && transform!=null;i++)
						transform=transform.Find(names[i]);
					if(transform!=null)
						return transform.gameObject;
				}
			return null;
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation=Quaternion.identity;
		internal List<Transform> children=new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			// Only adds this to the new parent's children; Unity also removes it from the old
			// parent and accepts null to detach, which throws here.
			set { parentTransform=value; value.children.Add(this); }
		}

		public Transform root { get { return parent==null ? this : parent.root; } }
		public Vector3 forward { get { return rotation*new Vector3(0,0,1); } }

		public Transform Find(string name)
		{
			return children.Find(c => c.gameObject.name==name);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			return Quaternion.Inverse(rotation)*(point-position);
		}
	}

	public class RectTransform : Transform
	{
	}

	public class Rigidbody : Component
	{
		public Vector3 centerOfMass;
		public Vector3 velocity;
		public bool isKinematic;

		public Quaternion rotation { get { return transform.rotation; } }

		public void MoveRotation(Quaternion rotation)
		{
			transform.rotation=rotation;
		}
	}

	public class Collider : Component
	{
	}

	public class WheelCollider : Collider
	{
		public float steerAngle;
		public float motorTorque;
		public float brakeTorque;
		public float radius=0.5f;
		public float rpm;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class AudioSource : Behaviour
	{
		public float pitch=1;
		public bool isPlaying;

		public void Play()
		{
			isPlaying=true;
		}

		public void Pause()
		{
			isPlaying=false;
		}
	}

	public class ParticleEmitter : Component
	{
		public float maxEmission;
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class Material : Object
	{
	}

	public class Texture : Object
	{
	}

	public class GUISkin : Object
	{
	}

	public class GUIText : Behaviour
	{
		public string text="";
	}

	public class Canvas : Behaviour
	{
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	public class ExecuteInEditMode : Attribute
	{
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text="";
	}
}
