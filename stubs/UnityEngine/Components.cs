// Stand-in for the Unity engine: cameras, renderers and audio. Nothing is drawn; a sound is a line of
// output naming its clip. Written for this project; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine {

public class Camera : Behaviour {
	/// <summary>The first enabled camera tagged MainCamera.</summary>
	public static Camera main {
		get {
			foreach (Camera c in allCameras) if (c.gameObject.tag == "MainCamera") return c;
			return null;
		}
	}
	public static Camera mainCamera { get { return main; } }
	public static Camera[] allCameras {
		get {
			List<Camera> all = new List<Camera>();
			foreach (GameObject g in Engine.Live())
				foreach (Camera c in g.GetComponents<Camera>()) if (c.enabled) all.Add(c);
			return all.ToArray();
		}
	}
	/// <summary>A screen point is the world point with the same x and y, looked at along +z.</summary>
	public Ray ScreenPointToRay(Vector3 point) {
		return new Ray(new Vector3(point.x, point.y, transform.position.z), Vector3.forward);
	}
}

public class Renderer : Behaviour {
	public Material material;
}

public class Material : Object {
	/// <summary>Shader values: with nothing drawn, there is nothing to set.</summary>
	public void SetFloat(string propertyName, float value) { }
}

public class AudioClip : Object { }

public class AudioSource : Behaviour {
	public bool mute;
	public bool playOnAwake = true;
	public AudioClip clip;
	public float time;
	bool playing;

	public bool isPlaying { get { return playing; } }
	public void Play() {
		playing = true;
		if (!mute) Sound(clip, time);
	}
	public void Stop() { playing = false; }
	public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Sound(clip, 0); }

	static void Sound(AudioClip clip, float from) {
		if (clip) Console.WriteLine("sound: " + clip.name + (from > 0 ? " from " + from + "s" : ""));
	}
}
}
