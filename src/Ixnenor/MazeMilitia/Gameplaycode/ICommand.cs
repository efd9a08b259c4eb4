namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// An action that can be stored and run later.
    /// </summary>
    public interface ICommand
    {
        void Execute();
    }
}
