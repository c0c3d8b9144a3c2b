/*
 * Daily quest panel, reachable through Ins, that rebuilds its rows from DailyQuest.Ins every time
 * it is enabled. Each uncollected quest gets one DailyQuestItem; completed-but-unclaimed ones are
 * parented to Content first, so their sibling order puts them at the top. Content is then sized
 * for NumQuest rows. ClaimQuest animates one row away, moves the rows below it up and shrinks
 * Content to match.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CanvasDailyQuest : MonoBehaviour
{
	public static CanvasDailyQuest Ins;

	public List<Sprite> LstImgDailyQuest;

	public DailyQuestItem DailyQuestItem;
	public RectTransform Content;

	public List<DailyQuestItem> LstDailyQuestItem;

	public int NumQuest;
	private void Awake()
	{
		Ins = this;
	}
	private void OnEnable()
	{
		LoadDailyQuest();
	}

	public void LoadDailyQuest()
	{
		NumQuest = 0;

		// Destroys the rows built by the previous enable before the list is replaced, so rows do
		// not pile up.
		if (LstDailyQuestItem.Count > 0)
		{
			for (int i = 0; i < LstDailyQuestItem.Count; i++)
			{
				Destroy(LstDailyQuestItem[i].gameObject);
			}
		}

		LstDailyQuestItem = new List<DailyQuestItem>();

		var lstUnTaked = new List<Transform>();
		var lstTaked = new List<Transform>();

		for (int i = 0; i < DailyQuest.Ins.LstDailyQuest.Count; i++)
		{
			if (DailyQuest.Ins.LstDailyQuest[i].IsCollected == false)
			{
				var quest = Instantiate(DailyQuestItem);
				LstDailyQuestItem.Add(quest);
				quest.LoadInfoQuest(i);

				int count = DailyQuest.Ins.CheckValueCollect(DailyQuest.Ins.LstDailyQuest[i].IdCollect,
					DailyQuest.Ins.LstDailyQuest[i].ValueNeed);
				int countNeed = DailyQuest.Ins.LstDailyQuest[i].ValueCollect;

				// A quest counts as ready once the value returned by CheckValueCollect reaches its
				// ValueCollect.
				if (count >= countNeed)
				{
					lstTaked.Add(quest.transform);
				}
				else
				{
					lstUnTaked.Add(quest.transform);
				}

				NumQuest++;
			}
		}

		for (int i = 0; i < lstTaked.Count; i++)
		{
			lstTaked[i].SetParent(Content);
			lstTaked[i].localScale = Vector3.one;
		}

		for (int i = 0; i < lstUnTaked.Count; i++)
		{
			lstUnTaked[i].SetParent(Content);
			lstUnTaked[i].localScale = Vector3.one;
		}

		LoadSizeContent();
	}

	public void ClaimQuest(int id)
	{
		SoundController.Ins.PlaySound(SoundController.Ins.claim, 1f);

		// The grid layout is switched off so it does not override the manual DOLocalMoveY moves
		// below.
		Content.GetComponent<GridLayoutGroup>().enabled = false;

		int col = 1;
		int row = NumQuest;

		for (int i = 0; i < LstDailyQuestItem.Count; i++)
		{
			if (LstDailyQuestItem[i].IdQuest == id)
			{
				Vector3 pos = LstDailyQuestItem[i].transform.localPosition;

				// Once the row has shrunk to nothing, every other row with a lower local y
				// (further down) moves up 134 units, one row height, over 0.5 s.
				LstDailyQuestItem[i].transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
				{
					NumQuest--;
					row = NumQuest;
					for (int j = 0; j < LstDailyQuestItem.Count; j++)
					{
						if (LstDailyQuestItem[j].IdQuest != id)
						{
							if (LstDailyQuestItem[j].transform.localPosition.y < pos.y)
							{
								LstDailyQuestItem[j].transform.DOLocalMoveY(LstDailyQuestItem[j].transform.localPosition.y + 134, 0.5f);
							}
						}
					}
					// Example with 3 quests left: height = 134·3 + 6.8·2 + 13.6 = 429.2, width =
					// 866.35.
					Content.sizeDelta = new Vector2(849 * col + 17.35f, 134 * row + 6.8f * (row - 1) + 13.6f);
				});
			}
		}
	}

	public void LoadSizeContent()
	{
		int col = 1;
		int row = NumQuest;

		// Example with 3 quests: height = 134·3 + 10.7·2 + 21.4 = 444.8. This uses slightly larger
		// gaps than the formula in ClaimQuest.
		Content.sizeDelta = new Vector2(849 * col + 17.35f, 134 * row + 10.7f * (row - 1) + 10.7f * 2);
	}

	public void BtnExitOnClick()
	{
		SoundController.Ins.PlaySound(SoundController.Ins.uiclickui, 1f);
		Destroy(gameObject);
	}
}
