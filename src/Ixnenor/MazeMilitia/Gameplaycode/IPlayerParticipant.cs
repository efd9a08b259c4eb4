namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// A part of a player that knows whose player it is.
    /// </summary>
    public interface IPlayerParticipant
    {
    }
}
