/// <summary>
/// Visual state of a button.
/// </summary>
public enum ButtonState
{
    On,
    Pressed,
    Off
}
