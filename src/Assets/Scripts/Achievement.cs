/*
 * Serializable record of progress toward one achievement, which counts as complete once
 * currentValue reaches or passes targetValue.
 */
using System;

[Serializable]
public class Achievement
{
    public string achievementID;
    public AchievementType type;
    public int targetValue;
    public int currentValue;
    public string rewardID;

    public bool IsCompleted
    {
        get { return currentValue >= targetValue; }
    }
}
