/*
 * Runs an enemy gate. After Atk is called, it spawns enemies of type IdE on a timer, reusing dead,
 * inactive instances under MapManager.Ins.GEnemies[IdE] before loading a new prefab. Each frame,
 * Update flips the gate's facing with a leftward raycast. It also takes player bullet hits, but
 * only while NumElive is zero or below. OnEnable restores durability and restarts the looping
 * sprite and light tweens. Durability reaching zero disables the object, and OnDisable then
 * cancels the spawn repeat.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EneGate : ParentObj
{
    public int IdE;
    /// <summary>
    /// Enemies still to spawn: each SpawnEne call uses one, and at zero the repeat is cancelled.
    /// </summary>
    public int NumE;
    /// <summary>
    /// Only read here: the gate accepts bullet damage while this is zero or below.
    /// </summary>
    public int NumElive;
    public bool IsAtk;
    public Transform Pos;
    public LayerMask LayerPlayBull;
    public float Durability;
    public List<SpriteRenderer> LstSprites;
    public SpriteRenderer Light;
    public float RayDistance;
    public LayerMask LayerCheckEnegate;

    private void OnEnable()
    {
        IsAtk = false;
        // Each enable restores 5 points, so hits of 3 and then 2 (5-3=2, 2-2=0) disable the gate.
        Durability = 5;
        SetDefault();
    }

    public void SetDefault()
    {
        // Both effect coroutines restart themselves, so stopping them first keeps a second
        // SetDefault call from running two copies of each loop.
        StopAllCoroutines();
        for (int i = 0; i < LstSprites.Count; i++)
        {
            LstSprites[i].color = new Color(1, 1, 1, 0.5f);
        }
        Light.color = new Color(1, 1, 1, 1);
        StartCoroutine(Effect());
        StartCoroutine(EffectLight());
    }
    IEnumerator EffectLight()
    {
        Light.color = new Color(1, 1, 1, 1);
        // Four 0.05 s yoyo loops after a 0.5 s delay fade the light to clear and back twice. The
        // coroutine then waits a random 0–3 s and starts itself again.
        Light.DOColor(Color.clear, 0.05f).SetEase(Ease.Flash).SetLoops(4, LoopType.Yoyo).SetDelay(0.5f);
        yield return new WaitForSeconds(Random.Range(0f, 3f));
        StartCoroutine(EffectLight());
    }
    IEnumerator Effect()
    {
        for (int i = 0; i < LstSprites.Count; i++)
        {
            // Sprites pulse one after another 0.2 s apart; with three sprites the pass takes 0.6 s
            // plus the 1 s pause before it repeats.
            LstSprites[i].DOColor(Color.white, 0.5f).SetEase(Ease.Flash).SetLoops(2, LoopType.Yoyo).SetDelay(0.5f);
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(1);
        StartCoroutine(Effect());
    }

    public void Atk()
    {
        // The flag stops repeated Atk calls from stacking extra InvokeRepeating schedules: the
        // first spawn comes after 1 s, then one every 2 s.
        if (!IsAtk)
        {
            IsAtk = true;
            InvokeRepeating("SpawnEne", 1f, 2f);
        }
    }
    public void SpawnEne()
    {
        // When the count is exhausted, the else branch cancels the repeat, so this runs at most
        // NumE+1 times per schedule.
        if (NumE > 0)
        {
            NumE--;
            GameObject E = null;
            // Reuse takes the first child that is both flagged dead and inactive; it is
            // reactivated before Init runs.
            for (int i = 0; i < MapManager.Ins.GEnemies[IdE].childCount; i++)
            {
                Transform t = MapManager.Ins.GEnemies[IdE].GetChild(i);
                if (t.GetComponent<ParentEnemy>().IsDie && (!t.gameObject.activeSelf))
                {
                    E = t.gameObject;
                    E.gameObject.SetActive(true);
                    break;
                }
            }
            if (E == null)
            {
                // The prefab path is built from IdE+1, so IdE 0 loads "Enemy/E1".
                E = Instantiate(Resources.Load("Enemy/E" + (IdE + 1)) as GameObject).gameObject;
                E.transform.SetParent(MapManager.Ins.GEnemies[IdE]);
                E.name = E.name;
            }
            E.transform.localPosition = Pos.position;
            // The gate reference is assigned before Init so the enemy has it during
            // initialisation.
            E.GetComponent<ParentEnemy>().Gate = this;
            E.GetComponent<ParentEnemy>().Init();
        }
        else CancelInvoke();
    }

    private void Update()
    {
        // If something on LayerCheckEnegate lies within RayDistance to the left, the scale is 1;
        // otherwise the gate is mirrored to -1.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.left, RayDistance, LayerCheckEnegate);
        Debug.DrawRay(transform.position, Vector2.left * RayDistance, Color.green);
        if (hit.collider != null)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
        else transform.localScale = new Vector3(-1, 1, 1);
        if (NumElive <= 0)
        {
            // A zero-direction box cast of 0.5 x 2.67 acts as an overlap test and handles at most
            // one bullet per frame.
            RaycastHit2D hit1 = Physics2D.BoxCast(transform.position, new Vector2(0.5f, 2.67f), 1, Vector2.zero, 1, LayerPlayBull);
            if (hit1.collider != null)
            {
                var bull = hit1.collider.GetComponent<PlayerBullet>();
                CheckDurability(bull.Dmg);
                // The bullet is deactivated so the same collider cannot damage the gate again next
                // frame.
                hit1.collider.gameObject.SetActive(false);
            }
        }
    }
    public void CheckDurability(float dmg)
    {
        Durability -= dmg;
        if (Durability <= 0)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        // OnEnable clears IsAtk, so a later Atk call can start a fresh schedule.
        CancelInvoke();
    }
}
