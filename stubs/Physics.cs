// Stand-in for the Unity engine: 2D bodies that move by their velocity, box colliders and the
// collision messages; no collision response, drag or gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Rigidbody2D : Component {
		public Vector2 velocity;

		// Mass 1: the velocity grows by the force times the step.
		public void AddForce(Vector2 force) => velocity += force * Engine.step;
	}

	// A box of the given size centred on its object.
	public class Collider2D : Component {
		public Vector2 size = new Vector2(1, 1);

		internal bool Touches(Collider2D other) {
			Vector2 d = transform.position - other.transform.position;
			return Math.Abs(d.x) * 2 < size.x + other.size.x && Math.Abs(d.y) * 2 < size.y + other.size.y;
		}
	}

	public class Collision2D {
		public GameObject gameObject { get; internal set; }
	}

	public static class Physics2D {
		static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
		static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		public static void IgnoreCollision(Collider2D a, Collider2D b) {
			ignored.Add((a, b));
			ignored.Add((b, a));
		}

		public static void IgnoreLayerCollision(int layer1, int layer2) {
			ignoredLayers.Add((layer1, layer2));
			ignoredLayers.Add((layer2, layer1));
		}

		internal static void Reset() {
			ignored.Clear();
			ignoredLayers.Clear();
			touching.Clear();
		}

		// Moves the bodies, then tells both sides of each contact that begins.
		internal static void Step(List<GameObject> live) {
			foreach (var body in live.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b is not null))
				body.transform.position += (Vector3)(body.velocity * Engine.step);
			var colliders = live.Select(o => o.GetComponent<Collider2D>()).Where(c => c is not null).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					var (a, b) = (colliders[i], colliders[j]);
					if (!a.Touches(b) || ignored.Contains((a, b)) || ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer)))
						continue;
					now.Add((a, b));
					if (!touching.Contains((a, b))) {
						Hit(a, b);
						Hit(b, a);
					}
				}
			touching = now;
		}

		static void Hit(Collider2D self, Collider2D other) {
			foreach (var script in self.gameObject.components.OfType<MonoBehaviour>().ToList())
				script.Send("OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
		}
	}
}
