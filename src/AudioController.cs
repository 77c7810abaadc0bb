/*
 * Mutes, unmutes and replays the AudioSources attached to cameras, and keeps the mute choice in
 * PrefManager. Other scripts reach it through Instance, which finds an AudioController in the
 * scene or creates one. Setting muteState stores the value and applies it to every camera at once,
 * and Start applies the stored value again. The fade coroutine waits half a second and then plays
 * each camera's sources. Update mutes the main camera again on game over when the stored state is
 * muteOn.
 */
using UnityEngine;
using System.Collections;

public class AudioController : MonoBehaviour {
	private static AudioController _instance;

	public AudioSource[] audioList;

	public const int muteOFF = 0;
	public const int muteOn = 1;
	private float fadeSeconds = 0.5f;
	
	/// <summary>
	/// Uses an AudioController already in the scene if one is found; otherwise it creates a
	/// GameObject named "AudioController" with the component and keeps only that created object
	/// across scene loads.
	/// </summary>
	public static AudioController Instance
	{
		get
		{
			if(!_instance)
			{
				_instance = FindObjectOfType(typeof(AudioController)) as AudioController;
				
				if(!_instance)
				{
					GameObject container = new GameObject();
					container.name = "AudioController";
					_instance = container.AddComponent(typeof(AudioController)) as AudioController;
					
					DontDestroyOnLoad(container);
				}
			}
			return _instance;
		}
	}

	public int  muteState{
		get{
			return PrefManager.GetMute();
		}
		set{
			PrefManager.SetMute(value);
			SetMute(value, Camera.allCameras);
		}
	}

	// Use this for initialization
	void Start () {
		SetMute(muteState,Camera.allCameras);
	}

	public IEnumerator fade(){
		yield return new WaitForSeconds(fadeSeconds);
		Camera[] c = Camera.allCameras;
		for(int i = 0; i < c.Length; i++){
			// This local list hides the audioList field, so the field keeps whatever SetMute last
			// stored.
			AudioSource[] audioList = c[i].GetComponents<AudioSource>();
			foreach(AudioSource audio in audioList){
				if (audio != null){
					audio.Play();
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if ((Stage.status >= Stage.SLING_SHOT)&&(Stage.status < Stage.WAIT)) {	// Stage
		}else if(Stage.status == Stage.STAGE_GAMEOVER){//GameOver
			// mute on
			if (muteState == muteOn) {
				Camera[] c = {Camera.main};
				SetMute(muteOn, c);
			}
		}else if ((Application.loadedLevelName != "Title")
		          &&(Application.loadedLevelName != "Menu1")
		          &&(Application.loadedLevelName != "Menu2")) {
		}
	}
	
	/// <summary>
	/// Any value other than muteOFF mutes, so 2 acts like muteOn; an empty camera array changes
	/// nothing, and afterwards the audioList field holds only the last camera's sources.
	/// </summary>
	public void SetMute(int Mute, Camera[] c) {
		for(int i = 0; i < c.Length; i++){
			audioList = c[i].GetComponents<AudioSource>();
			foreach (AudioSource a in audioList) {
				if(a != null){
					if (Mute == muteOFF) {
						a.mute = false;
					} else {
						a.mute = true;
					}
				}
			}
		}
	}
}
