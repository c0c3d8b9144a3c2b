/*
 * Thrown grenade. PlayerCrl takes it from the pool and sets startPos; a frame later it flies in an
 * arc from startPos to PlayerCrl.Ins.PosETar, the target the throw picked, and explodes there:
 * every enemy in a Rad by Rad box around it takes Dmg as a bullet hit, the explosion effect and
 * sound play, and the grenade goes back to its pool.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Grenade : MonoBehaviour
{
    public Vector3 startPos;
    public float Dmg = 100;
    public float Rad = 3;
    /// <summary>
    /// Height of the arc above the straight line, at its middle.
    /// </summary>
    public float Height = 2;
    public float Duration = 0.6f;

    private void OnEnable()
    {
        StartCoroutine(Fly());
    }

    private void OnDisable()
    {
        transform.DOKill();
    }

    IEnumerator Fly()
    {
        // The pool enables the grenade before the thrower sets startPos.
        yield return null;
        Vector3 target = PlayerCrl.Ins.PosETar;
        Vector3[] path = new Vector3[8];
        for (int i = 0; i < path.Length; i++)
        {
            float t = (i + 1f) / path.Length;
            path[i] = Vector3.Lerp(startPos, target, t) + new Vector3(0, 4 * Height * t * (1 - t));
        }
        transform.position = startPos;
        transform.DOPath(path, Duration, PathType.Linear, PathMode.TopDown2D, 10, Color.white).SetEase(Ease.Linear).OnComplete(Explode);
    }

    public void Explode()
    {
        RaycastHit2D[] hits = Physics2D.BoxCastAll(transform.position, new Vector2(Rad, Rad), 1, Vector2.zero, 1, PlayerCrl.Ins.LayerEnemy);
        foreach (RaycastHit2D hit in hits)
        {
            ParentEnemy enemy = hit.collider.GetComponent<ParentEnemy>();
            if (enemy != null && !enemy.IsDie)
            {
                enemy.BullPlayerHit(Dmg);
            }
        }
        PoolManager.Ins.CreatEffNew(2, transform.position, new Vector3());
        SoundController.Ins.PlaySound(SoundController.Ins.boom, 1);
        gameObject.SetActive(false);
    }
}
