/*
 * Builds the level-select grid for the current act. The room count comes from PrefManager's stage
 * count for that act. Each room is a copy of the room prefab, placed five to a row and given its
 * stored score. Each copy gets a UIButton that broadcasts setLevel with the room number and
 * invokes ButtonController's loadLevel. One or two digit sprites show the room's number.
 */
using UnityEngine;

public class CreateRoom : MonoBehaviour {

	public GameObject room;
	public GameObject buttonController;
	
	public tk2dSpriteCollection menuSpriteData;
	
	
	public int roomNum = 10;
	public int colNum = 5;
	public float relX = 180;
	public float relY = -210;
	public Vector3 defPosition = new Vector3(-347, 140, 0);


	public string num1SpriteName = "Num1";
	public string num2SpriteName = "Num2";
	public float num1RelX = -23;
	public float num2RelX = 23;

	// Use this for initialization
	void Awake () {
		roomNum = PrefManager.GetCurrentStageNum(LevelManagerScript.Instance.act);
	}

	void Start () {
		Vector3 createPosition = defPosition;
		for(int i = 1; i <= roomNum; i++){
			// The prefab itself is changed before each Instantiate, so the copy inherits that
			// room's roomId and score.
			LoadRoomScore loadRoomScoreScript = room.GetComponent<LoadRoomScore>();
			loadRoomScoreScript.roomId = i;
			loadRoomScoreScript.score = PrefManager.GetScore(LevelManagerScript.Instance.act, i);
			
			GameObject instance = (GameObject)Instantiate(room, createPosition, Quaternion.identity);
			createPosition = new Vector3(createPosition.x + relX, createPosition.y, 0);
			// The row wraps once, after room colNum: room 6 starts at y 140 - 210 = -70, and later
			// rooms keep moving right along that row.
			if(i == colNum){
				createPosition = new Vector3(defPosition.x, defPosition.y + relY, 0);
			}

			UIButton UIbtn = instance.GetComponent<UIButton>();
			UIbtn.scriptWithMethodToInvoke = ButtonController.Instance;
			UIbtn.methodToInvoke = ButtonController.Instance.loadLevelMethod;
			UIbtn.broadcastMethodName = ButtonController.Instance.broadMethod3;
			UIbtn.param = new string[1];
			UIbtn.param[0] = i.ToString();

			Transform child1 = instance.transform.Find(num1SpriteName);
			Transform child2 = instance.transform.Find(num2SpriteName);
			tk2dSprite sprite1 = child1.gameObject.GetComponent<tk2dSprite>();
			tk2dSprite sprite2 = child2.gameObject.GetComponent<tk2dSprite>();
			// Rooms 1 to 9 set only the first sprite, with id equal to the number; room 12 sets
			// the two sprites to 1 and 2 and shifts them by -23 and +23.
			if(i < 10){
				sprite1.spriteId = i;
				sprite1.Build();
			}else{
				string n = i.ToString();
				sprite1.spriteId = int.Parse(n.Substring(0, 1));
				sprite1.Build();
				sprite2.spriteId = int.Parse(n.Substring(1, 1));
				sprite2.Build();
				child1.Translate(num1RelX, 0.0f, 0.0f);
				child2.Translate(num2RelX, 0.0f, 0.0f);
			}
		}
	}
}
