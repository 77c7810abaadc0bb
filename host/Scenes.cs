// The host's scene builder, doing the part of Unity's scene files: each scene the game loads is built
// in code with only the objects that the scripts look up or are wired to. Art and sound are blank
// placeholders, named so that `show` tells them apart.
using System;
using UnityEngine;

public static class Scenes {
	/// <summary>
	/// Builds the named scene from scratch. A name with no case here prints a line and builds
	/// nothing.
	/// </summary>
	public static void Build(string name) {
		Console.WriteLine("scene: " + name);
		switch (name) {
		case "Title": Title(); break;
		case "Tutorial": Tutorial(); break;
		case "Menu1": Menu1(); break;
		case "Menu2": Menu2(); break;
		case "UI": UI(); break;
		case "Clear": Clear(); break;
		case "GameOverScreen": GameOverScreen(); break;
		default:
			// Every name starting with "Level", such as "Level1-2", gets the same single layout.
			if (name.StartsWith("Level")) Level();
			else Console.WriteLine("no scene named " + name);
			break;
		}
	}

	static void Title() {
		Cam("Main Camera", "titleBGM");
		ButtonController bc = Script<ButtonController>("ButtonController");
		// Method names are plain strings, so the compiler does not check them against
		// ButtonController. Each must match a method there exactly as spelled.
		bc.btnOnOff = new[] { Button("Play", 0, -1, 1, bc, "Play"), Button("Tutorial", 0, -2.2f, 1, bc, "Tutorial"), Button("Quit", 0, -3.4f, 1, bc, "OpenDialog") };
		// The mute button's method name is read from bc's own field at this point, so that field
		// must already hold its value.
		bc.muteBtn = Button("Mute", 4, 3, 1, bc, bc.muteMethod);
		bc.muteOnOffMaterials = Mats("muteOff", "muteOn");
		bc.dialogObjects = new[] { Seen("DialogBG", 0, 1.5f, 2.5f, "dialog", typeof(Collider)), Button("Cancel", -0.6f, 1, 0.5f, bc, "DialogCansel"), Button("DialogQuit", 0.6f, 1, 0.5f, bc, "DialogQuit") };
		bc.dialogOnOffMaterials = Mats("cancelOff", "cancelOn", "quitOff", "quitOn");
		// Materials come in off/on pairs per button: index 0 is cancel's off look and index 2 is
		// quit's.
		bc.dialogObjects[1].renderer.material = bc.dialogOnOffMaterials[0];
		bc.dialogObjects[2].renderer.material = bc.dialogOnOffMaterials[2];
		// The dialog starts hidden. Making an object active again wakes any of its scripts that
		// have not woken yet.
		foreach (GameObject g in bc.dialogObjects) g.active = false;
		// PrefManager can only be added once the object exists, so the button starts with no
		// script and gets its own PrefManager on the next line.
		GameObject clear = Button("ClearData", -4, 3, 1, null, "AllClearPrefs");
		clear.GetComponent<UIButton>().scriptWithMethodToInvoke = clear.AddComponent<PrefManager>();
	}

	static void Tutorial() {
		Cam("Main Camera", "tutorialBGM").gameObject.AddComponent<PlayPoint>();
		ButtonController bc = Script<ButtonController>("ButtonController");
		bc.tutorialBgMaterials = Mats("page1", "page2", "page3");
		bc.tutorialBG = Seen("TutorialBG", 0, 0, 8, "page1");
		Button("Next", 3, -3, 1, bc, "TutorialNext");
		Button("Back", -3, -3, 1, bc, "TutorialBack");
	}

	static void Menu1() {
		Cam("Main Camera", "menuBGM");
		ButtonController bc = Script<ButtonController>("ButtonController");
		bc.stageOffMaterials = Mats("stage1", "stage2", "stage3");
		bc.stageOnMaterials = Mats("stage1On", "stage2On", "stage3On");
		CreateStage create = Script<CreateStage>("CreateStage");
		// CreateStage must already have sized stageList. Stage i fills slot i - 1, so stage
		// numbers run from 1.
		for (int i = 1; i <= create.stageList.Length; i++) {
			GameObject stage = Seen("Stage" + i, 0, -20, 1, "stage" + i, typeof(Collider), typeof(UIButton), typeof(LoadStage));
			// This is set after Seen, so it replaces the uniform size of 1.
			stage.transform.localScale = new Vector3(600, 400, 1);
			stage.tag = "ScrollImage";
			// Child keeps the world position, so the title sits at y 150, which is 170 above the
			// stage at -20.
			Child(stage, Seen("StageTitle", 0, 150, 1, "stageTitle" + i));
			// Digits reads the stage's position, so the stage must be placed first. At (0, -20)
			// the score row lands at y -120 and the stage number at y 80.
			Digits(stage.GetComponent<LoadStage>(), stage, i);
			create.stageList[i - 1] = Prefab(stage);
		}
		Script<ScrollImage>("ScrollImage");
		Seen("BackBtn", -400, 300, 100, "back", typeof(Collider), typeof(UIButton));
	}

	static void Menu2() {
		Cam("Main Camera", "menuBGM");
		Script<ButtonController>("ButtonController");
		GameObject room = Seen("Room", 0, 0, 160, "room", typeof(Collider), typeof(UIButton), typeof(LoadRoomScore));
		LoadRoomScore score = room.GetComponent<LoadRoomScore>();
		score.point1 = Child(room, Seen("Star1", -40, -60, 30, "star"));
		score.point2 = Child(room, Seen("Star2", 0, -60, 30, "star"));
		score.point3 = Child(room, Seen("Star3", 40, -60, 30, "star"));
		// These digit sprites go into no field; the tests read them by name under the room.
		Child(room, Seen("Num1", 0, 0, 1, "digits", typeof(tk2dSprite)));
		Child(room, Seen("Num2", 0, 0, 1, "digits", typeof(tk2dSprite)));
		Script<CreateRoom>("CreateRoom").room = Prefab(room);
		GameObject stage = Seen("StageScore", 350, 300, 1, "stageScore", typeof(LoadStage));
		Digits(stage.GetComponent<LoadStage>(), stage, 0);
		Seen("BackBtn", -450, -300, 100, "back", typeof(Collider), typeof(UIButton));
	}

	/// <summary>The summed stars and the stage number, two digit sprites each.</summary>
	static void Digits(LoadStage stage, GameObject g, int stageId) {
		// All four are children placed in world terms: tens 20 left of g, ones 20 right, score 100
		// below, stage number 100 above. For g at (350, 300), Score10 goes to (330, 200) and
		// StageNum1 to (370, 400).
		stage.stageId = stageId;
		Vector3 at = g.transform.position;
		stage.score10 = Child(g, Seen("Score10", at.x - 20, at.y - 100, 1, "digits", typeof(tk2dSprite)));
		stage.score1 = Child(g, Seen("Score1", at.x + 20, at.y - 100, 1, "digits", typeof(tk2dSprite)));
		stage.stageNum10 = Child(g, Seen("StageNum10", at.x - 20, at.y + 100, 1, "digits", typeof(tk2dSprite)));
		stage.stageNum1 = Child(g, Seen("StageNum1", at.x + 20, at.y + 100, 1, "digits", typeof(tk2dSprite)));
	}

	/// <summary>Every level: the sling on the left, the target Ninzya on the plain shot's arc.</summary>
	static void Level() {
		Cam("Main Camera", "stageBGM").gameObject.AddComponent<CameraMovementII>();
		Obj("TouchLange", -3.17f, 0, 1);
		// z 5 keeps the background behind the z 0 objects as seen from the camera at z -10.
		Seen("BG", 0, 0, 1, "bg").transform.position = new Vector3(0, 0, 5);
		// Every level shares a best of two shots.
		Script<Stage>("Stage").bestClearShotNum = 2;

		GameObject canon = Obj("Canon", -3, -0.5f, 1, typeof(Collider), typeof(SlingShot));
		canon.collider.isTrigger = true;
		SlingShot sling = canon.GetComponent<SlingShot>();
		sling.gunBase = Child(canon, Seen("GunBase", -3, -0.5f, 1, "gun", typeof(tk2dAnimatedSprite), typeof(AudioSource)));
		sling.gunBase.audio.clip = Clip("gunCharge");
		sling.gunEffect = Child(canon, Seen("GunEffect", -2.5f, -0.5f, 1, "gunEffect", typeof(tk2dAnimatedSprite)));
		sling.face = Child(canon, Seen("Face", -2.9f, -0.5f, 0.3f, "face", typeof(tk2dSprite), typeof(Rigidbody)));
		sling.face.rigidbody.useGravity = false;
		sling.sound01 = Clip("gunFire");
		// This array order is the firing order; the tests expect red, then blue, then green.
		sling.shotPrefab = new[] { Prefab(Seen("Red", 0, 0, 0.3f, "red")), Prefab(Seen("Blue", 0, 0, 0.3f, "blue")), Prefab(Seen("Green", 0, 0, 0.3f, "green")) };
		GameObject effect = Prefab(Seen("Effect", 0, 0, 1, "effect", typeof(tk2dAnimatedSprite)));
		GameObject jet = Prefab(Seen("Jet", 0, 0, 1, "jet", typeof(tk2dSprite)));
		GameObject container = Prefab(Obj("JetContainer", 0, 0, 1));
		// Red gets no ability component. The effect, jet and container templates are shared by all
		// three shots.
		sling.shotRed = Shot("ShotRed", null, effect, jet, container);
		sling.shotBlue = Shot("ShotBlue", typeof(BlueNinzya), effect, jet, container);
		sling.shotGreen = Shot("ShotGreen", typeof(GrennNinzya), effect, jet, container);
		// The tests read the remaining lives from Num1.
		Seen("Num1", -6, 4, 0.5f, "digits", typeof(tk2dSprite));
		Seen("Num2", -5.5f, 4, 0.5f, "digits", typeof(tk2dSprite));

		// The scale set after Seen stretches the floor to 6 by 0.4.
		Seen("Floor", -3, -1.6f, 1, "floor", typeof(Collider), typeof(RecoveryScript)).transform.localScale = new Vector3(6, 0.4f, 1);
		GameObject block = Block("Block", 5, 2.5f, 0.6f, effect);
		// Box is Block's child, and both start kinematic.
		Child(block, Block("Box", 5, 3.1f, 0.5f, effect));
		Block("Ninzya", 2.2f, 0.7f, 0.5f, effect);
		Seen("Coin", 0, 2.5f, 0.3f, "coin", typeof(CoinBehaviour));
	}

	static GameObject Shot(string name, Type ability, GameObject effect, GameObject jet, GameObject container) {
		// PlayerBase is added before the ability, so GetComponent<PlayerBase> below finds it first
		// even if the ability type derives from it.
		GameObject g = Seen(name, 0, 0, 0.3f, name, typeof(tk2dSprite), typeof(Rigidbody), typeof(Collider), typeof(AudioSource), typeof(PlayerBase));
		if (ability != null) g.AddComponent(ability);
		PlayerBase shot = g.GetComponent<PlayerBase>();
		shot.voice = new[] { Clip(name + "Voice") };
		shot.effect = effect;
		shot.jetPrefab = jet;
		shot.container = container;
		return Prefab(g);
	}

	/// <summary>A block resting in place (kinematic) until it is freed.</summary>
	static GameObject Block(string name, float x, float y, float size, GameObject effect) {
		// The object's name doubles as its material name.
		GameObject g = Seen(name, x, y, size, name, typeof(Rigidbody), typeof(Collider), typeof(ObjectBase));
		g.rigidbody.isKinematic = true;
		ObjectBase block = g.GetComponent<ObjectBase>();
		block.effect = effect;
		block.clip01 = Clip("hit");
		block.clip02 = new[] { Clip("break") };
		return g;
	}

	static void UI() {
		GameObject camera = Obj("UI Camera", 0, 0, 1, typeof(Camera));
		// z -10 keeps the UI camera in front of the z 0 buttons.
		camera.transform.position = new Vector3(0, 0, -10);
		ButtonController bc = Script<ButtonController>("ButtonController");
		bc.rayCastCamera = camera.camera;
		bc.btnPause = Button("Pause", -7, 4.5f, 0.6f, bc, "Pause");
		bc.btnReplay = Button("Replay", -6, 4.5f, 0.6f, bc, "Restart");
		bc.hideScreen = Seen("HideScreen", 0, 0, 1, "hideScreen", typeof(Collider));
		// z 1 puts the screen behind the pause buttons, and the next line stretches it to 20 by
		// 12.
		bc.hideScreen.transform.position = new Vector3(0, 0, 1);
		bc.hideScreen.transform.localScale = new Vector3(20, 12, 1);
		bc.MenuPause = Seen("MenuPause", 0, 1.5f, 3, "pausePanel");
		// MenuPause stays active with only its renderer off, unlike the buttons below, which are
		// deactivated.
		bc.MenuPause.renderer.enabled = false;
		bc.menuBtnContinue = Button("Continue", 0, 0.5f, 0.8f, bc, "Continue");
		bc.menuBtnbtnRestart = Button("Restart", -1.2f, 0.5f, 0.8f, bc, "Restart");
		bc.menuBtnbtnMenu = Button("Menu", 1.2f, 0.5f, 0.8f, bc, "returnMenu");
		foreach (GameObject g in new[] { bc.hideScreen, bc.menuBtnContinue, bc.menuBtnbtnRestart, bc.menuBtnbtnMenu }) g.active = false;
	}

	static void Clear() {
		Cam("Main Camera", "clearBGM");
		Seen("Result", 0, 2, 3, "result");
		// In this scene the stars are separate objects, not children of a room.
		LoadRoomScore score = Script<LoadRoomScore>("Score");
		score.point1 = Seen("Star1", -1, 0.5f, 0.8f, "star");
		score.point2 = Seen("Star2", 0, 0.5f, 0.8f, "star");
		score.point3 = Seen("Star3", 1, 0.5f, 0.8f, "star");
		ButtonController bc = Script<ButtonController>("ButtonController");
		bc.menuBtnNext = Button("Next", 1.2f, -1.5f, 0.8f, bc, "Next");
		bc.menuBtnbtnMenu = Button("Menu", -1.2f, -1.5f, 0.8f, bc, "returnMenu");
		bc.menuBtnbtnRestart = Button("Restart", 0, -1.5f, 0.8f, bc, "Restart");
	}

	static void GameOverScreen() {
		Seen("Faild", 0, 2, 3, "faild");
		ButtonController bc = Script<ButtonController>("ButtonController");
		bc.menuBtnNext = Button("Next", 1.2f, -1.5f, 0.8f, bc, "Next");
		bc.menuBtnbtnRestart = Button("Restart", 0, -1.5f, 0.8f, bc, "Restart");
		bc.menuBtnbtnMenu = Button("Menu", -1.2f, -1.5f, 0.8f, bc, "returnMenu");
	}

	static GameObject Obj(string name, float x, float y, float size, params Type[] types) {
		GameObject g = new GameObject(name, types);
		// Every object starts at z 0; callers that need depth move it afterwards.
		g.transform.position = new Vector3(x, y, 0);
		// size scales x and y only; z stays 1.
		g.transform.localScale = new Vector3(size, size, 1);
		return g;
	}

	/// <summary>An object with a renderer showing a blank material of the given name.</summary>
	static GameObject Seen(string name, float x, float y, float size, string material, params Type[] types) {
		GameObject g = Obj(name, x, y, size, types);
		g.AddComponent<Renderer>().material = new Material { name = material };
		return g;
	}

	static GameObject Button(string name, float x, float y, float size, MonoBehaviour script, string method) {
		GameObject g = Seen(name, x, y, size, name, typeof(Collider), typeof(UIButton));
		UIButton button = g.GetComponent<UIButton>();
		// script may be null here; the ClearData button fills it in afterwards.
		button.scriptWithMethodToInvoke = script;
		button.methodToInvoke = method;
		return g;
	}

	static Camera Cam(string name, string music) {
		GameObject g = Obj(name, 0, 0, 1, typeof(Camera), typeof(AudioSource));
		g.transform.position = new Vector3(0, 0, -10);
		// Tagged so that lookups by the MainCamera tag find this camera.
		g.tag = "MainCamera";
		g.audio.clip = Clip(music);
		return g.camera;
	}

	/// <summary>
	/// Each script gets its own new object, named after it.
	/// </summary>
	static T Script<T>(string name) where T : Component { return new GameObject(name, typeof(T)).GetComponent<T>(); }
	/// <summary>
	/// The parent setter keeps the world position, so coordinates given before this call remain
	/// world coordinates.
	/// </summary>
	static GameObject Child(GameObject parent, GameObject child) { child.transform.parent = parent.transform; return child; }
	/// <summary>
	/// Returns g so a prefab can be made and assigned in one expression.
	/// </summary>
	static GameObject Prefab(GameObject g) { Engine.Prefab(g); return g; }
	static AudioClip Clip(string name) { return new AudioClip { name = name }; }
	static Material[] Mats(params string[] names) { return Array.ConvertAll(names, n => new Material { name = n }); }
}
