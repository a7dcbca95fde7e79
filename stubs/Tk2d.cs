// Stand-in for 2D Toolkit (tk2d): sprites drawn from a collection of named, sized definitions (blank placeholder art), and animated sprites
// whose clips advance with game time. Written from what the game's scripts call.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
	public Vector3 size;

	public tk2dSpriteDefinition(string name, Vector3 size)
	{
		this.name = name;
		this.size = size;
	}
}

public class tk2dSpriteCollectionData
{
	public List<tk2dSpriteDefinition> spriteDefinitions = new List<tk2dSpriteDefinition>();

	/// <summary>The definition's index, or -1 when the collection lacks it.</summary>
	public int GetSpriteIdByName(string name)
	{
		return spriteDefinitions.FindIndex(d => d.name == name);
	}
}

[RequireComponent(typeof(Renderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData collection;
	public int spriteId;
	public Color color = Color.white;

	/// <summary>The sprite's id in this sprite's collection; the first sprite when it lacks the name, as 2D Toolkit does.</summary>
	public int GetSpriteIdByName(string name)
	{
		int id = collection.GetSpriteIdByName(name);
		return id < 0 ? 0 : id;
	}

	/// <summary>The shown sprite's box, in the sprite's own space.</summary>
	public Bounds GetBounds()
	{
		return new Bounds(Vector3.zero, collection.spriteDefinitions[spriteId].size);
	}
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSpriteAnimationFrame
{
	public string spriteName;
}

public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, Once }

	public string name;
	public float fps = 12f;
	public tk2dSpriteAnimationFrame[] frames;
	public WrapMode wrapMode;
}

public class tk2dSpriteAnimation
{
	public tk2dSpriteAnimationClip[] clips;

	public int GetClipIdByName(string name)
	{
		for (int i = 0; i < clips.Length; i++)
			if (clips[i].name == name)
				return i;
		return -1;
	}
}

public class tk2dAnimatedSprite : tk2dSprite
{
	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);

	public tk2dSpriteAnimation anim;
	public int clipId;
	public AnimationCompleteDelegate animationCompleteDelegate;
	bool playing;
	float clipTime;

	public int GetClipIdByName(string name)
	{
		return anim == null ? -1 : anim.GetClipIdByName(name);
	}

	/// <summary>Plays the current (at first the default) clip from its start.</summary>
	public void Play()
	{
		Play(0f);
	}

	public void Play(string name)
	{
		int id = GetClipIdByName(name);
		if (id < 0)
			return;
		clipId = id;
		Play(0f);
	}

	public void Play(float clipStartTime)
	{
		if (anim == null || clipId < 0 || clipId >= anim.clips.Length)
			return;
		playing = true;
		clipTime = clipStartTime;
		ShowFrame();
	}

	public void SetFrame(int frame)
	{
		tk2dSpriteAnimationClip clip = anim.clips[clipId];
		clipTime = clip.fps > 0f ? frame / clip.fps : 0f;
		ShowFrame();
	}

	int FrameIndex(tk2dSpriteAnimationClip clip)
	{
		int frame = (int)(clipTime * clip.fps);
		return clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop ? frame % clip.frames.Length : System.Math.Min(frame, clip.frames.Length - 1);
	}

	void ShowFrame()
	{
		tk2dSpriteAnimationClip clip = anim.clips[clipId];
		int id = collection.GetSpriteIdByName(clip.frames[FrameIndex(clip)].spriteName);
		if (id >= 0)
			spriteId = id;
	}

	/// <summary>Advances the clip with game time; a clip that plays once calls animationCompleteDelegate when it ends.</summary>
	void Update()
	{
		if (!playing || anim == null)
			return;
		tk2dSpriteAnimationClip clip = anim.clips[clipId];
		clipTime += Time.deltaTime;
		ShowFrame();
		if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && clipTime * clip.fps >= clip.frames.Length)
		{
			playing = false;
			if (animationCompleteDelegate != null)
				animationCompleteDelegate(this, clipId);
		}
	}
}
