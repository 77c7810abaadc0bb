/*
 * Starts its AudioSource four seconds into the clip and logs every frame whether it is still
 * playing.
 */
using UnityEngine;

public class PlayPoint : MonoBehaviour {


	AudioSource source;

	void Start () {
	
		source = GetComponent<AudioSource>();
		source.time = 4;
		source.Play();
	}
	
	void Update () {
	
		Debug.Log(source.isPlaying);
	}
}
