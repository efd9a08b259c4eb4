/// <summary>
/// Local notifications that are cancelled by type; each value is the id the notification is
/// scheduled with.
/// </summary>
public enum TypedNotification
{
    NonPlaying24Hours = 12,
    NonPlaying48Hours = 2,
    NonPlaying72Hours = 3,
    NonPlaying96Hours = 4,
    NonPlaying240Hours = 5,
    NonPlaying480Hours = 6,
    RemindMe = 13
}
