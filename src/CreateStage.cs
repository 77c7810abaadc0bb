/*
 * Spawns the stage buttons in a row, 690 units apart. Each button gets a UIButton that broadcasts
 * setParam with its 1-based stage number and setPushedObject with itself. It then invokes
 * ButtonController's moveToMenu2 by name.
 */
using UnityEngine;

public class CreateStage : MonoBehaviour {

	public Camera stageCamera;
	
	

	/// <summary>
	/// The array starts with GameController.stageNum (3) empty slots, but the number of buttons
	/// follows the list as filled.
	/// </summary>
	public GameObject[] stageList = new GameObject[GameController.stageNum];
	public float relX = 690;
	public Vector3 defPosition = new Vector3(0, -20, 0);
	// Use this for initialization
	void Start () {
		Vector3 createPosition = defPosition;
		int i = 1;
		foreach (GameObject g in stageList){
			GameObject instance = (GameObject)Instantiate(g, createPosition, Quaternion.identity);
			createPosition = new Vector3(createPosition.x + relX, createPosition.y, 0);

			UIButton UIbtn = instance.GetComponent<UIButton>();
			UIbtn.scriptWithMethodToInvoke = ButtonController.Instance;
			UIbtn.methodToInvoke = ButtonController.Instance.stageMethod;
			UIbtn.broadcastMethodName = ButtonController.Instance.broadMethod1;
			UIbtn.param = new string[1];
			UIbtn.param[0] = i.ToString();
			UIbtn.broadcastMethodName2 = ButtonController.Instance.broadMethod2;
			UIbtn.param2 = new GameObject[1];
			UIbtn.param2[0] = instance;
			i++;
		}
	}
}
