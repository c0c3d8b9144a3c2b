/*
 * Serializable quest record of identifiers, a name and two integer counters, with no methods.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DailyQuestData
{
    public int IdQuest;
    public string QuestName;
    public int TypeQuest;
    public int IdCollect;
    public int IdGift;
    public int NumGift;

    public int ValueCollect;
    public int ValueNeed;
}
