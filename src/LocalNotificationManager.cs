/*
 * Schedules local device notifications when the app loses focus or quits, and clears them when
 * focus returns. SetNotification queues three reminders with a randomly chosen localized body,
 * plus a lucky-box reminder timed from TimeManager. Each reminder goes through
 * ScheduleNotification, which builds a full parameter set and hands it to the notification
 * library. Both scheduling triggers cancel all pending notifications first, so repeated focus
 * losses do not stack extra batches.
 */
using System;
using UnityEngine;
using Assets.SimpleAndroidNotifications;

public class LocalNotificationManager : MonoSingleton<LocalNotificationManager>
{
    public override void Init()
    {
        base.Init();
        Init_Notification();
    }

    public void Init_Notification()
    {
    }

    string GetNotiString()
    {
        // Unity's integer Random.Range excludes the upper bound, so value is 0 to 3 and every draw
        // lands in one of the four cases below.
        var value = UnityEngine.Random.Range(0, 4);

        string ret = string.Empty;

        switch (value)
        {
            case 0:
                ret = LocalizationText.GetText("LOCAL_PUSH_DESC_1");
                break;
            case 1:
                ret = LocalizationText.GetText("LOCAL_PUSH_DESC_2");
                break;
            case 2:
                ret = LocalizationText.GetText("LOCAL_PUSH_DESC_3");
                break;
            case 3:
                ret = LocalizationText.GetText("LOCAL_PUSH_DESC_4");
                break;
        }

        return ret;
    }

    void SetNotification()
    {
        Debug.Log("SetNotification");

        // Delays are in seconds: 43200, 86400 and 129600 are 12, 24 and 36 hours. Each call draws
        // its own text, so two reminders can share the same body.
        ScheduleNotification(1, "Gum Fly", "Gum Fly", GetNotiString(), 43200);
        ScheduleNotification(2, "Gum Fly", "Gum Fly", GetNotiString(), 86400);
        ScheduleNotification(3, "Gum Fly", "Gum Fly", GetNotiString(), 129600);
        
        int restTimeBonus = MonoSingleton<TimeManager>.Instance.GetLuckyBoxRemainTime();

        // The remaining time is three hours minus the time since the coin bonus started, floored
        // at 0. Once that window has passed, this reminder is skipped.
        if (restTimeBonus > 0)
        {
            ScheduleNotification(101, "Gum Fly", "Gum Fly", LocalizationText.GetText("LOCAL_PUSH_DESC_101"), restTimeBonus);
        }
    }

    public void ScheduleNotification(int id, string ticker, string title, string body, int second)
    {
        var notificationParams = new NotificationParams
        {
            Id = UnityEngine.Random.Range(0, int.MaxValue),
            Delay = TimeSpan.FromSeconds(second),
            Title = title,
            Message = body,
            Ticker = ticker,
            Sound = true,
            Vibrate = true,
            Light = true,
            SmallIcon = NotificationIcon.Bell,
            SmallIconColor = new Color(0, 0.5f, 0),
            LargeIcon = "app_icon"
        };

        NotificationManager.SendCustom(notificationParams);
    }

    public void CancelAllNotification()
    {
        NotificationManager.CancelAll();
    }

    void OnApplicationFocus(bool focusStatus)
    {
        Debug.Log("OnApplicationFocus / focusStatus / " + focusStatus);

        // Losing focus reschedules; regaining focus only cancels, so no reminder fires while the
        // player is in the app.
        if (!focusStatus)
        {
            CancelAllNotification();
            SetNotification();
        } else
        {
            CancelAllNotification();
        }
    }

    void OnApplicationQuit()
    {
        CancelAllNotification();
        SetNotification();
    }

}
