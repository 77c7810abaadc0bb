using UnityEngine;

/// <summary>
/// Spins a coin a little each frame.
/// </summary>
public class CoinBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Rotation is per frame, so spin speed follows the frame rate.
        transform.Rotate(0, 5, 5);
	}
}
