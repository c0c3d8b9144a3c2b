/*
 * Serializable set of seven boolean star flags; unlike MissionCampaign it has no Star1Normal or
 * Star2Normal.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ItemsCollect
{
    public bool Star3Normal;

    public bool Star1Hard;
    public bool Star2Hard;
    public bool Star3Hard;

    public bool Star1Crazy;
    public bool Star2Crazy;
    public bool Star3Crazy;
}
