using UnityEngine;

/// <summary>
/// The state of the stage that every script of a level reads; the level scene holds one, which starts
/// the level and lets play begin once the camera has scrolled to the sling.
/// </summary>
public class Stage : MonoBehaviour {
	public const int STAGE_MENU = 0;
	public const int MENU_DOOR_OPEN = 1;
	public const int SLING_SHOT = 2;
	public const int STAGE_PAUSE = 3;
	public const int STAGE_COMPLETE = 4;
	public const int WAIT = 5;
	public const int STAGE_GAMEOVER = 6;

	public static int status = STAGE_MENU;
	// Set by the camera when its intro scroll stops.
	public static bool awakeOn;
	// Blocks take damage only once this is set.
	public static bool setOn;
	public static int _bestClearShotNum;

	// The level's best shot count, set in the level scene.
	public int bestClearShotNum = 1;

	void Awake () {
		awakeOn = false;
		setOn = false;
		_bestClearShotNum = bestClearShotNum;
		status = MENU_DOOR_OPEN;
	}

	// Update is called once per frame
	void Update () {
		// Continue returns to WAIT too, so play resumes here.
		if (status == WAIT && awakeOn) {
			setOn = true;
			status = SLING_SHOT;
		}
	}
}
