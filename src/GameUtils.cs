using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Shared helpers: time and number formatting, the boost gauge, and the rules that fill the sky's
/// map slices with birds.
/// </summary>
public static class GameUtils
{
    static readonly DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    #region Time and text

    /// <summary>
    /// Whole seconds since 1970-01-01 UTC; a local or unspecified time is taken as local time.
    /// </summary>
    public static int ConvertToTimestamp(DateTime value)
    {
        return (int)(value.ToUniversalTime() - unixEpoch).TotalSeconds;
    }

    /// <summary>
    /// The UTC time of a Unix timestamp; callers turn it local with ToLocalTime.
    /// </summary>
    public static DateTime UnixTimeStampToDateTime(double unixTimeStamp)
    {
        return unixEpoch.AddSeconds(unixTimeStamp);
    }

    public static string GetThousandCommaText(long value)
    {
        return value.ToString("#,0", CultureInfo.InvariantCulture);
    }

    public static string GetThousandCommaText(int value)
    {
        return GetThousandCommaText((long)value);
    }

    public static string GetThousandCommaText(float value)
    {
        return GetThousandCommaText((long)Math.Round(value));
    }

    /// <summary>
    /// "mm:ss" under an hour, "hh:mm:ss" from an hour on; negative times show as zero.
    /// </summary>
    public static string GetTimeFormat(int sec)
    {
        if (sec < 0)
        {
            sec = 0;
        }

        int hours = sec / 3600;
        int minutes = (sec % 3600) / 60;
        int seconds = sec % 60;

        if (hours > 0)
        {
            return string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
        }

        return string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    /// <summary>
    /// Two decimals with a point, whatever the device's culture: 4.98f gives "4.98".
    /// </summary>
    public static string GetN2(float value)
    {
        return value.ToString("0.00", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// US dollar list prices by product index: 0 the ad pass, 1..3 the coin packs, 4..6 the ticket
    /// packs. An unknown index reports 0.
    /// </summary>
    static readonly float[] usdPrices = { 4.99f, 0.99f, 4.99f, 9.99f, 4.98f, 4.98f, 9.98f };

    public static float GetUSDPriceForLog(int buyIndex)
    {
        if (buyIndex < 0 || buyIndex >= usdPrices.Length)
        {
            return 0f;
        }

        return usdPrices[buyIndex];
    }

    /// <summary>
    /// Popups are laid out for a 1920x1080 landscape screen. A narrower aspect shrinks them so they
    /// fit the width; a wider one keeps them at 1. An unknown screen size gives 1.
    /// </summary>
    public static float GetScaleRatio()
    {
        if (Screen.width <= 0 || Screen.height <= 0)
        {
            return 1f;
        }

        float referenceAspect = 1920f / 1080f;
        float aspect = (float)Screen.width / Screen.height;

        return Mathf.Clamp(aspect / referenceAspect, 0.5f, 1f);
    }

    /// <summary>
    /// Spine skin of the equipped gum: gum 0 is "gum_1", gum 17 is "gum_18".
    /// </summary>
    public static string GetCurrentGumSkinName()
    {
        int index = Mathf.Clamp(GameDataManager.gumEquipIndex, 0, GameDataManager.gumPossessArr.Length - 1);
        return "gum_" + (index + 1);
    }

    #endregion

    #region Boost gauge

    /// <summary>
    /// Gauge points for a full gauge at Scale level 1. A caught bird adds its coin value plus 4 to
    /// 16 points, a coin 1 and a bubble 6.
    /// </summary>
    const int boostBaseCount = 300;

    /// <summary>
    /// Points needed for a step: the full gauge (base count times the Scale upgrade's factor, which
    /// falls with its level) times the step's ratio. Step 0 needs nothing; a step past 3 counts as 3.
    /// </summary>
    public static int GetBoostCount(int step)
    {
        if (step <= 0)
        {
            return 0;
        }

        float ratio = GameDataManager.boostRatioStep3;
        if (step == 1)
        {
            ratio = GameDataManager.boostRatioStep1;
        }
        else if (step == 2)
        {
            ratio = GameDataManager.boostRatioStep2;
        }

        float fullGauge = boostBaseCount * SpecDataManager.GetBoostAddFactor();

        return Mathf.Max(1, Mathf.RoundToInt(fullGauge * ratio));
    }

    /// <summary>
    /// Fill of the gauge, 0..1, against the points of step 3.
    /// </summary>
    public static float GetBoostRatio()
    {
        return Mathf.Clamp01((float)GameDataManager.birdCountForBoost / GetBoostCount(3));
    }

    /// <summary>
    /// The highest step, 0..3, whose points the gauge has reached.
    /// </summary>
    public static int GetBoostStep()
    {
        for (int step = 3; step >= 1; step--)
        {
            if (GameDataManager.birdCountForBoost >= GetBoostCount(step))
            {
                return step;
            }
        }

        return 0;
    }

    #endregion

    #region Birds

    public const int coinKind = 26;
    public const int springKind = 27;
    public const int cloudKind = 28;
    public const int bubbleKind = 29;
    public const int bigBubbleKind = 30;

    /// <summary>
    /// Kinds BulletGum counts as weights: 8 weighs one unit, 25 two.
    /// </summary>
    public const int weightKind = 8;
    public const int heavyWeightKind = 25;

    /// <summary>
    /// Collider and art sizes by one-based kind. Birds 1..25 grow in five tiers of five, from a
    /// radius of 0.6 to 1.2; the weights are bigger. The art is drawn for a radius of 0.8, so its
    /// scale follows the radius. 28 is a wide cloud whose sprite Bird stretches five times in x.
    /// </summary>
    public static BirdSpec GetBirdSpec(int birdIndex)
    {
        float radius;
        float offSetY = 0f;

        switch (birdIndex)
        {
            case weightKind:
                radius = 1.3f;
                break;
            case heavyWeightKind:
                radius = 1.5f;
                break;
            case coinKind:
                radius = 0.6f;
                break;
            case springKind:
                radius = 1.0f;
                offSetY = -0.2f;
                break;
            case cloudKind:
                radius = 1.5f;
                break;
            case bubbleKind:
                radius = 1.0f;
                break;
            case bigBubbleKind:
                radius = 1.3f;
                break;
            default:
                int tier = Mathf.Clamp(birdIndex - 1, 0, 24) / 5;
                radius = 0.6f + 0.15f * tier;
                break;
        }

        float sprScale = radius / 0.8f;

        return new BirdSpec(0f, offSetY, radius, sprScale, sprScale);
    }

    /// <summary>
    /// A stable pseudo-random number for a slice, so the same slice is always filled the same way.
    /// </summary>
    static int SliceHash(int index, int heightIndex)
    {
        unchecked
        {
            uint h = (uint)index * 73856093u ^ (uint)heightIndex * 19349663u;
            h ^= h >> 13;
            h *= 0x5bd1e995u;
            h ^= h >> 15;
            return (int)(h & 0x7fffffff);
        }
    }

    /// <summary>
    /// Whether a kind's grid range in the objects table holds the slice: MinGridCountX..MaxGridCountX
    /// along the index, MinGridCountY..MaxGridCountY along the height.
    /// </summary>
    static bool IsInGridRange(int kind, int index, int heightIndex)
    {
        JsonTableObjects row;
        if (DataManager.Instance.DBDatas.dicObjects.TryGetValue(kind, out row) == false)
        {
            return false;
        }

        return row.MinGridCountX <= index && index <= row.MaxGridCountX
            && row.MinGridCountY <= heightIndex && heightIndex <= row.MaxGridCountY;
    }

    /// <summary>
    /// 0 for a slice of random birds, or the kind of a manual set, each only inside its grid range:
    /// a spring every 20th slice at height 1, a field of coins every 8th slice on heights 1, 4, 7..,
    /// and on 4 % of the other slices a cloud, on 4 % bubbles (big ones on even heights).
    /// </summary>
    public static int CheckManualBirdSet(int index, int heightIndex)
    {
        if (heightIndex <= 0)
        {
            return 0;
        }

        if (heightIndex == 1 && index % 20 == 10 && IsInGridRange(springKind, index, heightIndex))
        {
            return springKind;
        }

        if (index % 8 == 4 && heightIndex % 3 == 1 && IsInGridRange(coinKind, index, heightIndex))
        {
            return coinKind;
        }

        int roll = SliceHash(index, heightIndex) % 100;

        if (roll < 4 && IsInGridRange(cloudKind, index, heightIndex))
        {
            return cloudKind;
        }

        if (roll >= 4 && roll < 8)
        {
            if (heightIndex % 2 == 0 && IsInGridRange(bigBubbleKind, index, heightIndex))
            {
                return bigBubbleKind;
            }

            if (IsInGridRange(bubbleKind, index, heightIndex))
            {
                return bubbleKind;
            }
        }

        return 0;
    }

    /// <summary>
    /// One-based kinds a slice may hold: only the manual kind for a manual set, else the birds 1..25
    /// whose grid range holds the slice. The weights are left out; they come one a slice through
    /// CheckIfNeedWeight.
    /// </summary>
    public static List<int> GetObjectKindList(int index, int heightIndex, int manualBirdType)
    {
        List<int> kinds = new List<int>();

        if (manualBirdType != 0)
        {
            kinds.Add(manualBirdType);
            return kinds;
        }

        for (int kind = 1; kind <= heavyWeightKind; kind++)
        {
            if (kind == weightKind || kind == heavyWeightKind)
            {
                continue;
            }

            if (IsInGridRange(kind, index, heightIndex))
            {
                kinds.Add(kind);
            }
        }

        return kinds;
    }

    /// <summary>
    /// Birds in a random slice: N plus 0..D, scaled by C + K * experience, where experience is the
    /// play count over X, capped at 1, so new players see fewer birds. At least 1.
    /// </summary>
    public static int GetObjectCountPerMap()
    {
        JsonTableDistribution dist = DataManager.Instance.DBDatas.distribution;

        int count = dist.ObjectDistFuncCoef_N + UnityEngine.Random.Range(0, dist.ObjectDistFuncCoef_D + 1);

        float experience = 1f;
        if (dist.ObjectDistFuncCoef_X > 0)
        {
            experience = Mathf.Clamp01((float)GameDataManager.totalPlayCount / dist.ObjectDistFuncCoef_X);
        }

        float adjust = dist.ObjectAdjustFuncCoef_C + dist.ObjectAdjustFuncCoef_K * experience;

        return Mathf.Max(1, Mathf.RoundToInt(count * adjust));
    }

    /// <summary>
    /// Weighted kinds whose grid range holds the slice.
    /// </summary>
    static List<int> GetWeightKinds(int index, int heightIndex)
    {
        List<int> kinds = new List<int>();

        if (IsInGridRange(weightKind, index, heightIndex))
        {
            kinds.Add(weightKind);
        }

        if (IsInGridRange(heavyWeightKind, index, heightIndex))
        {
            kinds.Add(heavyWeightKind);
        }

        return kinds;
    }

    /// <summary>
    /// One slice in four inside a weight's grid range swaps one of its birds for a weight.
    /// </summary>
    public static bool CheckIfNeedWeight(int index, int heightIndex)
    {
        if (GetWeightKinds(index, heightIndex).Count == 0)
        {
            return false;
        }

        return (SliceHash(index, heightIndex) >> 8) % 4 == 0;
    }

    /// <summary>
    /// The zero-based kind of the slice's weight (Map adds 1): where both may appear, the heavy one
    /// on one slice in three, otherwise the light one.
    /// </summary>
    public static int CheckWeightType(int index, int heightIndex)
    {
        List<int> kinds = GetWeightKinds(index, heightIndex);

        int kind = weightKind;
        if (kinds.Count == 1)
        {
            kind = kinds[0];
        }
        else if (kinds.Count > 1 && (SliceHash(index, heightIndex) >> 10) % 3 == 0)
        {
            kind = heavyWeightKind;
        }

        return kind - 1;
    }

    /// <summary>
    /// The notice icon is shown at its sprite's native size, so bigger birds are scaled down to
    /// about the same icon size.
    /// </summary>
    public static float GetScaleValueForNoticeBird(int zeroBasedIndex)
    {
        BirdSpec spec = GetBirdSpec(zeroBasedIndex + 1);
        return Mathf.Clamp(1f / spec.sprScale, 0.5f, 1.5f);
    }

    /// <summary>
    /// A dead bird lies on the ground (the landing sits at y -0.24), its centre one radius above it.
    /// </summary>
    public static float GetHeightValueForBirdDeadEffect(int birdIndex)
    {
        return -0.24f + GetBirdSpec(birdIndex).radius;
    }

    /// <summary>
    /// The dead effect follows the bird's art scale, a quarter bigger for each weight unit.
    /// </summary>
    public static float GetScaleValueForBirdDeadEffect(int birdIndex, int weightIndex)
    {
        return GetBirdSpec(birdIndex).sprScale * (1f + 0.25f * Mathf.Max(0, weightIndex));
    }

    #endregion
}
