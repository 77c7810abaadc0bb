/*
 * Holds shared game state in statics: current and maximum lives, and stage counts. When a "Canon"
 * object is in the scene, setting lives or maxlives also shows the new value on the Num1 or Num2
 * digit sprite.
 */
using UnityEngine;

public class GameController : MonoBehaviour {
	public const bool debugOn = true;
	
	private static int _lives = 5;
	private static int _maxlives = 5;
	public static int lives {
		get {
			return _lives;
		}
		set {
			_lives = value;
			if(GameObject.Find("Canon")){
				tk2dSprite num = GameObject.Find("Num1").GetComponent<tk2dSprite>();
				// The count is used directly as the sprite id, so 3 lives shows sprite 3.
				num.spriteId = value;
				num.Build();
			}
		}
	}
	public static int maxlives {
		get {
			return _maxlives;
		}
		
		set {
			_maxlives = value;
			if(GameObject.Find("Canon")){
				tk2dSprite num = GameObject.Find("Num2").GetComponent<tk2dSprite>();
				num.spriteId = value;
				num.Build();
			}
		}
	}

	public static int stageNum = 3;
	public static int stage1Num = 10;
	void Update () {
	}



}
