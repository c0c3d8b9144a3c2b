/*
 * Shows a random tip and fills a bar while build index 2 loads asynchronously, then destroys
 * itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    public List<Sprite> LstImgTip;
    public Image ImgTip;
    public Image LoadingBar;

    private AsyncOperation async;

    #region Awake,...

    private void Awake()
    {
        // Kept across the scene change so the coroutine can finish and destroy this object
        // afterwards.
        DontDestroyOnLoad(this);
    }

    private void OnEnable()
    {
        ImgTip.sprite = LstImgTip[Random.Range(0, LstImgTip.Count)];
        StartCoroutine(LoadLevelWithBar());
    }

    #endregion Awake,...

    #region Load

    private IEnumerator LoadLevelWithBar()
    {
        LoadingBar.fillAmount = 0;
        LoadingBar.DOFillAmount(0.5f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        async = Application.LoadLevelAsync(2);
        while (!async.isDone)
        {
            // After the half-second tween to 0.5, progress replaces the fill only above 0.5. For
            // example, 0.3 is ignored and 0.7 is shown.
            if (async.progress > 0.5f)
            {
                LoadingBar.fillAmount = async.progress;
            }
            yield return null;
        }
        LoadingBar.fillAmount = 1;
        yield return new WaitForSeconds(0.1f);
        Destroy(gameObject);
    }
    #endregion Load
}
