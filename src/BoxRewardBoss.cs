/*
 * Reward chest that loops its idle animation after each activation. The first click plays the
 * "Box" clip once and listens for its events; the clip's "start" event opens the boss reward
 * popup. IsOpened turns later clicks into no-ops until the object is activated again.
 */
using Spine;
using Spine.Unity;
using System.Collections;
using UnityEngine;

public class BoxRewardBoss : MonoBehaviour
{

	public SkeletonAnimation SkeBox;

	public bool IsOpened;

	private void OnEnable()
	{
		IsOpened = false;
		StartCoroutine(WaitSke());
	}

	private IEnumerator WaitSke()
	{
		// Waits until the skeleton reference exists, then resets it and loops "animation" on track
		// 0.
		yield return new WaitUntil(() => SkeBox);

		SkeBox.skeleton.SetToSetupPose();
		SkeBox.ClearState();
		SkeBox.state.SetAnimation(0, "animation", true);
	}

	private void OnMouseDown()
	{
		if (IsOpened) return;

		IsOpened = true;

		SkeBox.state.SetAnimation(0, "Box", false);

		SkeBox.AnimationState.Event += EventSkill;
	}

	private void EventSkill(TrackEntry trackEntry, Spine.Event e)
	{
		if (e.Data.Name == "start")
		{
			CanvasController.Ins.PopupRewardBoss.SetActive(true);
		}
	}
}
