/*
 * Schedules one "come back" local notification for the moment the soonest level quest becomes
 * active, and clears notifications when the player returns. Losing focus or quitting schedules it,
 * and regaining focus cancels every pending notification.
 */
using SA.Common.Pattern;
using System;
using UnityEngine;

public class Notification_Control : MonoBehaviour {

    public LevelData_Catalogus levelCat;
    public int _minimumSecondBeforeNotification = 3600;

    private void OnApplicationQuit()
    {
        SetupNextNotification();
    }

    private void OnApplicationFocus(bool focus)
    {
        if (focus)
            SA.Common.Pattern.Singleton<UM_NotificationController>.Instance.CancelAllLocalNotifications();
        else
            SetupNextNotification();
    }

    void SetupNextNotification()
    {
        // Stays at MaxValue for an empty level list, which the clamp below turns into int.MaxValue
        // seconds.
        TimeSpan earliest = TimeSpan.MaxValue;

        for (int i = 0; i < levelCat.GetLevelDataList().Count; i++)
        {
            // Each level must have at least one quest catalog, since only index 0 is checked.
            TimeSpan timeBeforeActive = levelCat.GetLevelDataList()[i].LevelQuestCatalogs[0].TimeBeforeActive();

            if (timeBeforeActive.TotalSeconds < earliest.TotalSeconds)
            {
                earliest = timeBeforeActive;
            }
        }

        // Clamps the double to the int range before casting, so a huge or MaxValue span cannot
        // overflow.
        int seconds = (int)Math.Max(Math.Min(earliest.TotalSeconds, int.MaxValue), int.MinValue);

        // Forces at least _minimumSecondBeforeNotification seconds. For example, a quest ready in
        // 600 s still fires after 3600 s by default.
        if (seconds < _minimumSecondBeforeNotification)
            seconds = _minimumSecondBeforeNotification;

        int notificationID = 0;

        if (SA.Common.Pattern.Singleton<UM_NotificationController>.Instance)
            notificationID = SA.Common.Pattern.Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification("Still Here!", "A robot need your help!", seconds);
    }
}
