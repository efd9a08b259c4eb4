namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// How a weapon is used; NoWeapon is an empty hand.
    /// </summary>
    public enum WeaponType
    {
        NoWeapon,
        Gun,
        Grenade,
        Remoter
    }
}
