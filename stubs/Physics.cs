// Stand-in for Unity's 2D physics and its orthographic camera: boxes only. A body falls, lands on the
// top of solid boxes and enters triggers; nothing pushes sideways.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Collider2D : Behaviour {
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;
		public bool isTrigger;

		internal Vector2 center {
			get { return new Vector2(transform.position.x + offset.x, transform.position.y + offset.y); }
		}

		internal float bottom {
			get { return center.y - size.y / 2; }
		}

		internal float top {
			get { return center.y + size.y / 2; }
		}

		internal bool overlapsX(Collider2D other) {
			return Math.Abs(center.x - other.center.x) < (size.x + other.size.x) / 2;
		}

		internal bool overlaps(Collider2D other) {
			return overlapsX(other) && Math.Abs(center.y - other.center.y) < (size.y + other.size.y) / 2;
		}

		// The squared distance from a point to this box.
		internal float distance2(Vector2 p) {
			float dx = Math.Max(Math.Abs(p.x - center.x) - size.x / 2, 0);
			float dy = Math.Max(Math.Abs(p.y - center.y) - size.y / 2, 0);
			return dx * dx + dy * dy;
		}
	}

	public class Collision2D {
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float mass = 1;
		public float gravityScale = 1;
		internal List<Collider2D> contacts = new List<Collider2D>();
		internal List<Collider2D> touching = new List<Collider2D>();

		/// <summary>
		/// Velocity changes at once by force over mass times the frame time; Unity's default force
		/// mode applies it at the next physics step over the fixed time step.
		/// </summary>
		public void AddForce(Vector2 force) {
			velocity.x += force.x / mass * Time.deltaTime;
			velocity.y += force.y / mass * Time.deltaTime;
		}
	}

	public struct LayerMask {
		public int value;

		public static implicit operator int(LayerMask mask) {
			return mask.value;
		}

		public static implicit operator LayerMask(int value) {
			return new LayerMask { value = value };
		}
	}

	public struct RaycastHit2D {
		public Collider2D collider;

		public Transform transform {
			get { return collider == null ? null : collider.transform; }
		}
	}

	public static class Physics2D {
		const float gravity = -9.81f;

		static IEnumerable<Collider2D> colliders() {
			return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled);
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) {
			return colliders().FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.distance2(point) <= radius * radius);
		}

		// The scripts cast along the camera's view, so the hit is the collider that holds the origin.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) {
			return new RaycastHit2D { collider = colliders().FirstOrDefault(c => c.distance2(origin) == 0) };
		}

		internal static void step() {
			float dt = Time.deltaTime;
			List<Collider2D> all = colliders().ToList();
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) {
				Collider2D own = body.GetComponent<Collider2D>();
				body.velocity.y += gravity * body.gravityScale * dt;
				float oldBottom = own == null ? 0 : own.bottom;
				body.transform.position += new Vector3(body.velocity.x * dt, body.velocity.y * dt, 0);
				if (own == null) {
					continue;
				}
				List<Collider2D> contacts = new List<Collider2D>();
				foreach (Collider2D c in all.Where(c => !c.isTrigger && !own.isTrigger && c.gameObject != body.gameObject && own.overlapsX(c))) {
					if (body.velocity.y <= 0 && oldBottom >= c.top - 0.001f && own.bottom <= c.top) {
						body.transform.position += new Vector3(0, c.top - own.bottom, 0);
						body.velocity.y = 0;
						contacts.Add(c);
					}
				}
				// Only enter messages are sent: no stay or exit message ever follows, whereas
				// Unity also sends OnCollisionStay2D, OnCollisionExit2D, OnTriggerStay2D and
				// OnTriggerExit2D.
				foreach (Collider2D c in contacts.Except(body.contacts)) {
					body.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D());
					c.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D());
				}
				body.contacts = contacts;
				List<Collider2D> touching = all.Where(c => (c.isTrigger || own.isTrigger) && c.gameObject != body.gameObject && own.overlaps(c)).ToList();
				foreach (Collider2D c in touching.Except(body.touching)) {
					body.gameObject.SendMessage("OnTriggerEnter2D", c);
					c.gameObject.SendMessage("OnTriggerEnter2D", own);
				}
				body.touching = touching;
			}
		}
	}

	// Orthographic, five world units from the centre to the top of the screen.
	public class Camera : Behaviour {
		const float halfHeight = 5;

		public static Camera main {
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); }
		}

		static Vector2 half {
			get { return new Vector2(halfHeight * Screen.width / Screen.height, halfHeight); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
		}

		public Vector3 ViewportToWorldPoint(Vector3 v) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (v.x * 2 - 1) * half.x, c.y + (v.y * 2 - 1) * half.y, c.z + v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / half.x / 2 + 0.5f, (p.y - c.y) / half.y / 2 + 0.5f, p.z - c.z);
		}
	}
}
