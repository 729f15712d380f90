// Stand-in for 2D Toolkit 1.x sprites and sprite animation (plugin not available here): plain state; missing art plays as blank clips.
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;

	// Local bounds of the sprite mesh: blank art of a plain size centred on the sprite's origin.
	public Bounds GetBounds()
	{
		return new Bounds(Vector3.zero, new Vector3(53f, 53f, 0f));
	}
}

public class tk2dSprite : tk2dBaseSprite { }

[System.Serializable]
public class tk2dSpriteAnimationFrame { }

[System.Serializable]
public class tk2dSpriteAnimationClip
{
	public string name;
	public float fps = 30f;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
}

public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		if (clips != null) foreach (tk2dSpriteAnimationClip clip in clips) if (clip != null && clip.name == name) return clip;
		return null;
	}
}

public class tk2dAnimatedSprite : tk2dSprite
{
	public const int BlankFrames = 16;

	public tk2dSpriteAnimation anim;
	tk2dSpriteAnimationClip currentClip;
	int frame = -1;
	Dictionary<string, tk2dSpriteAnimationClip> blankClips;
	float clipTime;	// in frames
	bool playing;

	// a sprite has its default clip (the animation's first, else blank) before anything plays, as a scene sprite does
	public tk2dSpriteAnimationClip CurrentClip { get { if (currentClip == null) currentClip = anim != null && anim.clips != null && anim.clips.Length > 0 && anim.clips[0] != null ? anim.clips[0] : Blank(string.Empty); return currentClip; } }
	public bool Playing { get { return playing; } }
	public int previousFrame { get { return frame; } }	// index of the frame shown last (-1 before any clip)

	public void Play()
	{
		Play(0f);
	}

	public void Play(float clipStartTime)
	{
		string name = string.Empty;
		if (currentClip != null) name = currentClip.name;
		else if (anim != null && anim.clips != null && anim.clips.Length > 0 && anim.clips[0] != null) name = anim.clips[0].name;
		Play(name, clipStartTime);
	}

	public void Play(string name)
	{
		Play(name, 0f);
	}

	public void Play(string name, float clipStartTime)
	{
		currentClip = anim != null ? anim.GetClipByName(name) : null;
		if (currentClip == null) currentClip = Blank(name);
		clipTime = clipStartTime * currentClip.fps;
		playing = true;
		ShowFrame();
	}

	public void Stop()
	{
		playing = false;
	}

	public void StopAndResetFrame()
	{
		playing = false;
		clipTime = 0f;
		if (currentClip != null) ShowFrame();
	}

	tk2dSpriteAnimationClip Blank(string name)
	{
		if (blankClips == null) blankClips = new Dictionary<string, tk2dSpriteAnimationClip>();
		tk2dSpriteAnimationClip clip;
		if (!blankClips.TryGetValue(name, out clip))
		{
			clip = new tk2dSpriteAnimationClip();
			clip.name = name;
			clip.frames = new tk2dSpriteAnimationFrame[BlankFrames];
			for (int i = 0; i < BlankFrames; i++) clip.frames[i] = new tk2dSpriteAnimationFrame();
			blankClips[name] = clip;
		}
		return clip;
	}

	void ShowFrame()
	{
		int count = currentClip.frames != null ? currentClip.frames.Length : 0;
		if (count > 0) clipTime %= count;
		frame = count > 0 ? (int)clipTime : 0;
	}

	void Update()
	{
		if (!playing || currentClip == null) return;
		clipTime += Time.deltaTime * currentClip.fps;
		ShowFrame();
	}
}
