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
        var p = LstPoints.ToArray();

        var d = 0f;
        for (var j = 1; j < p.Length; j++)
        {
            d += Vector3.Distance(p[j - 1], p[j]);
        }
        var pn = d / 2f;
        transform.localPosition = (Vector2)p[0];
        transform.DOLocalPath(p, pn, DG.Tweening.PathType.Linear, DG.Tweening.PathMode.TopDown2D, 10, Color.white).SetEase(Ease.Linear).SetOptions(false, AxisConstraint.None, AxisConstraint.None).SetLoops(-1, LoopType.Yoyo);
    }

    private void OnDisable()
    {
        transform.DOKill();
    }
}
