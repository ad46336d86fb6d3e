/// <summary>
/// Names of the shared analytics parameters; AppEventCommonParameters writes each under its name.
/// </summary>
public class AppEventCommonParam
{
    public enum ParamType
    {
        TIME_STAMP_DAY,
        TIME_STAMP_TIME_IN_A_DAY,
        PLATFORM,
        PLAYER_ID,
        PLAYER_DAYS_SINCE_INSTALL,
        UPGRADE_LEVEL_BOOSTER,
        UPGRADE_LEVEL_POWER,
        UPGRADE_LEVEL_COIN,
        DISTANCE,
        PLAYER_TOTAL_PLAY_COUNT,
        SESSION_COUNT_PLAY,
        DID_PLAYER_EVER_WATCH_REWARD_AD,
        COUNT_COLLECTED_OBJECT,
        COUNT_BOOSTER_USED,
        BOOSTER_LEVEL,
        POWER_RANGE,
        ANGLE_RANGE,
        IS_AUTO_RELEASE,
        IS_HIGH_SCORE,
        AD_PLACEMENT,
        PLAYER_COIN_BALANCE_BEFORE_EVENT,
        PLAYER_TICKET_BALANCE_BEFORE_EVENT
    }

    /// <summary>
    /// Parameters that carry a game item id.
    /// </summary>
    public enum ParamTypeIncGID
    {
        GID
    }
}
