namespace com.ixnenor.mazemilitia
{
    /// <summary>
    /// Mazes of online play. The values are the numbers QuickPlayMapSequence lists; a maze is
    /// named after its value with "Maze" appended (warehouse gives WarehouseMaze).
    /// </summary>
    public enum MazeType
    {
        warehouse = 1
    }
}
