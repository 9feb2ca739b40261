/*
 * Builds a playable level from plain objects through the stub engine, then turns each line read
 * from standard input into one call on the goat controller or the engine, and prints one status
 * line in reply. Load fills the static goat and pallet fields and runs a single frame, so every
 * behaviour's Awake sets its shared instance. Do and Status read those fields and instances, so
 * Load must come first. Do dispatches a command and, unless the command is rejected, ends with
 * Status. Status reads the sound log and empties it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The start. With no Unity engine here, this plays the engine's part: it builds a level's objects in code,
// as a scene would hold them (art is blank placeholders), runs the frames, and takes the calls that the
// game's input scripts would make, as typed commands.
public static class GoatScene {
	
	/// <summary>
	/// Set by Load and read by every command and status line; null until Load has run.
	/// </summary>
	static GoatController goat;
	static GameObject pallet;
	
	/// <summary>
	/// Loads the level named by the first argument, else GamePlayScene1, then answers each input
	/// line until input ends.
	/// </summary>
	public static void Main(string[] args) {
		
		Load(args.Length > 0 ? args[0] : "GamePlayScene1");
		
		string line;
		while((line = Console.ReadLine()) != null) {
			Console.WriteLine(Do(line));
		}
	}
	
	public static void Load(string level) {
		
		// With the invariant culture, float.Parse in commands and the F2 numbers in the status
		// line use a dot as the decimal sign, whatever the machine's settings.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Destroys every existing object and pending coroutine, so a second Load starts afresh;
		// stored PlayerPrefs such as the unlocked level are kept.
		Application.LoadLevel(level);
		
		// The goat first, so that it lifts a pallet in the same frame as the pallet rises
		GameObject body = new GameObject("Goat");
		body.transform.position = new Vector3(10, 0, 10);
		CapsuleCollider capsule = body.AddComponent<CapsuleCollider>();
		capsule.center = new Vector3(0, 2, 0);
		capsule.radius = 1;
		capsule.height = 3.6f;
		body.AddComponent<Rigidbody>().mass = 100;
		goat = body.AddComponent<GoatController>();
		
		goat.model = new GameObject("Model");
		Animation animation = goat.model.AddComponent<Animation>();
		// Each name gets a one-second clip, so GetClip finds any of them; this order is also the
		// order in which Status looks for the playing state.
		foreach(string clipName in new[] { "jump", "idle", "run", "clip3", "clip4", "explode", "clip6", "clip7", "walk", "clip9", "attack", "swim" }) {
			AnimationClip clip = new AnimationClip();
			clip.length = 1;
			animation.AddClip(clip, clipName);
		}
		goat.ragdoll = Hidden("Ragdoll");
		goat.ragdollBack = new GameObject("RagdollBack");
		goat.ragdollBack.transform.position = body.transform.position;
		goat.ragdollBack.AddComponent<Rigidbody>();
		goat.shadow = new GameObject("Shadow");
		goat.lightEffect = Hidden("LightEffect");
		goat.frownEffect = Hidden("FrownEffect");
		goat.smileEffect = Hidden("SmileEffect");
		// These eight effect objects start active, so they appear in the status line's effects
		// list from the first reply.
		goat.effects = Enumerable.Range(0, 8).Select(i => new GameObject("Effect" + i)).ToArray();
		goat.bloodEffects = new[] { Hidden("BloodEffect") };
		
		// Box lifts the collider by half its height, so this slab spans y -10 to 0 and the
		// ground's top is at 0.
		Box("Terrain", new Vector3(186, -10, 204), new Vector3(640, 10, 600)).tag = "TerrainTag";
		Box("Water", new Vector3(40, -1, 10), new Vector3(10, 1, 10));
		Box("Sand", new Vector3(40, -1, 30), new Vector3(10, 1, 10));
		Box("Gas_Tank", new Vector3(14, 0, 10), new Vector3(1, 2, 1));
		pallet = Box("Pallet", new Vector3(30, 0, 40), new Vector3(4, 0.5f, 4));
		pallet.tag = "PalletTag";
		// A raycast with a layer mask sees the pallet only if bit 1 << 13 is set in that mask.
		pallet.layer = 13;
		pallet.AddComponent<PalletScript>();
		Prop<ObjectScript>("Barrel", new Vector3(16, 0, 12), new Vector3(1, 1, 1));
		Prop<ObjectScript>("Bench", new Vector3(12, 0, 16), new Vector3(2, 1, 1));
		Prop<HumanScript>("Man", new Vector3(6, 0, 14), new Vector3(1, 2, 1));
		Prop<ObjectScript>("Car", new Vector3(60, 0, 50), new Vector3(2, 1.5f, 4));
		
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(10, 5, 0);
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraScript>();
		
		new GameObject("GameController").AddComponent<GameController>().explosionEffect = Hidden("ExplosionEffect");
		GameObject sounds = new GameObject("SoundManager");
		sounds.AddComponent<AudioSource>();
		SoundManager soundManager = sounds.AddComponent<SoundManager>();
		// GetFields with no flags returns the public fields, here the clips; each gets a clip
		// named after its field, so the status line can show sounds by name.
		foreach(FieldInfo field in typeof(SoundManager).GetFields()) {
			AudioClip clip = new AudioClip();
			clip.name = field.Name;
			field.SetValue(soundManager, clip);
		}
		new GameObject("Controller").AddComponent<Controller>();
		
		// One frame of 0.02 s runs every Awake and Start, setting the shared instances that Status
		// and the scripts look up.
		Engine.Run(Time.deltaTime);
	}
	
	// A level object that stands on its position, with a box collider of that size
	static GameObject Box(string name, Vector3 position, Vector3 size) {
		GameObject box = new GameObject(name);
		box.transform.position = position;
		BoxCollider collider = box.AddComponent<BoxCollider>();
		// Lifting the center by half the height puts the box's bottom at position.y; the pallet at
		// y 0 with height 0.5 spans 0 to 0.5.
		collider.center = new Vector3(0, size.y / 2, 0);
		collider.size = size;
		return box;
	}
	
	/// <summary>
	/// The rigidbody's velocity moves the prop each frame, and the status line's pushed list
	/// reports it while that velocity is not zero.
	/// </summary>
	static void Prop<T>(string name, Vector3 position, Vector3 size) where T : Component, new() {
		GameObject prop = Box(name, position, size);
		prop.AddComponent<T>();
		prop.AddComponent<Rigidbody>();
	}
	
	/// <summary>
	/// Inactive objects get no lifecycle calls, are left out of physics queries and are not in the
	/// effects list until SetActive(true).
	/// </summary>
	static GameObject Hidden(string name) {
		GameObject hidden = new GameObject(name);
		hidden.SetActive(false);
		return hidden;
	}
	
	/// <summary>
	/// Gives the first live object with exactly this name, in creation order; when there is none,
	/// it gives null, which tests false.
	/// </summary>
	public static GameObject Find(string name) {
		return Engine.objects.Find(gameObject => gameObject.name == name);
	}
	
	// Runs one command and answers with the line that shows the game after it.
	public static string Do(string line) {
		
		// Empty words are dropped, so extra spaces do no harm; a blank line leaves no words and
		// gets the unknown-command reply.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch(words.Length > 0 ? words[0] : "") {
				case "run": goat.Run(new Vector2(Number(words[1]), Number(words[2]))); break;
				case "walk": goat.Walk(new Vector2(Number(words[1]), Number(words[2]))); break;
				case "idle": goat.BecomeIdle(); break;
				case "jump": goat.Jump(); break;
				case "attack": goat.Attack(); break;
				case "explode": goat.Explode(); break;
				case "ragdoll": goat.CreateRagdoll(); break;
				case "smile": goat.PlaySmiley(); break;
				case "hit": goat.Hit(words[1]); break;
				case "goto": goat.transform.position = new Vector3(Number(words[1]), Number(words[2]), Number(words[3])); break;
				// Runs round(seconds / 0.02) frames: wait 1 runs 50 frames and wait 0.005 runs
				// none.
				case "wait": Engine.Run(Number(words[1])); break;
				case "touch":
				case "stay":
					GameObject other = Find(words[1]);
					if(!other) {
						return "no object named " + words[1];
					}
					// Sends the message to each behaviour on the goat, with the named object as
					// the other side; under the default option, SendMessage throws
					// MissingMethodException when no behaviour has the method.
					goat.gameObject.SendMessage(words[0] == "touch" ? "OnCollisionEnter" : "OnCollisionStay", new Collision(other));
					break;
				default: return "unknown command: " + line;
			}
		} catch(FormatException) {
			return "bad number: " + line;
		} catch(IndexOutOfRangeException) {
			return "missing value: " + line;
		}
		return Status();
	}
	
	static float Number(string word) {
		return float.Parse(word);
	}
	
	static string Status() {
		
		// Reading and then clearing the played list makes each reply show only the sounds started
		// since the previous reply.
		AudioSource source = SoundManager.SharedController().GetComponent<AudioSource>();
		string sounds = string.Join(",", source.played.Select(clip => clip.name));
		source.played.Clear();
		
		Animation animation = goat.model.animation;
		// The first clip name, in the order the clips were added, that is playing now; when none
		// is, anim is left empty in the line.
		string anim = animation.Cast<AnimationState>().Select(state => state.name).FirstOrDefault(animation.IsPlaying);
		GameController game = GameController.SharedController();
		
		// One line of key=value pairs; numbers use two decimals, and unlocked falls back to 1 when
		// it was never set.
		return $"state={goat.State} anim={anim} pos={Format(goat.transform.position)}" +
			$" center={goat.GetComponent<CapsuleCollider>().center.y:F2} score={game.score} last=\"{game.lastScored}\"" +
			$" time={game.timeLeft} unlocked={PlayerPrefs.GetInt("UnlockedLevel", 1)} sounds={sounds}" +
			$" effects={Names(gameObject => gameObject.activeSelf && gameObject.name.Contains("Effect"))}" +
			$" pushed={Names(gameObject => gameObject.rigidbody && gameObject.rigidbody.velocity.magnitude > 0)}" +
			$" pallet={pallet.transform.position.y:F2} camera={Format(Camera.main.transform.position)}";
	}
	
	/// <summary>
	/// Names in Engine.objects order, joined by commas; when nothing matches, the result is an
	/// empty string.
	/// </summary>
	static string Names(Func<GameObject, bool> which) {
		return string.Join(",", Engine.objects.Where(which).Select(gameObject => gameObject.name));
	}
	
	static string Format(Vector3 v) {
		return $"{v.x:F2},{v.y:F2},{v.z:F2}";
	}
}
