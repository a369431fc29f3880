// Stand-in for the Unity engine: objects, components, scripts and transforms; no renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class SerializeField : Attribute {
	}

	public class Object {
		public string name;
		internal bool destroyed;

		internal virtual bool Alive => !destroyed;

		// A destroyed object, or a component of one, equals null.
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || !a.Alive) && (b is null || !b.Alive);
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj, Time.time + t));

		internal virtual void Kill() => destroyed = true;

		// Copies the object with its children and components; fields that point into the
		// original's tree point to the copy's part.
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object>();
			var copy = original.Copy(map);
			foreach (var component in map.Values.OfType<Component>())
				for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
					foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (field.GetValue(component) is Object value && map.TryGetValue(value, out var to))
							field.SetValue(component, to);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		internal Object Clone() => (Object)MemberwiseClone();
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; private set; }
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) => activeSelf = value;

		public bool CompareTag(string tag) => this.tag == tag;

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// Awake waits here for the next Engine.Step, while Unity runs it during AddComponent.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

		internal GameObject Copy(Dictionary<Object, Object> map) {
			var copy = (GameObject)Clone();
			map[this] = copy;
			copy.components = components.Select(c => {
				var k = (Component)c.Clone();
				k.gameObject = copy;
				if (k is MonoBehaviour script) script.awoken = script.started = false;
				return (Component)(map[c] = k);
			}).ToList();
			copy.transform = (Transform)map[transform];
			copy.transform.children = transform.children.Select(t => t.gameObject.Copy(map).transform).ToList();
			Engine.objects.Add(copy);
			return copy;
		}

		internal override void Kill() {
			destroyed = true;
			Engine.objects.Remove(this);
			foreach (var child in transform.children)
				child.gameObject.Kill();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		internal override bool Alive => !destroyed && gameObject.Alive;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		// Runs at once up to the first yield; the frame loop goes on with it.
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

		// The engine calls scripts' methods by name, private ones too.
		internal void Send(string message, params object[] args) =>
			GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class Transform : Component {
		public Vector3 localPosition;
		/// <summary>
		/// Each transform's rotation stands alone here, whereas in Unity a child's rotation turns
		/// with its parent's.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent {
			get => parentTransform;
			// Unity keeps the world position when the parent is set and detaches on null. This
			// keeps localPosition, throws on null and leaves the old parent's children as they
			// were.
			set {
				parentTransform = value;
				value.children.Add(this);
			}
		}

		// A child sits at its parent's position plus the parent's rotation applied to its offset.
		public Vector3 position {
			get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
	}
}
