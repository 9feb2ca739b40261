// A plain stand-in for the Unity engine, not Unity itself: objects, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	
	public class Object {
		
		string ownName;
		internal bool destroyed;
		
		public virtual string name { get { return ownName; } set { ownName = value; } }
		
		// As in the engine, a destroyed object counts as null.
		public static implicit operator bool(Object obj) {
			return !ReferenceEquals(obj, null) && !obj.destroyed;
		}
		
		public static bool operator ==(Object a, Object b) {
			if(!a || !b) {
				return !a && !b;
			}
			return ReferenceEquals(a, b);
		}
		
		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}
		
		/// <summary>
		/// Copies only the name with "(Clone)", the tag, the active state and the position, with no
		/// components, unlike Unity, which clones every component and child.
		/// </summary>
		public static Object Instantiate(Object original) {
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.tag = source.tag;
			copy.SetActive(source.activeSelf);
			copy.transform.position = source.transform.position;
			return copy;
		}
		
		/// <summary>
		/// Takes effect at once, unlike Unity, which destroys the object at the end of the current
		/// frame.
		/// </summary>
		public static void Destroy(Object obj) {
			GameObject gameObject = obj as GameObject;
			if(gameObject) {
				Engine.objects.Remove(gameObject);
				foreach(Component component in gameObject.components) {
					component.destroyed = true;
				}
			} else if(obj is Component) {
				((Component)obj).gameObject.components.Remove((Component)obj);
			}
			obj.destroyed = true;
		}
	}
	
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	
	public sealed class GameObject : Object {
		
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; }
		
		public GameObject(string name) {
			this.name = name;
			activeSelf = true;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		
		public Transform transform { get { return (Transform)components[0]; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		
		public void SetActive(bool value) {
			activeSelf = value;
		}
		
		public bool CompareTag(string tag) {
			return this.tag == tag;
		}
		
		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}
		
		public T GetComponent<T>() where T : Component {
			foreach(Component component in components) {
				if(component is T) {
					return (T)component;
				}
			}
			return null;
		}
		
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool received = false;
			foreach(Component component in components.ToArray()) {
				if(component is MonoBehaviour && ((MonoBehaviour)component).Call(methodName, value)) {
					received = true;
				}
			}
			if(!received && options == SendMessageOptions.RequireReceiver) {
				throw new MissingMethodException("SendMessage " + methodName + " has no receiver on " + name);
			}
		}
	}
	
	public class Component : Object {
		
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Collider collider { get { return gameObject.collider; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Animation animation { get { return gameObject.animation; } }
		
		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
		
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			gameObject.SendMessage(methodName, value, options);
		}
	}
	
	public class Transform : Component {
		
		public Vector3 position;
		public Transform parent;
		float yaw;
		
		// The scripts only turn about the up axis.
		public void Rotate(float x, float y, float z) {
			// x and z are ignored, unlike Unity, which turns about all three axes.
			yaw += y;
		}
		
		public Vector3 TransformDirection(Vector3 direction) {
			double angle = yaw * Math.PI / 180;
			float sin = (float)Math.Sin(angle), cos = (float)Math.Cos(angle);
			return new Vector3(direction.x * cos + direction.z * sin, direction.y, direction.z * cos - direction.x * sin);
		}
	}
	
	public class MonoBehaviour : Component {
		
		internal bool awake, started;
		
		// Calls a method of this behaviour by name, public or not, as the engine does.
		internal bool Call(string methodName, object value) {
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(method == null) {
				return false;
			}
			object[] arguments = method.GetParameters().Length == 0 ? null : new object[] { value };
			method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
			return true;
		}
		
		/// <summary>
		/// Returns nothing, unlike Unity, which returns the started Coroutine.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) {
			new Coroutine(this, routine).Step();
		}
		
		public void StopCoroutine(string methodName) {
			Engine.coroutines.RemoveAll(coroutine => coroutine.owner == this && coroutine.methodName == methodName);
		}
	}
	
	public sealed class Coroutine {
		
		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		readonly IEnumerator routine;
		internal float wakeTime;
		internal int frame;
		
		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
			// The compiler names an iterator's class after its method: <Method>d__N.
			string typeName = routine.GetType().Name;
			methodName = typeName.Substring(1, Math.Max(typeName.IndexOf('>') - 1, 0));
		}
		
		// Runs the routine up to its next yield, and waits as that yield says.
		internal void Step() {
			Engine.coroutines.Remove(this);
			if(!owner || !routine.MoveNext()) {
				return;
			}
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			wakeTime = Time.time + (wait == null ? 0 : wait.seconds);
			frame = Time.frameCount;
			Engine.coroutines.Add(this);
		}
	}
	
	public sealed class WaitForSeconds {
		
		internal readonly float seconds;
		
		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
	
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {
	}
}
