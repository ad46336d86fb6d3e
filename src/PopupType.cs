/// <summary>
/// Popups by their slot in UIManager.popupPrefabs; the order must match the prefab array.
/// </summary>
public enum PopupType
{
    AdPassTicket,
    Reward,
    Rating,
    Info,
    GameReward,
    LuckyBox,
    LuckyBoxReward,
    Credit,
    CrossPromotion,
    Gdpr,
    TicketMachineResult
}
