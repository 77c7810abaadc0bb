// Replacement for 2D Toolkit's sprite classes, written from this game's calls: tk2dSpriteCollection,
// tk2dSprite and tk2dAnimatedSprite. There is no renderer: the sprite id is the state to show.
using UnityEngine;

/// <summary>The sprite collection asset that scripts hold.</summary>
public class tk2dSpriteCollection : MonoBehaviour {
}

public class tk2dSprite : MonoBehaviour {
	public int spriteId;

	/// <summary>Rebuilds the sprite from spriteId; with nothing drawn, the id itself is what shows.</summary>
	public void Build() {
	}
}

/// <summary>
/// Plays a clip of frameCount frames at fps frames a second of scaled time, showing each frame as the
/// sprite id; at the clip's end it stops and calls animationCompleteDelegate.
/// </summary>
public class tk2dAnimatedSprite : tk2dSprite {
	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);

	public AnimationCompleteDelegate animationCompleteDelegate;
	public int frameCount = 8;
	public float fps = 20;
	public int currFrame;

	int clipId;
	float clipTime;
	bool playing, paused;

	public void Play(int clipId) {
		this.clipId = clipId;
		clipTime = 0;
		spriteId = currFrame = 0;
		playing = true;
		paused = false;
	}
	public void Pause() { paused = true; }
	public void Resume() { paused = false; }
	public bool isPlaying() { return playing; }

	void Update() {
		if (!playing || paused) return;
		clipTime += Time.deltaTime;
		if (clipTime * fps < frameCount) {
			spriteId = currFrame = (int)(clipTime * fps);
			return;
		}
		playing = false;
		if (animationCompleteDelegate != null) animationCompleteDelegate(this, clipId);
	}
}
