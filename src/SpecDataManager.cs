/*
 * Static game-balance formulas: gum prices, upgrade prices, the effect value of each of the three
 * upgrades, and coin rewards. They read DataManager's DBDatas and the player state in
 * GameDataManager. Upgrade index 0 feeds GetBoostAddFactor, 1 feeds GetMaxPower and 2 feeds
 * GetCoinAddRatio. Coin amounts are multiplied by ConstantCoinScalingFactor and truncated to int.
 * The Upgrade methods change coin, ticket and level directly, and the balance checks are separate
 * methods.
 */
using UnityEngine;

public class SpecDataManager : MonoBehaviour
{
    #region GUM

    /// <summary>
    /// index is zero-based, while dicGums keys start at 1. A missing gum falls back to a base price
    /// of 100. Example: Price 250 with factor 1.5 gives 375.
    /// </summary>
    public static int getGumPrice(int index)
    {
        int gumPrice = 100;

        if (MonoSingleton<DataManager>.Instance.DBDatas.dicGums.ContainsKey(index + 1))
        {
            gumPrice = MonoSingleton<DataManager>.Instance.DBDatas.dicGums[index + 1].Price;
        }

        return (int)(gumPrice * MonoSingleton<DataManager>.Instance.DBDatas.header.ConstantCoinScalingFactor);
    }

    public static string GetGumDesc(int index)
    {
        string ret = "ability";

        // Only indices 0 to 17 map to GUM_DESC_1 through GUM_DESC_18; any other index returns the
        // placeholder text.
        if (0 <= index && index < 18)
        {
            ret = LocalizationText.GetText("GUM_DESC_" + (index + 1));
        }

        return ret;
    }

    public static string GetGumName(int index)
    {
        string ret = "No Name";

        // Uses the same 0 to 17 range as GetGumDesc, mapped to GUM_NAME_1 through GUM_NAME_18.
        if (0 <= index && index < 18)
        {
            ret = LocalizationText.GetText("GUM_NAME_" + (index + 1));
        }

        return ret;
    }

    #endregion


    #region Upgrade

    /// <summary>
    /// Analytics events are sent first, then the price for the current level is deducted, and only
    /// then is the level raised. Swapping the last two lines would charge the next level's price
    /// instead.
    /// </summary>
    public static void Upgrade(int upgradeIndex)
    {
        MonoSingleton<AppEventManager>.Instance.SendAppEventInitialLaunchFunnel((int)AppEventManager.InitialLaunchFunnelSteps._06FirstUpgradeCompleted, AppEventManager.InitialLaunchFunnelParameter.Upgrade, upgradeIndex);
        MonoSingleton<AppEventManager>.Instance.SendAppEventUpgradeCompleted(upgradeIndex, AppEventManager.CostType.Coin);

        GameDataManager.coin -= SpecDataManager.GetUpgradePriceLogic(upgradeIndex, GameDataManager.upgradeLevels[upgradeIndex]);
        GameDataManager.upgradeLevels[upgradeIndex]++;
    }

    public static void UpgradeThroughAd(int upgradeIndex)
    {
        MonoSingleton<AppEventManager>.Instance.SendAppEventUpgradeCompleted(upgradeIndex, AppEventManager.CostType.AD);
        GameDataManager.upgradeLevels[upgradeIndex]++;
    }

    public static void UpgradeThroughTicket(int upgradeIndex)
    {
        MonoSingleton<AppEventManager>.Instance.SendAppEventUpgradeCompleted(upgradeIndex, AppEventManager.CostType.Ticket);
        // The ticket is spent without a balance check; CheckTicketBalance is the separate test for
        // having at least one.
        GameDataManager.ticket--;
        GameDataManager.upgradeLevels[upgradeIndex]++;
    }

    public static void UseTicket()
    {
        GameDataManager.ticket--;
    }

    public static bool CheckTicketBalance()
    {
        if (GameDataManager.ticket > 0)
        {
            return true;
        }

        return false;
    }

    public static bool CheckCoinBalance(int upgradeIndex)
    {
        if (GameDataManager.coin >= SpecDataManager.GetUpgradePriceLogic(upgradeIndex, GameDataManager.upgradeLevels[upgradeIndex]))
        {
            return true;
        }

        return false;
    }

    public static int GetUpgradePrice(int upgradeIndex)
    {
        return GetUpgradePriceLogic(upgradeIndex, GameDataManager.upgradeLevels[upgradeIndex]);
    }

    public static int GetTotalUpgradePrice()
    {
        int price = 0;

        // Sums the next-level price of all three upgrades at their current levels;
        // GetLuckyBoxRewardCoin multiplies this total.
        for (int i = 0; i < 3; i++)
        {
            price += GetUpgradePrice(i);
        }

        return price;
    }

    /// <summary>
    /// A0 is a base cost, and the rest is the sum of an arithmetic series of level terms starting
    /// at B0 with step D. It uses integer math, with the division by 2 done last. Example: A0 10,
    /// B0 10, D 5 at level 3 gives 10 + 3*(20+10)/2 = 55. An index outside 0 to 2 leaves price at
    /// 0, and the result is then scaled.
    /// </summary>
    static int GetUpgradePriceLogic(int upgradeIndex, int level)
    {
        int price = 0;

        int A0 = 10;
        int B0 = 10;
        int D = 5;

        switch (upgradeIndex)
        {
            case 0:
                A0 = MonoSingleton<DataManager>.Instance.DBDatas.upgrade.ScaleUpgradeCostA0;
                B0 = MonoSingleton<DataManager>.Instance.DBDatas.upgrade.ScaleUpgradeCostB0;
                D = MonoSingleton<DataManager>.Instance.DBDatas.upgrade.ScaleUpgradeCostD;

                price = A0 + ((level) * (2 * B0 + (level - 1) * D) / 2);
                break;
            case 1:
                A0 = MonoSingleton<DataManager>.Instance.DBDatas.upgrade.PowerUpgradeCostA0;
                B0 = MonoSingleton<DataManager>.Instance.DBDatas.upgrade.PowerUpgradeCostB0;
                D = MonoSingleton<DataManager>.Instance.DBDatas.upgrade.PowerUpgradeCostD;

                price = A0 + ((level) * (2 * B0 + (level - 1) * D) / 2);
                break;
            case 2:
                A0 = MonoSingleton<DataManager>.Instance.DBDatas.upgrade.CoinUpgradeCostA0;
                B0 = MonoSingleton<DataManager>.Instance.DBDatas.upgrade.CoinUpgradeCostB0;
                D = MonoSingleton<DataManager>.Instance.DBDatas.upgrade.CoinUpgradeCostD;

                price = A0 + ((level) * (2 * B0 + (level - 1) * D) / 2);
                break;
        }

        return (int)(price * MonoSingleton<DataManager>.Instance.DBDatas.header.ConstantCoinScalingFactor);
    }

    public static float GetCoinAddRatio()
    {
        return GetUpgradeValue(2);
    }

    public static float GetBoostAddFactor()
    {
        return GetUpgradeValue(0);
    }

    public static float GetMaxPower()
    {
        return GetUpgradeValue(1);
    }

    public static float GetMinPower()
    {
        // The minimum is a fixed fraction of the current maximum, so it rises with power upgrades
        // and with the power gum bonus.
        return GetMaxPower() * MonoSingleton<DataManager>.Instance.DBDatas.header.ConstantMinSpitPowerRatio;
    }

    public static int GetLuckyBoxRewardCoin(int index)
    {
        int price = SpecDataManager.GetTotalUpgradePrice();
        // Box index 0 pays the total once, index 1 pays it twice, and so on.
        return price * (index + 1);
    }

    public static int GetRewardCoin()
    {
        int time = MonoSingleton<TimeManager>.Instance.GetGapTimeSec(TimeType.CoinBonus);

        // Elapsed time below MinTimeCoinEarnAway counts as zero, and time above
        // MaxTimeCoinEarnAway is capped, so the reward stops growing after the maximum.
        if (time < MonoSingleton<DataManager>.Instance.DBDatas.header.MinTimeCoinEarnAway)
        {
            time = 0;
        }
        else if (time > MonoSingleton<DataManager>.Instance.DBDatas.header.MaxTimeCoinEarnAway)
        {
            time = MonoSingleton<DataManager>.Instance.DBDatas.header.MaxTimeCoinEarnAway;
        }

        // The 10 coins are always paid. The coin upgrade value is 0 at level 1, so a player
        // without coin upgrades receives exactly 10 however long they were away.
        int reward = 10 + (int)(time * MonoSingleton<DataManager>.Instance.DBDatas.header.InitialCoinPerSecondAway *
                                GetUpgradeValue(2) * MonoSingleton<DataManager>.Instance.DBDatas.header.ConstantCoinScalingFactor);

        return reward;
    }

    public static float GetUpgradeValue(int upgradeIndex)
    {
        return GetUpgradeValueLogic(upgradeIndex, GameDataManager.upgradeLevels[upgradeIndex]);
    }

    /// <summary>
    /// Each formula uses (level - 1), so level 1 is the unupgraded starting point. Equipping gum 4
    /// or 5 multiplies the boost factor by 1.3, gum 2 or 3 the power, and gum 6 or 7 the coin
    /// ratio.
    /// </summary>
    static float GetUpgradeValueLogic(int upgradeIndex, int level)
    {
        float value = 0f;
        float gumBonus = 1.0f;
        switch (upgradeIndex)
        {
            case 0:
                if (GameDataManager.gumEquipIndex == 4 || GameDataManager.gumEquipIndex == 5) gumBonus = 1.3f;
                float initBoostFactor = 1f;
                // The factor shrinks as the level rises and is floored at 0.1 before the gum
                // bonus. Example: increment 0.05 at level 5 gives 1 - 0.2 = 0.8, or 1.04 with the
                // bonus.
                value = Mathf.Max(0.1f, initBoostFactor - MonoSingleton<DataManager>.Instance.DBDatas.upgrade.ScaleUpgradeIncrement * (level - 1)) * gumBonus;
                break;
            case 1:
                if (GameDataManager.gumEquipIndex == 2 || GameDataManager.gumEquipIndex == 3) gumBonus = 1.3f;
                float initForce = MonoSingleton<DataManager>.Instance.DBDatas.header.InitialSpitPower;
                value = (initForce + initForce * MonoSingleton<DataManager>.Instance.DBDatas.upgrade.PowerUpgradeIncrement * (level - 1)) * gumBonus;
                break;
            case 2:
                if (GameDataManager.gumEquipIndex == 6 || GameDataManager.gumEquipIndex == 7) gumBonus = 1.3f;
                float initRatio = 1f;
                // At level 1 this is 0 whatever gum is equipped, since the bonus multiplies a
                // zero.
                value = initRatio * MonoSingleton<DataManager>.Instance.DBDatas.upgrade.CoinUpgradeIncrement * (level - 1) * gumBonus;
                break;
        }

        return value;
    }

    public static int GetBirdEarnCoin(int zeroBasedBirdIndex, int count)
    {
        int ret = 0;

        if (MonoSingleton<DataManager>.Instance.DBDatas.dicObjects.ContainsKey(zeroBasedBirdIndex + 1))
        {
            ret = MonoSingleton<DataManager>.Instance.DBDatas.dicObjects[zeroBasedBirdIndex + 1].CoinBonus;
        }

        // dicObjects is one-based, and an unknown bird counts as 0 coins, yet the result never
        // drops below 1. Example: CoinBonus 5, count 3 and factor 1 give 15 / 10 = 1.5, truncated
        // to 1.
        return Mathf.Max(1, (int)(ret * count * MonoSingleton<DataManager>.Instance.DBDatas.header.ConstantCoinScalingFactor / 10f));
    }

    #endregion
}
