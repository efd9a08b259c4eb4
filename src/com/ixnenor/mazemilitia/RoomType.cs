namespace com.ixnenor.mazemilitia
{
    /// <summary>
    /// Kind of the online room being created.
    /// </summary>
    public enum RoomType
    {
        Private,
        Public
    }
}
