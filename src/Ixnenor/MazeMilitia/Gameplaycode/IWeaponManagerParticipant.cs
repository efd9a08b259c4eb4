namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// A part of a player that hands weapon events to the player's weapon mediator.
    /// </summary>
    public interface IWeaponManagerParticipant
    {
        WeaponManagerMediator Mediator { get; set; }
    }
}
