/*
 * Declares a class whose constructor does nothing and that holds no state.
 */
using Assets.SimpleAndroidNotifications;

public class iOSLocalNotification
{
    public iOSLocalNotification()
    {
    }
}
