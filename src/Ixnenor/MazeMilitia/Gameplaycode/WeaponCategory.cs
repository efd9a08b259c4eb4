namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// Slot a weapon is carried in; explosives are thrown or placed.
    /// </summary>
    public enum WeaponCategory
    {
        Primary,
        Secondary,
        Explosive
    }
}
