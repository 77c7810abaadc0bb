/*
 * Shows one, two or three score markers for a room, and hides all three for any other score. On
 * the Clear scene it takes the room and score from LevelManagerScript's current level and latest
 * score. Elsewhere it uses the values CreateRoom set on the prefab before copying it.
 */
using UnityEngine;

public class LoadRoomScore : MonoBehaviour {
		
	public GameObject point1;
	public GameObject point2;
	public GameObject point3;
	
	public int score;
	
	public int roomId;
	
	// Use this for initialization
	
	public void Start () {
		if(Application.loadedLevelName == "Clear"){
			roomId = LevelManagerScript.Instance.currentLevel;
			score = LevelManagerScript.Instance.score;
		}
		SetScore ();
	}
	
	public void SetScore() {
		switch (score) {
		case 1:
			point1.renderer.enabled = true;
			point2.renderer.enabled = false;
			point3.renderer.enabled = false;
			break;
		case 2:
			point1.renderer.enabled = true;
			point2.renderer.enabled = true;
			point3.renderer.enabled = false;
			break;
		case 3:
			point1.renderer.enabled = true;
			point2.renderer.enabled = true;
			point3.renderer.enabled = true;
			break;
		default:
			point1.renderer.enabled = false;
			point2.renderer.enabled = false;
			point3.renderer.enabled = false;
			break;
		}
	}
}
