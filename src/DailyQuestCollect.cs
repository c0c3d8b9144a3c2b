/*
 * Serializable quest record with the same fields as DailyQuestData plus two boolean flags; it
 * holds no logic.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DailyQuestCollect
{
    public int IdQuest;
    public string QuestName;
    public int TypeQuest;
    public int IdCollect;
    public int IdGift;
    public int NumGift;
    public int ValueCollect;
    public int ValueNeed;
    public bool IsComplete;
    public bool IsCollected;
}
