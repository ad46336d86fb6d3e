/// <summary>
/// A gum shop item: Inactive cannot be had yet, Active can be had now, Possess is owned, Equip is
/// worn.
/// </summary>
public enum GumItemState
{
    Inactive,
    Active,
    Possess,
    Equip
}
