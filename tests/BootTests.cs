/*
 * Boots twice on one save folder. The first boot must show a generated "Player" name with four
 * digits, the starting guns and the unlock lists; the second boot must show that same name, so the
 * name has to have been saved.
 */
using System.Text.RegularExpressions;
using torrelio.ui.mazemilitia;
using Xunit;

public class BootTests : Fresh
{
    [Fact]
    public void BootReachesMainMenuAndKeepsTheNameOnNextStart()
    {
        Host.Boot(dataPath);
        string menu = Host.Screen("menu");
        Match name = Regex.Match(menu, @"playerNameText: (Player\d{4})");
        Assert.True(name.Success, menu);
        Assert.Contains("primaryGunName: P26", menu);
        Assert.Contains("secondaryGunName: Glock19", menu);
        GameData data = DataManager.Instance.Gamedata;
        Assert.Equal(new[] { "P26", "IWIX95", "Glock19" }, data.Unlockgun.customList);
        Assert.Equal(new[] { "MilitiaPrivate", "StandardOutfit" }, data.Unlockplayer.customList);

        // The same dataPath is reused, so this boot reads what the first one saved. Group 1 of the
        // earlier match carries the name across.
        Host.Boot(dataPath);
        Assert.Contains("playerNameText: " + name.Groups[1].Value, Host.Screen("menu"));
    }
}
