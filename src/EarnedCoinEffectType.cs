/// <summary>
/// The flying coin or ticket effect that credits the wallet when it lands.
/// </summary>
public enum EarnedCoinEffectType
{
    EarnedCoinEffct,
    PurchasedCoinEffct,
    PurchasedTicketEffct
}
