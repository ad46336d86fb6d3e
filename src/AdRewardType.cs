/// <summary>
/// What a watched rewarded ad pays for.
/// </summary>
public enum AdRewardType
{
    GameDoubleCoin,
    TimeDoubleCoin,
    Upgrade,
    GumShop,
    BoostStep2,
    EmergencyEjection,
    TicketMachine
}
