/*
 * Destroys the GameObject that owns the given animated sprite.
 */
using UnityEngine;

public class Delegate : MonoBehaviour {

	public static void completeDestroy(tk2dAnimatedSprite sprite, int clipId){
		Destroy(sprite.gameObject);
	}
}
