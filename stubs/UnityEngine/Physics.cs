// A plain stand-in for the Unity engine, not Unity itself: vectors, colliders, bodies and ray casts, with no rotation, scale, gravity or collision solving.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	
	public struct Vector2 {
		
		public float x, y;
		
		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
		
		public static Vector2 zero { get { return new Vector2(0, 0); } }
	}
	
	public struct Vector3 {
		
		public float x, y, z;
		
		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		
		public float this[int index] { get { return index == 0 ? x : index == 1 ? y : z; } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}
	
	public struct Bounds {
		
		public Vector3 center, extents;
		
		public Bounds(Vector3 center, Vector3 size) {
			this.center = center;
			extents = size * 0.5f;
		}
		
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}
	
	public abstract class Collider : Component {
		
		public bool enabled = true;
		public abstract Bounds bounds { get; }
	}
	
	public class BoxCollider : Collider {
		
		public Vector3 center, size;
		
		public override Bounds bounds { get { return new Bounds(transform.position + center, size); } }
	}
	
	public class CapsuleCollider : Collider {
		
		public Vector3 center;
		public float radius, height;
		
		/// <summary>
		/// Always stands along y, unlike Unity's capsule, which can also lie along x or z through
		/// its direction setting.
		/// </summary>
		public override Bounds bounds { get { return new Bounds(transform.position + center, new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2)); } }
	}
	
	public class Rigidbody : Component {
		
		public Vector3 velocity;
		public float mass = 1;
		
		// A force changes the velocity by force over mass for one frame.
		public void AddForce(Vector3 force) {
			velocity += force * (Time.deltaTime / mass);
		}
		
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) {
			Vector3 away = transform.position - explosionPosition;
			float distance = away.magnitude;
			if(distance < explosionRadius) {
				AddForce((distance > 0 ? away * (1 / distance) : Vector3.up) * (explosionForce * (1 - distance / explosionRadius)));
			}
		}
	}
	
	public class Collision {
		
		public readonly GameObject gameObject;
		
		/// <summary>
		/// Holds only the other object, unlike Unity's Collision, which also gives contact points
		/// and relative velocity.
		/// </summary>
		public Collision(GameObject other) {
			gameObject = other;
		}
		
		public Transform transform { get { return gameObject.transform; } }
	}
	
	public struct RaycastHit {
		
		public Transform transform;
	}
	
	public static class Physics {
		
		/// <summary>
		/// The default mask -1 also tests the Ignore Raycast layer, unlike Unity, whose default
		/// mask skips that layer.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = -1) {
			hitInfo = new RaycastHit();
			foreach(Collider collider in Colliders()) {
				if((layerMask & (1 << collider.gameObject.layer)) == 0) {
					continue;
				}
				// Where the ray enters and leaves the bounds, axis by axis; one that starts inside does not hit.
				Bounds bounds = collider.bounds;
				float enter = float.NegativeInfinity, leave = float.PositiveInfinity;
				for(int axis = 0; axis < 3; axis++) {
					if(direction[axis] == 0) {
						if(origin[axis] < bounds.min[axis] || origin[axis] > bounds.max[axis]) {
							enter = float.PositiveInfinity;
						}
						continue;
					}
					float near = (bounds.min[axis] - origin[axis]) / direction[axis];
					float far = (bounds.max[axis] - origin[axis]) / direction[axis];
					enter = Math.Max(enter, Math.Min(near, far));
					leave = Math.Min(leave, Math.Max(near, far));
				}
				if(enter >= 0 && enter <= leave && enter <= maxDistance) {
					maxDistance = enter;
					hitInfo.transform = collider.transform;
				}
			}
			return hitInfo.transform;
		}
		
		public static Collider[] OverlapSphere(Vector3 position, float radius) {
			List<Collider> found = new List<Collider>();
			foreach(Collider collider in Colliders()) {
				Bounds bounds = collider.bounds;
				float squared = 0;
				for(int axis = 0; axis < 3; axis++) {
					float outside = Math.Max(0, Math.Max(bounds.min[axis] - position[axis], position[axis] - bounds.max[axis]));
					squared += outside * outside;
				}
				if(squared <= radius * radius) {
					found.Add(collider);
				}
			}
			return found.ToArray();
		}
		
		static List<Collider> Colliders() {
			List<Collider> colliders = new List<Collider>();
			foreach(GameObject gameObject in Engine.objects) {
				foreach(Component component in gameObject.components) {
					Collider collider = component as Collider;
					if(gameObject.activeSelf && collider && collider.enabled) {
						colliders.Add(collider);
					}
				}
			}
			return colliders;
		}
	}
}
