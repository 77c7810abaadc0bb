/*
 * Keeps act, level and score state across scenes through a singleton that is found or created.
 * Each frame it reacts to Stage.status. On MENU_DOOR_OPEN it applies the stored mute setting again
 * and moves to WAIT. On game over it adds the GameOverScreen scene and stops time. On stage
 * complete it rates the clear by shots used, saves a better score and the next stage number, and
 * loads Clear. Reload resets time, score and lives before a level loads, and on Android the Home,
 * Escape or Menu key quits.
 */
using UnityEngine;

public class LevelManagerScript : MonoBehaviour {
	private static LevelManagerScript _instance;
	private static GameObject container;
	
	public int act;
	public int level;
	
	public int levelsPerAct;
	public int currentLevel;
	public int score;
	public int highScore;

	private System.IntPtr BluetoothSampleActivityClass;
	
	public static LevelManagerScript Instance{
		get{
			if(!_instance){
				_instance = FindObjectOfType(typeof(LevelManagerScript)) as LevelManagerScript;
				if(!_instance){
					GameObject container = new GameObject();
					container.name = "LevelManagerScriptSingleton";
					_instance = container.AddComponent(typeof(LevelManagerScript)) as LevelManagerScript;
					DontDestroyOnLoad(container);
				}
			}
			return _instance;
		}
	}
	void Start() {
		score = 0;
	}
	
	void Awake() {
		act = level = 0;
		// The default act length; moveToMenu2 sets 10 for acts 1 and 2.
		levelsPerAct = 7;
	}

	// Update is called once per frame
	void Update () {
		if (Stage.status == Stage.MENU_DOOR_OPEN) {
			AudioController.Instance.SetMute(AudioController.Instance.muteState, Camera.allCameras);
			Stage.status = Stage.WAIT;
		} else if (Stage.status == Stage.STAGE_GAMEOVER) {
			// The scene is added only while no object named Faild exists, and timeScale 0 then
			// stops play.
			if(!GameObject.Find("Faild")){
				Debug.Log(currentLevel);
				AudioController.Instance.SetMute(AudioController.muteOFF, Camera.allCameras);
				Application.LoadLevelAdditive("GameOverScreen");
				highScore = PrefManager.GetScore(act, currentLevel);
				Time.timeScale = 0.0f;
			}
		} else if (Stage.status == Stage.STAGE_COMPLETE) {
			score = 1;

			// Shots used are the lives spent: with maxlives 5, 2 lives left and a best of 2, 3
			// shots is best + 1 and scores 2. Using best or fewer scores 3, and best + 2 or more
			// scores 1.
			int shot = GameController.maxlives - GameController.lives;
			if(Stage._bestClearShotNum >= shot){
				score = 3;
			}else if (Stage._bestClearShotNum + 1 == shot){
				score = 2;
			}else if (Stage._bestClearShotNum + 2 <= shot){
				score = 1;
			}

			// Only a better score overwrites the stored one.
			highScore = PrefManager.GetScore(act, currentLevel);
			if (highScore < score) {
				PrefManager.SetScore(act, currentLevel, score);
			}
			// Raises the stage count that CreateRoom reads to decide how many rooms to show.
			PrefManager.SetCurrentStageNum(act, currentLevel + 1);
			Application.LoadLevel("Clear");
			// Switching to STAGE_MENU keeps this branch from running again on the next frame.
			Stage.status = Stage.STAGE_MENU;
		} else if (Application.loadedLevelName == "Clear") {
			if (GameObject.Find("Result")) {
			}
		}

		if (Application.platform == RuntimePlatform.Android) {
			if (Input.GetKey(KeyCode.Home) || Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Menu)) {
				Application.Quit();
			}
		}
	}

	
	public void Reload() {
		Time.timeScale = 1.0f;
		score = 0;
		GameController.lives = GameController.maxlives;
	}
}
