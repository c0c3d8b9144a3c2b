/*
 * Moves two saws endlessly back and forth along ParentObj's LstPoints with linear DOTween paths,
 * one saw starting at each end.
 */
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class DoubleSaw : ParentObj
{
    public GameObject Saw1;
    public GameObject Saw2;

    private void OnEnable()
    {
        Invoke("StartPath", 0.1f);
    }

    public void StartPath()
    {
        // Get points array from ParentObj
        Vector3[] path = LstPoints.ToArray();

        // Set start position
        Saw1.transform.position = (Vector2)path[0];
        Saw2.transform.position = (Vector2)path[path.Length - 1];

        float totalDistance = 0f;
        for (int i = 1; i < path.Length; i++)
        {
            totalDistance = totalDistance + Vector3.Distance(path[i - 1], path[i]);
        }

        float duration1 = totalDistance / 2f;

        // Saw2 runs the same points from the last one back to the first, at the same 2 units per
        // second. Example: points (0,0), (3,0), (3,4) give both saws 3.5 s.
        float duration2 = totalDistance / 2f;

        // Set path

        Saw1.transform.DOPath(path, duration1, PathType.Linear, PathMode.TopDown2D, 10, Color.white).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetOptions(false);
        Saw2.transform.DOPath(path.Reverse().ToArray(), duration2, PathType.Linear, PathMode.TopDown2D, 10, Color.white).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetOptions(false);
    }


    private void OnDisable()
    {
        Saw1.transform.DOKill();
        Saw2.transform.DOKill();
    }
}
