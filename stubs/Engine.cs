// Stand-in for the Unity engine: the frame loop that the host calls, time, input, sound, text and
// scenes; no renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Engine {
		public const float step = 0.02f;
		// What the host holds: keys and buttons by name, axis values, and a click for one frame.
		public static readonly HashSet<string> held = new HashSet<string>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool click;
		internal static int frame, scene, pending = -1;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
		static readonly List<(MonoBehaviour script, IEnumerator routine, float due)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
		static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();

		public static IReadOnlyList<GameObject> Scene => objects;

		public static void Register(int index, Action build) => builders[index] = build;

		// Takes an object and its children out of the running scene, to be copied by Instantiate.
		public static GameObject Prefab(GameObject obj) {
			objects.Remove(obj);
			foreach (var child in obj.transform.children)
				Prefab(child.gameObject);
			return obj;
		}

		// Starts afresh: time, input, the physics settings and the scene.
		public static void Load(int index) {
			frame = 0;
			held.Clear();
			axes.Clear();
			click = false;
			Physics2D.Reset();
			Build(index);
		}

		static void Build(int index) {
			foreach (var obj in objects)
				obj.destroyed = true;
			objects.Clear();
			destroys.Clear();
			routines.Clear();
			pending = -1;
			scene = index;
			builders[index]();
		}

		internal static void Resume(MonoBehaviour script, IEnumerator routine) {
			if (routine.MoveNext())
				routines.Add((script, routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
		}

		// A time that the frames' sums of 0.02 s reach, within float rounding.
		static bool Due(float due) => due <= Time.time + 0.001f;

		// One frame of 0.02 s.
		public static void Step() {
			frame++;
			var live = objects.Where(o => o.activeInHierarchy).ToList();
			var scripts = live.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (var script in scripts.Where(s => !s.awoken)) {
				script.awoken = true;
				script.Send("Awake");
			}
			foreach (var script in scripts.Where(s => !s.started)) {
				script.started = true;
				script.Send("Start");
			}
			scripts.ForEach(s => s.Send("FixedUpdate"));
			Physics2D.Step(live);
			scripts.ForEach(s => s.Send("Update"));
			foreach (var routine in routines.Where(r => Due(r.due)).ToList()) {
				routines.Remove(routine);
				if (routine.script.Alive)
					Resume(routine.script, routine.routine);
			}
			foreach (var destroy in destroys.Where(d => Due(d.due)).ToList()) {
				destroys.Remove(destroy);
				destroy.obj.Kill();
			}
			if (pending >= 0)
				Build(pending);
			click = false;
		}
	}

	public static class Time {
		public static float time => Engine.frame * Engine.step;
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Input {
		public static bool GetKey(string name) => Engine.held.Contains(name);
		public static bool GetMouseButtonDown(int button) => button == 0 && Engine.click;
	}

	public class AudioClip : Object {
		public readonly float length;

		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Component {
		float end;

		public bool isPlaying => Time.time < end;

		public void PlayOneShot(AudioClip clip) {
			Debug.Log("sound: " + clip.name);
			end = Math.Max(end, Time.time + clip.length);
		}

		public void Stop() => end = 0;
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public int buildIndex;
	}

	public static class SceneManager {
		public static Scene GetActiveScene() => new Scene { buildIndex = Engine.scene };

		// At the end of the frame the running scene goes and the host's builder makes it anew.
		public static void LoadScene(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;
	}
}
