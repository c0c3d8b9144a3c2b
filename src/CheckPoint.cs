/*
 * Plays the closed checkpoint animation on enable. The first time the player overlaps a 2 by 3.31
 * box at Pos, it saves this object's own position as the respawn point and plays a sound and the
 * open animation, once per enable.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class CheckPoint : MonoBehaviour
{
    public LayerMask LayerPlayer;
    public Transform Pos;
    public bool      IsChecked;
    public SkeletonAnimation Ske;
    void OnEnable()
    {
        // Stops any PlayAnim left over from an earlier activation, so it cannot override the reset
        // to "close".
        StopAllCoroutines();
        IsChecked = false;
        StartCoroutine(WaitSke());
    }
    IEnumerator WaitSke()
    {
        yield return new WaitUntil(() => Ske != null);
        Ske.skeleton.SetToSetupPose();
        Ske.state.SetAnimation(0, "close", false);
    }
    void Update()
    {
        if (IsChecked)
            return;
        if (Physics2D.BoxCast(Pos.position, new Vector2(2, 3.310194f), 1, Vector2.zero, 1, LayerPlayer).collider !=
            null)
        {
            SetPointPlayer();
            IsChecked = true;
            SoundController.Ins.PlaySound(SoundController.Ins.checkpoint, 1f);
        }
    }
    public void SetPointPlayer()
    {
        PlayerCrl.Ins.CheckPointPos = transform.position;
        StartCoroutine(PlayAnim());
       
    }
    IEnumerator PlayAnim()
    {
        Ske.state.SetAnimation(0, "move", false);
        yield return new WaitForSeconds(0.733f);
        Ske.state.SetAnimation(0, "idle", true);
    }
    void OnDrawGizmosSelected()
    {
    }
}
