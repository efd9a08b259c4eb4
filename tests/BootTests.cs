using System.Text.RegularExpressions;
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

        Host.Boot(dataPath);
        Assert.Contains("playerNameText: " + name.Groups[1].Value, Host.Screen("menu"));
    }
}
