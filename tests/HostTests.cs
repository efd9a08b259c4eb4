/*
 * Checks Host's text steps. These include "Type.Method:argument" taps that convert object names
 * and time spans, wait steps, and device steps for pushes, GUI buttons and network loss. It also
 * checks the lines Host writes into the screen dump when an argument cannot be converted.
 */
using System.Linq;
using Assets.SimpleAndroidNotifications;
using torrelio.ui.mazemilitia;
using Xunit;
using DataManager = torrelio.ui.mazemilitia.DataManager;

public class HostTests : Fresh
{
    [Fact]
    public void TapsPassNamedObjectsAndTimeSpansAndReportWhatTheyCannotConvert()
    {
        Host.Boot(dataPath);
        Host.Step("MainMenuManager.OnQuickPlayButtonClicked");
        Host.Step("InGameRespawn.SetActive:true");
        Host.Step("wait:1");
        // The argument names a child object, and afterwards the dump shows the secondary
        // category's content but no primary content.
        Host.Step("InGameRespawn.CategoryOpen:secondaryWeaponObject");
        string screen = Host.Screen("secondary");
        Assert.Contains("secondaryWeaponObject/Content/Glock19/Text: Glock19", screen);
        Assert.DoesNotContain("primaryWeaponObject/Content", screen);

        // "00:01:20" is taken as a time span of 80 seconds, which ends up in the room's RT
        // property.
        Host.Step("NetworkManager.UpdateRoundTime:00:01:20");
        Assert.Equal(80, PhotonNetwork.room.CustomProperties["RT"]);
        Host.Step("InGameRespawn.OnGunBuyClick:Nope");
        // None of these three bad inputs throws. Each is reported in the dump: the unknown button
        // name, the non-numeric wait, and "maybe", which leaves no one-argument overload to call.
        Host.Step("wait:x");
        Host.Step("InGameRespawn.SetActive:maybe");
        screen = Host.Screen("bad input");
        Assert.Contains("Host: InGameRespawn.OnGunBuyClick:Nope: no Button named Nope under inGameRespawn", screen);
        Assert.Contains("Host: wait takes seconds, not x", screen);
        Assert.Contains("Host: no InGameRespawn.SetActive taking 1 argument(s)", screen);
    }

    [Fact]
    public void DeviceStepsDeliverPushesClickGuiButtonsAndCutTheNetwork()
    {
        Host.Boot(dataPath);
        GameData data = DataManager.Instance.Gamedata;
        int gold = data.Gold, cash = data.Cash;
        // The push adds 7 gold and 11 cash, and the reboot below shows both amounts kept. After
        // the crate unlock, the last scheduled notification has id 7.
        Host.Step("push:gold=7&cash=11");
        Host.Step("gui:Crate Unlock");
        Assert.Equal(7, NotificationManager.Scheduled.Last().id);
        // With the network off, quick play shows the no-internet popup and Photon stays
        // disconnected.
        Host.Step("network:off");
        Host.Step("MainMenuManager.OnQuickPlayButtonClicked");
        Assert.Contains("noInternetPopup/popUptext: Make Sure You Are Connected To The Internet.", Host.Screen("offline"));
        Assert.False(PhotonNetwork.connected);

        Host.Boot(dataPath);
        Assert.Equal((gold + 7, cash + 11), (DataManager.Instance.Gamedata.Gold, DataManager.Instance.Gamedata.Cash));
    }
}
