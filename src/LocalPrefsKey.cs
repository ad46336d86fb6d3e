/// <summary>
/// Names of flags kept in the local preferences.
/// </summary>
public enum LocalPrefsKey
{
    GDPR_SHOWN
}
