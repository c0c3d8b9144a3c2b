using UnityEngine;

public class Saw : TrapCs
{
    // Update is called once per frame
    void Update()
    {
        var boxCast = Physics2D.BoxCast(gameObject.transform.position, new Vector2(SizeX, SizeY), 1, Vector2.zero, 1,
            PlayerLayerMask);
        if (boxCast.collider != null) PlayerCrl.Ins.TrapHit(Dmg);
    }
}
