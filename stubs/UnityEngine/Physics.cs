// Stand-in for the Unity engine's physics: bodies under gravity, box colliders of the object's scale
// that meet (no collision response) and rays that hit them. Written for this project; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine {

public class Rigidbody : Component {
	Vector3 v, force;
	bool asleep;
	public bool isKinematic;
	public bool useGravity = true;

	public Vector3 velocity { get { return v; } set { v = value; asleep = false; } }
	/// <summary>Applied over the next fixed step, to a body of mass 1.</summary>
	public void AddForce(Vector3 f) { force = force + f; asleep = false; }
	public void Sleep() { asleep = true; v = Vector3.zero; }
	public void WakeUp() { asleep = false; }

	internal void Move() {
		if (isKinematic || asleep) return;
		v = v + (force + (useGravity ? Physics.gravity : Vector3.zero)) * Time.deltaTime;
		force = Vector3.zero;
		transform.position = transform.position + v * Time.deltaTime;
	}
}

/// <summary>A box of the object's localScale around its position; rotation is ignored.</summary>
public class Collider : Behaviour {
	public bool isTrigger;

	public bool Raycast(Ray ray, out RaycastHit hit, float distance) {
		hit = new RaycastHit();
		if (!enabled) return false;
		float near = 0, far = distance;
		for (int i = 0; i < 3; i++) {
			float o = ray.origin[i], d = ray.direction[i], c = transform.position[i], h = Math.Abs(transform.localScale[i]) / 2;
			if (d == 0) {
				if (Math.Abs(o - c) > h) return false;
				continue;
			}
			float t1 = (c - h - o) / d, t2 = (c + h - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			if (near > far) return false;
		}
		hit.transform = transform;
		hit.distance = near;
		return true;
	}

	internal bool Overlaps(Collider other) {
		Vector3 a = transform.position, b = other.transform.position, sa = transform.localScale, sb = other.transform.localScale;
		for (int i = 0; i < 3; i++)
			if (Math.Abs(a[i] - b[i]) * 2 >= Math.Abs(sa[i]) + Math.Abs(sb[i])) return false;
		return true;
	}
}

public class Collision {
	public GameObject gameObject;
	public Transform transform;
	public Rigidbody rigidbody;
	internal Collision(Collider other) {
		gameObject = other.gameObject;
		transform = other.transform;
		rigidbody = other.rigidbody;
	}
}

public static class Physics {
	internal static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
	internal static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

	/// <summary>The nearest enabled collider along the ray, triggers included.</summary>
	public static bool Raycast(Ray ray, out RaycastHit hit, float distance) {
		hit = new RaycastHit();
		bool found = false;
		foreach (GameObject g in Engine.Live()) {
			RaycastHit h;
			Collider c = g.collider;
			if (c && c.Raycast(ray, out h, distance) && (!found || h.distance < hit.distance)) {
				hit = h;
				found = true;
			}
		}
		return found;
	}

	/// <summary>Moves the bodies, then sends OnCollisionEnter to both objects of each pair that starts to overlap.</summary>
	internal static void Step() {
		List<Collider> solid = new List<Collider>();
		foreach (GameObject g in Engine.Live()) {
			Rigidbody r = g.rigidbody;
			if (r) r.Move();
			Collider c = g.collider;
			if (c && c.enabled && !c.isTrigger) solid.Add(c);
		}
		List<KeyValuePair<Collider, Collider>> now = new List<KeyValuePair<Collider, Collider>>();
		for (int i = 0; i < solid.Count; i++)
			for (int j = i + 1; j < solid.Count; j++)
				if ((Moving(solid[i]) || Moving(solid[j])) && solid[i].Overlaps(solid[j]))
					now.Add(new KeyValuePair<Collider, Collider>(solid[i], solid[j]));
		List<KeyValuePair<Collider, Collider>> met = now.FindAll(p => !touching.Contains(p));
		touching.Clear();
		touching.UnionWith(now);
		foreach (KeyValuePair<Collider, Collider> p in met) {
			p.Key.gameObject.SendMessage("OnCollisionEnter", new Collision(p.Value));
			p.Value.gameObject.SendMessage("OnCollisionEnter", new Collision(p.Key));
		}
	}

	static bool Moving(Collider c) {
		Rigidbody r = c.rigidbody;
		return r && !r.isKinematic;
	}
}
}
