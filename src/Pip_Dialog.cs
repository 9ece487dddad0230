/*
 * Serializable dialog text containers that are edited in the Unity inspector. One type holds
 * per-robot start and finish lines for each quest type, another holds per-mood lines for a
 * fly-away mission, and a third holds per-quest-type lines for the incomplete and
 * started-confirmation cases. RobotDialogOptions.GetText selects a line from a quest type and a
 * progress state.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class RobotDialogOptions
{
    public string name;
    public RobotNames nameID;
    public Mood mood;

    /// <summary>
    /// TextArea gives these strings a multi-line box in the inspector.
    /// </summary>
    [TextArea]
    public string TriggerActive_Start = "Activate start";
    [TextArea]
    public string TriggerActive_Finish = "Activate complete";

    [TextArea]
    public string Bits_Start = "Bits start";
    [TextArea]
    public string Bits_Finish = "Bits end";

    [TextArea]
    public string Photo_Start = "Photo start";
    [TextArea]
    public string Photo_Finish = "Photo end";

    /// <summary>
    /// Only NotActive and Finish map to text; e.g. (Pickup, NotActive) returns Bits_Start, while
    /// (Pickup, Active), ReadyToFinish, or any quest type not listed falls out of the switch and
    /// returns an empty string.
    /// </summary>
    public string GetText (QuestType _questType, QuestProgress _status)
    {
        switch (_questType)
        {
            case QuestType.Activation:
                if (_status == QuestProgress.NotActive)
                {
                    return TriggerActive_Start;
                }
                else if (_status == QuestProgress.Finish)
                {
                    return TriggerActive_Finish;
                }
                // break rather than return sends states other than NotActive and Finish to the
                // shared empty-string return at the end.
                break;
            case QuestType.Pickup:
                if (_status == QuestProgress.NotActive)
                {
                    return Bits_Start;
                }
                else if (_status == QuestProgress.Finish)
                {
                    return Bits_Finish;
                }
                break;
            case QuestType.Photo:
                if (_status == QuestProgress.NotActive)
                {
                    return Photo_Start;
                }
                else if (_status == QuestProgress.Finish)
                {
                    return Photo_Finish;
                }
                break;
            default:
                break;
        }

        return string.Empty;
    }
}

[Serializable]
public class MoodDialogOptions
{
    /// <summary>
    /// Although the field is called name, it holds a Mood value that keys this set of mood lines.
    /// </summary>
    public Mood name;

    [TextArea]
    public string Mood_FlyAwayMissionStart = "Mood fly away start";
    [TextArea]
    public string Mood_FlyAwayMissionComplete = "Mood fly Mission complete";
}

[Serializable]
public class QuestStatusDialog
{
    /// <summary>
    /// Keys which quest type these incomplete and started lines belong to.
    /// </summary>
    public QuestType type;
    [TextArea]
    public string QuestType_Incomplete = "Quest incomplete";
    [TextArea]
    public string QuestType_StartConfirmation = "Quest started";
}
