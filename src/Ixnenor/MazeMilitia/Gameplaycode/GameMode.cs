namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// The match modes; room names end with one of these names.
    /// </summary>
    public enum GameMode
    {
        DeathMatch,
        TeamdeathMatch,
        SurvivalMatch,
        HardcoreMode,
        FlagMode,
        SurvivalBySlotmode,
        BombMode
    }
}
