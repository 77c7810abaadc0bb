// The start: does Unity's part for the game. It builds each scene the game loads (Scenes.cs), runs
// frames, and feeds the input typed on standard input, one command a line.
using System;
using System.Globalization;
using UnityEngine;

public static class Host {
	public static void Main() {
		Start();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
	}

	/// <summary>Starts the game at the Title scene.</summary>
	public static void Start() {
		Engine.Reset();
		Engine.sceneBuilder = Scenes.Build;
		Application.LoadLevel("Title");
		Engine.Step();
	}

	public static void Run(string line) {
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		try {
			switch (w[0]) {
			case "frames": Frames(w.Length > 1 ? int.Parse(w[1]) : 1); break;
			case "click": Press(Position(w, 1, w.Length), 1); break;
			case "hold": Press(Position(w, 1, w.Length - 1), int.Parse(w[w.Length - 1])); break;
			case "swipe": Engine.Feed(false, Input.mousePosition, Number(w[1])); Frames(1); break;
			case "key": Engine.Feed(false, Input.mousePosition, 0, (KeyCode)Enum.Parse(typeof(KeyCode), w[1])); Frames(1); break;
			case "move":
				Transform t = Find(string.Join(" ", w, 1, w.Length - 3)).transform;
				t.position = new Vector3(Number(w[w.Length - 2]), Number(w[w.Length - 1]), t.position.z);
				break;
			case "show": Show(string.Join(" ", w, 1, w.Length - 1)); break;
			case "state": State(); break;
			default: Console.WriteLine("unknown command: " + line); break;
			}
		} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
			Console.WriteLine("bad command: " + line + " (" + e.Message + ")");
		}
	}

	static void Frames(int n) {
		for (int i = 0; i < n && !Engine.quit; i++) Engine.Step();
	}

	/// <summary>Fire1 down at the point for the given frames, then up on the next one.</summary>
	static void Press(Vector3 at, int frames) {
		Engine.Feed(true, at);
		Frames(frames);
		Engine.Feed(false, at);
		Frames(1);
	}

	/// <summary>Words from..to name an active object, or are its X Y.</summary>
	static Vector3 Position(string[] w, int from, int to) {
		float x, y;
		if (to - from == 2 && float.TryParse(w[from], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
			&& float.TryParse(w[from + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)) {
			return new Vector3(x, y, 0);
		}
		return Find(string.Join(" ", w, from, to - from)).transform.position;
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static GameObject Find(string name) {
		GameObject g = GameObject.Find(name);
		if (!g) throw new ArgumentException("no active object named " + name);
		return g;
	}

	/// <summary>What a player would see of each active object of that name.</summary>
	static void Show(string name) {
		Find(name);
		foreach (GameObject g in Engine.Live()) {
			if (g.name != name) continue;
			string s = g.name + " at " + g.transform.position;
			Renderer r = g.renderer;
			if (r) s += ", renderer " + (r.enabled ? "on" : "off") + (r.material ? " " + r.material.name : "");
			tk2dSprite sprite = g.GetComponent<tk2dSprite>();
			if (sprite) s += ", sprite " + sprite.spriteId;
			AudioSource a = g.audio;
			if (a) s += a.mute ? ", audio muted" : ", audio on";
			Rigidbody body = g.rigidbody;
			if (body) s += ", velocity " + body.velocity;
			Console.WriteLine(s);
		}
	}

	static void State() {
		string s = "level " + Application.loadedLevelName + ", status " + Stage.status
			+ ", lives " + GameController.lives + "/" + GameController.maxlives;
		LevelManagerScript m = (LevelManagerScript)UnityEngine.Object.FindObjectOfType(typeof(LevelManagerScript));
		if (m) s += ", act " + m.act + ", level " + m.currentLevel + " of " + m.levelsPerAct + ", score " + m.score + ", high score " + m.highScore;
		Console.WriteLine(s + ", time scale " + Time.timeScale);
	}
}
