/// <summary>
/// Whether an ad button can show an ad now.
/// </summary>
public enum AdButtonStatus
{
    Available,
    Unavailable
}
