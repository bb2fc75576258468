/// <summary>
/// Типы предметов.
/// </summary>
public enum ITEM_TYPE
{
    /// <summary>
    /// Explicitly zero, so a default-initialized ITEM_TYPE reads as None; the other members count
    /// up from one.
    /// </summary>
    None = 0,
    Weapon,
    Ammo,
    Armor,
    Food,
    Water,
    Antiradin,
    Energy,
    Garbage,
    Battery,
    MedicalKit,
    Special
}
