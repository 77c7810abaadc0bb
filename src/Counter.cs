using UnityEngine;

/// <summary>
/// Counts the jet sprites a shot has left behind.
/// </summary>
public class Counter : MonoBehaviour {
	public int cnt;
}
