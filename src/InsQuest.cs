/*
 * Declares a serializable quest record and a component that, at Start, marks the first
 * questTestNumber quests of its stage as cleared in the shared game data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

[Serializable]
public class QuestItem
{
    public int Number;
    public int progress;
    public int coins;
    public int crowns;
    public int RewardType;    
    public int RewardAmount;
}

public class QuestCheck : MonoBehaviour
{
    public int stageNumber = 0;
   public List<QuestItem> QuestList = new List<QuestItem>();
    public Color questClearColor;
    public int questTestNumber;
    // Use this for initialization
    void Start()
    {
        // Zero skips the marking; otherwise indices 0 to questTestNumber-1 of this stage's row are
        // set to 1, so that row must be at least that long.
        if (questTestNumber!=0)
        {
            for(int i=0;i<questTestNumber;i++)
            {
                InsNonGameData.Ins.IsStageQuestClear[stageNumber][i] = 1;
            }      
           
        }
    }

    public void refreshQuest()
    {
    }
}
