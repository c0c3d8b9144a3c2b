/*
 * Spike trap that cycles between hidden and raised and damages the player only while raised.
 */
using UnityEngine;
using DG.Tweening;

public class Thorn : TrapCs
{
    public bool IsUp;
    public GameObject ThornImg;
    void OnEnable()
    {
        IsUp = false;
        ThornImg.SetActive(false);
        // Clears any Up or Down left pending from an earlier activation, so each enable restarts
        // the cycle.
        CancelInvoke();
        ThornImg.transform.localPosition = new Vector3(0, -0.2f);
        Invoke("Up", 1);
    }
    void Update()
    {
        if (IsUp)
        {
            // A zero-direction BoxCast acts as an overlap test. TrapHit is called on every frame
            // the player is inside.
            RaycastHit2D player = Physics2D.BoxCast(transform.position, new Vector2(SizeX, SizeY), 1, Vector2.zero, 1, PlayerLayerMask);
            if (player.collider != null)
            {
                PlayerCrl.Ins.TrapHit(Dmg);
            }
        }
    }
    public void Up()
    {
        ThornImg.SetActive(true);
        // After the first rise, a full cycle lasts 0.2 + 2 + 0.2 + 5 = 7.4 seconds.
        ThornImg.transform.DOLocalMoveY(0.3f, 0.2f).OnComplete(()=> {
            IsUp = true;
            Invoke("Down",2);
        });
    }
    public void Down()
    {
        ThornImg.transform.DOLocalMoveY(-0.2f, 0.2f).OnComplete(() =>
        {
            ThornImg.SetActive(false);
            IsUp = false;
            Invoke("Up", 5);
        });
    }
}
