// Replacement for EZ GUI's UIButton, with this game's two broadcast fields, written from this game's
// calls. A press is Fire1 released over the button's collider, seen through the main camera.
using UnityEngine;

public class UIButton : MonoBehaviour {
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke;
	public string broadcastMethodName;
	public string[] param;
	public string broadcastMethodName2;
	public GameObject[] param2;

	/// <summary>Sends both broadcasts to the script's object, in order, then calls the script's method.</summary>
	void Update() {
		RaycastHit hit;
		if (!Input.GetButtonUp("Fire1") || !scriptWithMethodToInvoke || !Camera.main
			|| !collider.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100)) {
			return;
		}
		if (broadcastMethodName != "") scriptWithMethodToInvoke.SendMessage(broadcastMethodName, param);
		if (broadcastMethodName2 != "") scriptWithMethodToInvoke.SendMessage(broadcastMethodName2, param2);
		if (methodToInvoke != "") scriptWithMethodToInvoke.Invoke(methodToInvoke, 0);
	}
}
