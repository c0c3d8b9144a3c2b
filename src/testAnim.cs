/*
 * Plays a one-shot Spine skill animation and uses its events to take over one bone, moving it down
 * and then back.
 */
using Spine;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class testAnim : MonoBehaviour
{
    public SkeletonAnimation Ani;
    public Spine.Unity.SkeletonUtilityBone Pos;
    public Vector3 oldpos;


    private void Start() {
        StartCoroutine(WaitSke());
    }

    IEnumerator WaitSke() {
        // Resets the pose and state before subscribing and playing, so the skill starts clean on
        // track 1.
        yield return new WaitUntil(() => Ani);
        Ani.skeleton.SetToSetupPose();
        Ani.ClearState();
        Ani.AnimationState.Event += EventSkill;
        Ani.state.SetAnimation(1, "skill2-left-dev", false);
    }



    private void EventSkill(TrackEntry trackEntry, Spine.Event e) {
        if (e.Data.Name == "atk") {
            // Override lets the tween drive the bone. Oldpos records the start point before the
            // 3-unit drop.
            Pos.mode = Spine.Unity.SkeletonUtilityBone.Mode.Override;
            oldpos = Pos.transform.position;
            Pos.transform.DOMove(Pos.transform.position + new Vector3(0f, -3f),0.5f);
        }
        else if (e.Data.Name == "end") {
            // Once the bone is back, it is returned to Follow and idle loops on track 1.
            Pos.transform.DOMove(oldpos, 0.5f).OnComplete(() => {
                Pos.mode = Spine.Unity.SkeletonUtilityBone.Mode.Follow;
                Ani.state.SetAnimation(1, "idle", true);
            });
        }
    }
}
