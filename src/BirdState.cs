/// <summary>
/// Idle birds stay put; moving birds drift while the gum flies.
/// </summary>
public enum BirdState
{
    Idle,
    Move
}
