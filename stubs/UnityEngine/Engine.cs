// A plain stand-in for the Unity engine, not Unity itself: the frames, and the engine's static services.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	
	// Not Unity's own: the host that runs the frames, as the engine's player loop does.
	public static class Engine {
		
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		
		public static void Run(float seconds) {
			for(int frames = (int)Math.Round(seconds / Time.deltaTime); frames > 0; frames--) {
				Time.frameCount++;
				// Awake runs here, in the first frame after a behaviour is added, unlike Unity,
				// which calls it at once when the component is added to an active object.
				Call("Awake");
				Call("Start");
				Call("FixedUpdate");
				foreach(GameObject gameObject in objects) {
					if(gameObject.activeSelf && gameObject.rigidbody) {
						gameObject.transform.position += gameObject.rigidbody.velocity * Time.deltaTime;
					}
				}
				Call("Update");
				foreach(Coroutine coroutine in coroutines.ToArray()) {
					if(coroutines.Contains(coroutine) && coroutine.frame < Time.frameCount && coroutine.wakeTime <= Time.time) {
						coroutine.Step();
					}
				}
				Call("LateUpdate");
				Time.time += Time.deltaTime;
			}
		}
		
		// Calls a lifecycle method on every behaviour of the active objects; Awake and Start once each.
		static void Call(string methodName) {
			foreach(GameObject gameObject in objects.ToArray()) {
				foreach(Component component in gameObject.components.ToArray()) {
					MonoBehaviour behaviour = component as MonoBehaviour;
					if(!behaviour || !gameObject.activeSelf || methodName == "Awake" && behaviour.awake || methodName == "Start" && behaviour.started) {
						continue;
					}
					behaviour.awake |= methodName == "Awake";
					behaviour.started |= methodName == "Start";
					behaviour.Call(methodName, null);
				}
			}
		}
	}
	
	public static class Time {
		
		/// <summary>
		/// A fixed step, unlike Unity, where deltaTime follows each frame's real length.
		/// </summary>
		public const float deltaTime = 0.02f;
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}
	
	public static class Application {
		
		public static string loadedLevelName { get; private set; }
		
		public static void LoadLevel(string name) {
			foreach(GameObject gameObject in Engine.objects.ToArray()) {
				Object.Destroy(gameObject);
			}
			Engine.coroutines.Clear();
			loadedLevelName = name;
		}
	}
	
	public static class PlayerPrefs {
		
		/// <summary>
		/// Values live only in memory for this process, unlike Unity, which saves PlayerPrefs
		/// across runs.
		/// </summary>
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		
		public static int GetInt(string key, int defaultValue) {
			int value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}
		
		public static void SetInt(string key, int value) {
			values[key] = value;
		}
		
		public static void DeleteAll() {
			values.Clear();
		}
	}
	
	public static class Random {
		
		static readonly System.Random generator = new System.Random();
		
		public static int Range(int min, int max) {
			return generator.Next(min, max);
		}
	}
	
	public class Camera : Component {
		
		public bool enabled = true;
		
		public static Camera main {
			get {
				foreach(GameObject gameObject in Engine.objects) {
					Camera camera = gameObject.GetComponent<Camera>();
					if(gameObject.activeSelf && gameObject.CompareTag("MainCamera") && camera && camera.enabled) {
						return camera;
					}
				}
				return null;
			}
		}
	}
	
	public class AudioClip : Object {
	}
	
	public class AudioSource : Component {
		
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		
		// Not Unity's own: every clip this source started, so a run can show what sounded.
		public readonly List<AudioClip> played = new List<AudioClip>();
		
		public void Play() {
			isPlaying = true;
			played.Add(clip);
		}
		
		public void Stop() {
			isPlaying = false;
		}
		
		public void PlayOneShot(AudioClip clip) {
			played.Add(clip);
		}
	}
}
