using UnityEngine;

/// <summary>
/// Plays legacy animation clips by name from their start and tells how long they take.
/// </summary>
public static class AnimationsHelper
{
	/// <summary>
	/// Returns the real duration (length / speed), or 0 when the clip is missing. A frozen clip
	/// (speed 0) returns its length.
	/// </summary>
	public static float PlayClip(Animation anim, string clip, WrapMode mode = WrapMode.Default)
	{
		if (!ClipExists(anim, clip))
		{
			return 0f;
		}

		AnimationState state = anim[clip];
		state.wrapMode = mode;
		state.time = 0f;
		anim.Play(clip);

		return state.speed != 0f ? state.length / Mathf.Abs(state.speed) : state.length;
	}

	public static bool ClipExists(Animation anim, string clip)
	{
		return anim != null && !string.IsNullOrEmpty(clip) && anim[clip] != null;
	}
}
