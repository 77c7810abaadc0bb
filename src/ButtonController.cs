/*
 * Handles the menu, pause, dialog and tutorial buttons, and lays out the pause and game-over
 * buttons according to Stage.status. UIButton objects call its private methods by name on the
 * shared Instance, using the names held in stageMethod, loadLevelMethod, muteMethod and similar
 * strings. The broadcast targets setParam, setPushedObject and setLevel store a pressed button's
 * parameters; moveToMenu2 and the pushedObject setter later read param[0]. Levels load as
 * "Level{act}-{currentLevel}" from LevelManagerScript, with the "UI" scene added on top. Mute
 * toggling goes through AudioController, and short coroutines swap button materials for 0.1
 * seconds before they act.
 */
using UnityEngine;
using System.Collections;

public class ButtonController : MonoBehaviour {

	public const string strPause 	= "Pause";
	public const string strContinue = "Continue";
	public const string strReplay 	= "Replay";
	public const string strNext = "Next";
	public const string strBack = "BackBtn";

	public GameObject btnPause;
	public GameObject btnReplay;
		
	public GameObject menuBtnContinue;
	public GameObject menuBtnbtnRestart;
	public GameObject menuBtnbtnMenu;
	public GameObject menuBtnNext;
	/// <summary>
	/// These strings must match method names in this class, because buttons invoke the methods by
	/// name; renaming a method means updating its string.
	/// </summary>
	public string stageMethod = "moveToMenu2";
	public string muteMethod = "muteOnOFF";		//mute on, off
	public string loadLevelMethod = "loadLevel";
	
	public GameObject hideScreen;
	public GameObject MenuPause;

	public GameObject[] btnOnOff;
	
	public GameObject muteBtn;
	
	// dialog
	public GameObject tutorialBG;
	public GameObject[] dialogObjects;

	/// <summary>
	/// Static and set by setParam; it holds the stage number as text and is read with int.Parse,
	/// which throws on non-numeric text.
	/// </summary>
	public static string[] param;

	public Camera rayCastCamera;
	public Camera mainCamera;
	public Material transParentBtn;

	public Material[] stageOffMaterials;
	public Material[] stageOnMaterials;
	public Material[] muteOnOffMaterials;
	public Material[] dialogOnOffMaterials;
	public Material[] tutorialBgMaterials;

	/// <summary>
	/// Static so the page index survives the load into the Tutorial scene; Tutorial resets it to 0.
	/// </summary>
	public static int tutorialNo = 0;

	#region broadcast Method
	//broadcast method
	public string broadMethod1 = "setParam";
	public string broadMethod2 = "setPushedObject";
	public string broadMethod3 = "setLevel";
	#endregion
	

	private static ButtonController _instance = null;
	/// <summary>
	/// Finds or creates the single instance the same way AudioController.Instance does; buttons and
	/// scene scripts bind to this object.
	/// </summary>
	public static ButtonController Instance
	{
		get
		{
			if(!_instance)
			{
				_instance = FindObjectOfType(typeof(ButtonController)) as ButtonController;
				
				if(!_instance)
				{
					GameObject container = new GameObject();
					container.name = "ButtonController";
					_instance = container.AddComponent(typeof(ButtonController)) as ButtonController;
					
					DontDestroyOnLoad(container);
				}
			}
			return _instance;
		}
	}

	#region stage change
	/// <summary>
	/// Write-only. For each object it picks the lit material for the stage in param[0] (stage 2
	/// uses stageOnMaterials[1]) and moves the StageTitle child by (0.5, -13.8), so param must
	/// already hold the stage number.
	/// </summary>
	public GameObject[] pushedObject {
		set {
			foreach(GameObject g in value){
				g.renderer.material = stageOnMaterials[int.Parse(param[0]) - 1];
				Transform title = g.transform.Find("StageTitle");
				title.Translate( 0.5f, -13.8f, 0.0f);
			}
		}
	}
	#endregion
	
	#region BaseFunctions
	// Use this for initialization
	void Start () {
		// Assigning muteState writes the value back to PrefManager and applies it to all cameras;
		// a stored value other than muteOFF or muteOn matches no case and changes nothing.
		switch(AudioController.Instance.muteState){
			case AudioController.muteOFF:
				if(muteBtn){
					muteBtn.renderer.material = muteOnOffMaterials[0];
				}
				AudioController.Instance.muteState = AudioController.muteOFF;
				break;
			case AudioController.muteOn:
				if(muteBtn){
					muteBtn.renderer.material = muteOnOffMaterials[1];
				}
				AudioController.Instance.muteState = AudioController.muteOn;
				break;
		}
		// On the menu status, the camera sources play again after AudioController's half-second
		// wait.
		if(Stage.status == Stage.STAGE_MENU){
	   	 	StartCoroutine(AudioController.Instance.fade( ));
		}
		// Dialog colliders start disabled so raycasts pass the hidden dialog until delayOpen turns
		// them on.
		foreach(GameObject g in dialogObjects){
			g.collider.enabled = false;
		}

	}
	
	// Update is called once per frame
	void Update () {
		// Statuses from SLING_SHOT up to WAIT cover the in-stage states.
		if ((Stage.status >= Stage.SLING_SHOT)&&(Stage.status < Stage.WAIT)) {	// Stage
			// While paused, the menu buttons, the cover screen and the pause panel are shown; any
			// other in-stage status hides them again every frame.
			if (Stage.status == Stage.STAGE_PAUSE) {			// Stage Pause
				menuBtnContinue.active = true;
				menuBtnbtnRestart.active = true;
				menuBtnbtnMenu.active = true;
				hideScreen.active = true;
				MenuPause.renderer.enabled = true;
				if(rayCastCamera != null){
					if(Input.GetButton("Fire1")){
						Ray ray = rayCastCamera.ScreenPointToRay(Input.mousePosition);
						RaycastHit hit;
						if (Physics.Raycast(ray, out hit, 100)) {
							if(hit.transform.gameObject != hideScreen){
								// Holding fire over anything except hideScreen moves the time
								// scale from the 0 set by Pause to 0.05.
								Time.timeScale = 0.05f;
							}
						}
					}
				}
			}else{
				menuBtnContinue.active = false;
				menuBtnbtnRestart.active = false;
				menuBtnbtnMenu.active = false;
				hideScreen.active = false;
				MenuPause.renderer.enabled = false;
			}
		}else if (Stage.status == Stage.STAGE_GAMEOVER) {	// game Over
			// With neither a stored high score nor a score, Next is hidden and Restart and Menu
			// move to x -0.4 and 0.4; the active check keeps this from running again each frame.
			if ((LevelManagerScript.Instance.highScore == 0) && (LevelManagerScript.Instance.score == 0)) {
				if(menuBtnNext == null){
					return;
				}
				if(menuBtnNext.active == true){
					menuBtnNext.active = false;
					menuBtnbtnRestart.transform.position = new Vector3(-0.4f, menuBtnbtnRestart.transform.position.y, menuBtnbtnRestart.transform.position.z);
					menuBtnbtnMenu.transform.position = new Vector3(0.4f, menuBtnbtnMenu.transform.position.y, menuBtnbtnMenu.transform.position.z);
				}
			}
		}else if (Application.loadedLevelName == "Title") {	// Title
			if(Instance){
			}
		}else if (Application.loadedLevelName == "Menu1") {	// Menu1
			if (Instance) {	// menu1 back button
				// The back button is rebound every frame, to Title on Menu1 and to Menu1 on Menu2,
				// so it goes back one screen.
				UIButton btn = GameObject.Find(strBack).GetComponent<UIButton>();
				btn.scriptWithMethodToInvoke = Instance;
		  		btn.methodToInvoke = "Title";
			}
		}else if (Application.loadedLevelName == "Menu2") {	// Menu2
			if (Instance) {	// menu2 back button
				UIButton btn = GameObject.Find(strBack).GetComponent<UIButton>();
				btn.scriptWithMethodToInvoke = Instance;
		  		btn.methodToInvoke = "Menu1";
			}
		}
	}
	#endregion

	private void enableButton(GameObject[] btnArray){
		foreach(GameObject g in btnArray){
			// Sets the material's _Cutoff to 0.5 to enable a button, while disableButton uses 1.0;
			// OpenDialog calls enable, and delayOpen calls disable 0.1 seconds later.
			g.renderer.material.SetFloat("_Cutoff", 0.5f);
		}
	}

	private void enableButton(GameObject btn){
		btn.renderer.material.SetFloat("_Cutoff", 0.5f);
	}
	
	private void disableButton(GameObject btn){
		btn.renderer.material.SetFloat("_Cutoff", 1.0f);
	}


	#region stageMethod
	/// <summary>
	/// Takes the act from param[0]; acts 1 and 2 get 10 levels, and any other act keeps the
	/// levelsPerAct value already set.
	/// </summary>
	private void moveToMenu2(){
		LevelManagerScript.Instance.act = int.Parse (param[0]);
		switch (int.Parse( param[0])) {
		case 1:
			LevelManagerScript.Instance.levelsPerAct = 10;
			break;
		case 2:
			LevelManagerScript.Instance.levelsPerAct = 10;
			break;
		default:
			break;
		}
		Menu2();
	}
	#endregion


	#region others function
	public void muteOnOFF(){
		// Reads the same stored value that muteState returns, then flips it; icon 1 shows muted
		// and icon 0 shows unmuted.
		switch (PrefManager.GetMute()) {
		case AudioController.muteOFF:
			AudioController.Instance.muteState = AudioController.muteOn;
			muteBtn.renderer.material = muteOnOffMaterials[1];
			break;
		case AudioController.muteOn:
			AudioController.Instance.muteState = AudioController.muteOFF;
			muteBtn.renderer.material = muteOnOffMaterials[0];
			break;
		}
	}
	#endregion




	/// <summary>
	/// Targets named by broadMethod2, broadMethod1 and broadMethod3; they only store or pass on
	/// what the button sends.
	/// </summary>
	private void setPushedObject(GameObject[] o){
		pushedObject = o;
	}
	private void setParam(string[] _param){
		param = _param;
	}
	/// <summary>
	/// level[0] is the room number that CreateRoom's buttons send; loadLevel then builds the scene
	/// name from it.
	/// </summary>
	private void setLevel(string[] level){
		LevelManagerScript.Instance.currentLevel = int.Parse(level[0]);
	}

	#region dialog functions

	private void OpenDialog(){
		Debug.Log("open");
		enableButton(btnOnOff[2]);
		StartCoroutine(delayOpen());
	}

	/// <summary>
	/// After 0.1 seconds it resets the cutoff of btnOnOff[2] and shows every dialog object with its
	/// collider on.
	/// </summary>
	IEnumerator delayOpen() {
		yield return new WaitForSeconds(0.1f);
		disableButton(btnOnOff[2]);
		foreach(GameObject g in dialogObjects){
			g.renderer.enabled = true;
			g.collider.enabled = true;
			g.active = true;
		}
	}

	private void DialogCansel(){
		// dialogObjects[1] shows material 1 for 0.1 seconds, then gets material 0 back before all
		// dialog objects are deactivated.
		dialogObjects[1].renderer.material = dialogOnOffMaterials[1];
		StartCoroutine(delayCansel());
	}

	IEnumerator delayCansel(){
		yield return new WaitForSeconds(0.1f);
		dialogObjects[1].renderer.material = dialogOnOffMaterials[0];
		foreach(GameObject g in dialogObjects){
			g.active = false;
		}
	}

	private void DialogQuit(){
		// dialogObjects[2] shows dialogOnOffMaterials[3] during the 0.1-second wait before the
		// application quits.
		dialogObjects[2].renderer.material = dialogOnOffMaterials[3];
		StartCoroutine(delayQuit());
	}

	IEnumerator delayQuit(){
		yield return new WaitForSeconds(0.1f);
		Application.Quit();
	}

	#endregion

	private void Tutorial(){
		Debug.Log("tu");
		enableButton(btnOnOff[1]);
		// Resets the page counter before the Tutorial scene loads.
		tutorialNo = 0;
		Application.LoadLevel("Tutorial");
	}

	private void TutorialNext(){
		// Moving past the last material returns to Title; with three materials, reaching
		// tutorialNo 3 leaves.
		tutorialNo++;
		if(tutorialNo < tutorialBgMaterials.Length){
			tutorialBG.renderer.material = tutorialBgMaterials[tutorialNo];
		}else{
			Application.LoadLevel("Title");
		}
	}
	private void TutorialBack(){
		// Stepping back from page 0 to -1 also returns to Title.
		tutorialNo--;
		if(tutorialNo >= 0){
			tutorialBG.renderer.material = tutorialBgMaterials[tutorialNo];
		}else{
			Application.LoadLevel("Title");
		}
	}

	private void Play(){
		enableButton(btnOnOff[0]);
		Menu1();
	}
	private void Title(){
		Application.LoadLevel("Title");
	}
	private void Menu1(){
		Application.LoadLevel("Menu1");
	}
	private void Menu2(){
		Application.LoadLevel("Menu2");
	}
	private void returnMenu(){
		// Normal time comes back first, since Pause and game over set timeScale to 0; then the
		// menu status is set and Menu2 loads.
		Time.timeScale = 1.0f;
		Stage.status = Stage.STAGE_MENU;
		Application.LoadLevel("Menu2");
	}
	private void loadLevel(){
		// Act 1 with currentLevel 3 loads "Level1-3" and then adds the UI scene; Reload resets
		// timeScale, score and lives before the load.
		string levelname = "Level" + LevelManagerScript.Instance.act + "-" + LevelManagerScript.Instance.currentLevel;
		LevelManagerScript.Instance.Reload();
		Application.LoadLevel(levelname);
		Application.LoadLevelAdditive("UI");
	}
	private void Pause(){
		Stage.status = Stage.STAGE_PAUSE;
		Time.timeScale = 0.0f;
	}
	private void Continue(){
		// Resumes into WAIT, whatever status was active before the pause.
		Stage.status = Stage.WAIT;
		Time.timeScale = 1.0f;
	}
	private void Restart(){
		loadLevel();
	}
	private void Next(){
		// On the last level of the act, such as currentLevel 10 with levelsPerAct 10, it goes back
		// to the level menu instead of building "Level{act}-11".
		if(LevelManagerScript.Instance.levelsPerAct == LevelManagerScript.Instance.currentLevel){
			returnMenu();
			return;
		}
		LevelManagerScript.Instance.currentLevel++;
		loadLevel();
	}


	
	/// <summary>
	/// Writes enabled only when it differs, and does nothing when no object has that name.
	/// </summary>
	private void chgRendererEnabled(bool e, string rendererName){
		GameObject target = GameObject.Find(rendererName);
		if(target!= null){
			if (target.renderer.enabled != e) {
				target.renderer.enabled = e;
			}
		}
	}
}
