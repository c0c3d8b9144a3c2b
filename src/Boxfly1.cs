/*
 * Moves a platform back and forth along LstPoints at 2 units per second, as an endless yoyo that
 * starts half a second after the object is enabled.
 */
using DG.Tweening;
using UnityEngine;

public class Boxfly1 : ParentObj
{
    private void OnEnable()
    {
        transform.DOKill();
        Invoke("StartPath",0.5f);
    }

    public void StartPath()
    {
        var points = LstPoints.ToArray();

        var length = 0f;
        for (var j = 1; j < points.Length; j++)
        {
            length += Vector3.Distance(points[j - 1], points[j]);
        }
        // Duration is path length divided by speed 2; for example, a 4-unit path gives 2 s per
        // leg.
        var duration = length / 2f;
        transform.localPosition = (Vector2)points[0];
        transform.DOLocalPath(points, duration, DG.Tweening.PathType.Linear, DG.Tweening.PathMode.TopDown2D, 10, Color.white).SetEase(Ease.Linear).SetOptions(false, AxisConstraint.None, AxisConstraint.None).SetLoops(-1, LoopType.Yoyo);
    }

    private void OnDisable()
    {
        transform.DOKill();
    }
}
