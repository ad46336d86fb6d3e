/*
 * Keeps the coin-bonus start time as a timestamp saved in ObscuredPrefs under "CoinBonusTick", and
 * reports the seconds elapsed since then. Init first writes the current time if the key is absent,
 * then loads it. StartTimeData restarts the clock and saves it. GetLuckyBoxRemainTime derives a
 * three-hour countdown from the same timestamp.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TimeManager : MonoSingleton<TimeManager>
{
    int lastCoinBonus;

    private TimeSpan gapTimeSpan = new TimeSpan();

    public override void Init()
    {
        base.Init();

        CheckFirstTimeData();
        LoadTimeData();
    }

    public void StartTimeData(TimeType type)
    {
        Debug.Log("StartTimeData");

        switch (type)
        {
            case TimeType.CoinBonus:
                lastCoinBonus = GameUtils.ConvertToTimestamp(DateTime.UtcNow);
                break;
        }

        SaveTimeData(type);
    }

    public void CheckFirstTimeData()
    {
        if (!ObscuredPrefs.HasKey("CoinBonusTick"))
        {
            lastCoinBonus = GameUtils.ConvertToTimestamp(DateTime.UtcNow);
            SaveTimeData(TimeType.CoinBonus);
        }
    }

    void SaveTimeData(TimeType type)
    {
        switch (type)
        {
            case TimeType.CoinBonus:
                ObscuredPrefs.SetInt("CoinBonusTick", lastCoinBonus);
                break;
        }
    }

    void LoadTimeData()
    {
        // The fallback to the current time only matters if the key vanished after
        // CheckFirstTimeData ran; otherwise the saved value is read.
        lastCoinBonus = ObscuredPrefs.GetInt("CoinBonusTick", GameUtils.ConvertToTimestamp(DateTime.UtcNow));
    }

    public int GetGapTimeSec(TimeType type)
    {
        switch (type)
        {
            case TimeType.CoinBonus:
                gapTimeSpan = DateTime.UtcNow - GameUtils.UnixTimeStampToDateTime(lastCoinBonus);
                break;
        }

        // Flooring at 0 stops a clock set backwards from producing a negative gap. For a type with
        // no case here, the span left by the previous call is returned.
        return Mathf.Max(0, (int)gapTimeSpan.TotalSeconds);
    }

    public int GetLuckyBoxRemainTime()
    {
        // This is 10800 seconds minus the gap, so two hours elapsed leaves 3600.
        return Mathf.Max(0, 3 * 60 * 60 - GetGapTimeSec(TimeType.CoinBonus));
    }
}
