// Stand-in for the Unity engine: objects, components and the transform hierarchy, with Unity's rule
// that a destroyed object tests false and equals null. Written for this project; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public class Object {
	string _name;
	internal bool destroyed;

	public virtual string name { get { return _name; } set { _name = value; } }

	static bool Alive(Object o) { return o is not null && !o.destroyed; }
	public static implicit operator bool(Object o) { return Alive(o); }
	public static bool operator ==(Object a, Object b) {
		if (a is null || b is null) return !Alive(a) && !Alive(b);
		return ReferenceEquals(a, b);
	}
	public static bool operator !=(Object a, Object b) { return !(a == b); }
	public override bool Equals(object o) { return ReferenceEquals(this, o); }
	public override int GetHashCode() { return base.GetHashCode(); }

	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		// Only a GameObject can be cloned here; a component throws on the cast. Unity instead
		// clones the component's object and returns the copied component.
		return Engine.Instantiate((GameObject)original, position, rotation);
	}
	/// <summary>Takes effect at the end of the frame.</summary>
	public static void Destroy(Object o) { if (o) Engine.destroyQueue.Add(o); }
	/// <summary>
	/// A component throws on the cast here, whereas Unity keeps that component's GameObject.
	/// </summary>
	public static void DontDestroyOnLoad(Object o) { ((GameObject)o).keep = true; }
	public static Object FindObjectOfType(Type type) {
		foreach (GameObject g in Engine.Live())
			foreach (Component c in g.components)
				if (type.IsInstanceOfType(c)) return c;
		return null;
	}
}

public sealed class GameObject : Object {
	internal readonly List<Component> components = new List<Component>();
	internal bool prefab, keep, _active = true;
	public string tag = "Untagged";

	public GameObject() : this("New Game Object") { }
	public GameObject(string name, params Type[] types) {
		this.name = name;
		Engine.scene.Add(this);
		AddComponent(typeof(Transform));
		foreach (Type t in types) AddComponent(t);
	}

	/// <summary>An object made active wakes the scripts that have not woken yet.</summary>
	public bool active {
		get { return _active; }
		set { bool was = _active; _active = value; if (value && !was) Engine.Wake(this); }
	}
	public GameObject gameObject { get { return this; } }
	public Transform transform { get { return (Transform)components[0]; } }
	public Renderer renderer { get { return GetComponent<Renderer>(); } }
	public Collider collider { get { return GetComponent<Collider>(); } }
	public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	public Camera camera { get { return GetComponent<Camera>(); } }
	public AudioSource audio { get { return GetComponent<AudioSource>(); } }

	public Component AddComponent(Type type) { return Engine.Add(this, type); }
	public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
	public T GetComponent<T>() where T : Component {
		foreach (Component c in components) if (c is T t) return t;
		return null;
	}
	public T[] GetComponents<T>() where T : Component {
		List<T> all = new List<T>();
		foreach (Component c in components) if (c is T t) all.Add(t);
		return all.ToArray();
	}
	/// <summary>Calls the named method, private ones too, on every script of this object.</summary>
	public void SendMessage(string methodName, object value) {
		foreach (Component c in components.ToArray())
			if (c is MonoBehaviour b) Engine.Call(b, methodName, value);
	}

	public static GameObject Find(string name) {
		foreach (GameObject g in Engine.Live()) if (g.name == name) return g;
		return null;
	}
	public static GameObject FindWithTag(string tag) {
		GameObject[] all = FindGameObjectsWithTag(tag);
		return all.Length > 0 ? all[0] : null;
	}
	public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
	public static GameObject[] FindGameObjectsWithTag(string tag) {
		return Engine.Live().FindAll(g => g.tag == tag).ToArray();
	}
}

public class Component : Object {
	internal GameObject go;
	public GameObject gameObject { get { return go; } }
	public Transform transform { get { return go.transform; } }
	public Renderer renderer { get { return go.renderer; } }
	public Collider collider { get { return go.collider; } }
	public Rigidbody rigidbody { get { return go.rigidbody; } }
	public Camera camera { get { return go.camera; } }
	public AudioSource audio { get { return go.audio; } }
	public override string name { get { return go.name; } set { go.name = value; } }
	public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
	public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
	public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
}

public class Behaviour : Component {
	/// <summary>
	/// This is a plain field, so toggling it calls no OnEnable or OnDisable, unlike Unity.
	/// </summary>
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	internal bool awoken, started;
	public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
	/// <summary>Calls the named method, private ones too, after the given seconds of scaled time.</summary>
	public void Invoke(string methodName, float time) { StartCoroutine(Later(methodName, time)); }
	IEnumerator Later(string methodName, float time) {
		yield return new WaitForSeconds(time);
		Engine.Call(this, methodName, null);
	}
}

/// <summary>Children follow their parent's position and rotation; a parent's scale is not passed on.</summary>
public class Transform : Component {
	internal Vector3 localPosition, scale = new Vector3(1, 1, 1);
	internal Quaternion local = Quaternion.identity;
	internal Transform _parent;
	internal readonly List<Transform> children = new List<Transform>();

	public Vector3 position {
		get { return _parent is null ? localPosition : _parent.position + _parent.rotation * localPosition; }
		set { localPosition = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
	}
	public Quaternion rotation {
		get { return _parent is null ? local : _parent.rotation * local; }
		set { local = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value; }
	}
	public Quaternion localRotation { get { return local; } set { local = value; } }
	public Vector3 localScale { get { return scale; } set { scale = value; } }
	public Vector3 localEulerAngles { get { return local.eulerAngles; } set { local = Quaternion.Euler(value); } }
	public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
	public Vector3 right { get { return rotation * Vector3.right; } }

	/// <summary>Setting the parent keeps the world position and rotation.</summary>
	public Transform parent {
		get { return _parent; }
		set {
			Vector3 p = position;
			Quaternion r = rotation;
			if (_parent is not null) _parent.children.Remove(this);
			_parent = value;
			if (_parent is not null) _parent.children.Add(this);
			position = p;
			rotation = r;
		}
	}
	public int childCount { get { return children.Count; } }
	public Transform GetChild(int i) { return children[i]; }
	/// <summary>
	/// Matches a direct child's name only; Unity also accepts paths such as "a/b".
	/// </summary>
	public Transform Find(string name) { return children.Find(c => c.name == name); }
	public Transform FindChild(string name) { return Find(name); }
	public void DetachChildren() { foreach (Transform c in children.ToArray()) c.parent = null; }

	public void Rotate(float x, float y, float z) { local = local * Quaternion.Euler(new Vector3(x, y, z)); }
	public void Rotate(Vector3 euler) { Rotate(euler.x, euler.y, euler.z); }
	public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }
	public void Translate(Vector3 v) { Translate(v.x, v.y, v.z); }
}
}
