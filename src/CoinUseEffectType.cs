/// <summary>
/// The effect shown when coins or a ticket are spent.
/// </summary>
public enum CoinUseEffectType
{
    CoinEffect,
    TicketEffect
}
