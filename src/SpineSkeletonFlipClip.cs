/*
 * Timeline clip asset whose playables carry the flip flags edited on the clip's template.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[Serializable]
public class SpineSkeletonFlipClip : PlayableAsset, ITimelineClipAsset
{
	public SpineSkeletonFlipBehaviour template = new SpineSkeletonFlipBehaviour();

	public ClipCaps clipCaps
	{
		// Reporting no capabilities means the clip supports no blending, looping or extrapolation
		// on the track.
		get { return ClipCaps.None; }
	}

	public override Playable CreatePlayable (PlayableGraph graph, GameObject owner)
	{
		// Builds the playable from the template, so the flag values set on the clip reach the
		// behaviour.
		return ScriptPlayable<SpineSkeletonFlipBehaviour>.Create (graph, template);
	}
}
