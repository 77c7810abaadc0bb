/*
 * Static helpers over PlayerPrefs for the mute flag, per-room scores, and the highest room reached
 * in each stage. Keys are built by joining strings; for example, stage 2 room 3 uses
 * "stage2room3score".
 */
using UnityEngine;

public class PrefManager : MonoBehaviour{

	public const string prefsMute = "mute";
	
	public static int GetMute(){
		return PlayerPrefs.GetInt(prefsMute);
	}

	public static void SetMute(int mute){
		PlayerPrefs.SetInt(prefsMute,mute);
	}

	
	public static int GetScore(int stageId,int roomId){
		return PlayerPrefs.GetInt("stage" + stageId + "room" + roomId + "score");
	}
	
	public static void SetScore(int stageId,int roomId,int score){
		PlayerPrefs.SetInt("stage" + stageId + "room" + roomId + "score",score);
	}
	
	/// <summary>
	/// Adds rooms 1 to roomNum; a room with no saved key counts as 0.
	/// </summary>
	public static int GetStageScore(int stageId,int roomNum){
		int score = 0;
		for (int i = 1; i <= roomNum;i++){
			score += GetScore(stageId,i);
		}
		return score;
	}
	
	/// <summary>
	/// Progress can only go up: the value is capped at 10, and anything not above the stored room
	/// number is ignored.
	/// </summary>
	public static void SetCurrentStageNum(int stageId,int roomNum){
		int currenRoomNum = GetCurrentStageNum(stageId);
		if (roomNum > 10) {
			roomNum = 10;	
		}
		if (currenRoomNum >= roomNum) {
			return;	
		}
		
		PlayerPrefs.SetInt("stage" + stageId + "currentRoomNum",roomNum);
	}
	
	public static int GetCurrentStageNum(int stageId){
		
		var value = PlayerPrefs.GetInt("stage" + stageId + "currentRoomNum");
		
		// A missing key reads as 0 and is reported as room 1.
		return (value == 0) ? 1:value;
	}
	
	/// <summary>
	/// Clears only stage 1: its ten room scores and its progress key.
	/// </summary>
	void AllClearPrefs(){
		int stageId = 1;
		for (int i = 1;i <= 10;i++){
			PlayerPrefs.DeleteKey("stage" + stageId +"room" + i +"score");
			Debug.Log("stage" + stageId +"room" + i +"score");
		}
		PlayerPrefs.DeleteKey("stage" + stageId + "currentRoomNum");
	}
}
