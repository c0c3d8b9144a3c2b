/*
 * Pickup item: on enable, items with IdItem below 7 roll a Param from that item's range in
 * DataController, kept to multiples of 5, and every item schedules itself to switch off after 15
 * seconds. Coins test each frame for overlap with the player layer, add one coin, or two when the
 * map's double-coin flag is set, and are pulled toward the player while IsMagnet is set.
 */
using UnityEngine;

public class ItemCs : MonoBehaviour
{
    public int IdItem;
    public int BonusDmg;
    public int Param;
    public bool IsCoin;
    public bool IsMagnet;
    public LayerMask LayerPlayer;

    private void OnEnable()
    {
        if (IdItem < 7)
        {
            int min = DataController.Ins.LstItemInfo[IdItem].ParamMin;
            int max = DataController.Ins.LstItemInfo[IdItem].ParamMax;

            int ran = 0;
            // Re-rolls until the value is a multiple of 5; e.g. a range of 12 to 23 can only give
            // 15 or 20.
            do
            {
                ran = Random.Range(min, max + 1);
            } while (ran % 5 != 0);

            Param = ran;
        }

        IsMagnet = false;
        // Clears an Off left pending from an earlier activation before scheduling a new one.
        CancelInvoke();
        Invoke("Off", 15f);
    }

    private void Update()
    {
        if (IsMagnet && IsCoin)
        {
            if (PlayerCrl.Ins)
            {
                transform.position = Vector3.MoveTowards(transform.position, PlayerCrl.Ins.transform.position, 10f * Time.deltaTime);
            }
        }
        if (IsCoin)
        {
            // A cast of zero distance works as an overlap test of a 0.45 by 0.45 box at the item's
            // position.
            if (Physics2D.BoxCast(transform.position, new Vector2(0.45f, 0.45f), 1f, Vector2.zero, 1f, LayerPlayer).collider != null)
            {
                int val = 1;

                if (MapManager.Ins.IsX2Coin)
                {
                    val = 2;
                }

                MapManager.Ins.CoinCollect += val;
                CanvasController.Ins.SetCoin(val);

                if (PlayerCrl.Ins.gameObject.activeInHierarchy && !PlayerCrl.Ins.IsSounding)
                {
                    PlayerCrl.Ins.CallSoundCoin();
                }

                gameObject.SetActive(false);
            }
        }
    }

    public void Off()
    {
        // Item 7 ignores the timeout and stays active.
        if (IdItem != 7)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        CancelInvoke();
    }
}
