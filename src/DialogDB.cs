/*
 * Looks up dialog strings for robots from inspector-filled arrays in a ScriptableObject asset.
 * Quest dialog goes through GetText, which returns the shared QuestIncomplete line while a quest
 * is active or ready to finish, and otherwise defers to the matching robot's RobotDialogOptions.
 * Mood lines are found by mapping a robot to its mood and then searching Moods. Every lookup is a
 * linear search that returns the first match, and a miss yields string.Empty rather than null.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu]
public class DialogDB:ScriptableObject
{
    public RobotDialogOptions[] RobotDialogs;
    public MoodDialogOptions[] Moods;
    public QuestStatusDialog[] QuestIncomplete;

    RobotDialogOptions activeDialog;

    /// <summary>
    /// For Active or ReadyToFinish the robot name plays no part, and the first QuestIncomplete
    /// entry whose type matches is returned. Any other status goes to the first RobotDialogs entry
    /// with the same nameID.
    /// </summary>
    public string GetText(RobotNames _name, QuestType _questType, QuestProgress _status)
    {
        activeDialog = GetActiveDialog(_name);

        if (_status == QuestProgress.Active ||_status == QuestProgress.ReadyToFinish)
        {
            for (int i = 0; i < QuestIncomplete.Length; i++)
            {
                if (QuestIncomplete[i].type == _questType)
                {
                    return QuestIncomplete[i].QuestType_Incomplete;
                }
            }
        }
        else
        {
            for (int i = 0; i < RobotDialogs.Length; i++)
            {
                if (RobotDialogs[i].nameID == _name)
                {
                    return RobotDialogs[i].GetText(_questType, _status);
                }
            }
        }

        return string.Empty;
    }

    public string GetQuestStartedConfirmed(QuestType _questType)
    {
        for (int i = 0; i < QuestIncomplete.Length; i++)
        {
            if (QuestIncomplete[i].type == _questType)
            {
                return QuestIncomplete[i].QuestType_StartConfirmation;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// A robot with no RobotDialogs entry falls back to Mood.Angry. The loop does not break, so
    /// when several entries share a nameID the last one's mood is used.
    /// </summary>
    public string GetMoodFlyAwayStart(RobotNames _name)
    {
        Mood _mood = Mood.Angry;

        for (int i = 0; i < RobotDialogs.Length; i++)
        {
            if (RobotDialogs[i].nameID == _name)
            {
                _mood = RobotDialogs[i].mood;
            }
        }

        for (int i = 0; i < Moods.Length; i++)
        {
            if (Moods[i].name == _mood)
            {
                return Moods[i].Mood_FlyAwayMissionStart;
            }
        }
        return string.Empty;
    }

    public string GetMoodFlyAwayStart(Mood _mood)
    {
        for (int i = 0; i < Moods.Length; i++)
        {
            if (Moods[i].name == _mood)
            {
                return Moods[i].Mood_FlyAwayMissionStart;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Uses the same robot-to-mood mapping and Angry fallback as GetMoodFlyAwayStart, but returns
    /// the completion line instead.
    /// </summary>
    public string GetMoodFlyAwayComplete(RobotNames _name)
    {
        Mood _mood = Mood.Angry;

        for (int i = 0; i < RobotDialogs.Length; i++)
        {
            if (RobotDialogs[i].nameID == _name)
            {
                _mood = RobotDialogs[i].mood;
            }
        }

        for (int i = 0; i < Moods.Length; i++)
        {
            if (Moods[i].name == _mood)
            {
                return Moods[i].Mood_FlyAwayMissionComplete;
            }
        }
        return string.Empty;
    }

    public string GetMoodFlyAwayComplete(Mood _mood)
    {
        for (int i = 0; i < Moods.Length; i++)
        {
            if (Moods[i].name == _mood)
            {
                return Moods[i].Mood_FlyAwayMissionComplete;
            }
        }
        return string.Empty;
    }

    RobotDialogOptions GetActiveDialog(RobotNames _name)
    {
        for (int i = 0; i < RobotDialogs.Length; i++)
        {
            if (RobotDialogs[i].nameID == _name)
            {
                return RobotDialogs[i];
            }
        }

        return RobotDialogs[0];
    }
}
