using Ixnenor.MazeMilitia.Gameplaycode;
using UnityEngine;
using Xunit;
using DataManager = torrelio.ui.mazemilitia.DataManager;

public class SaveDataTests : Fresh
{
    static DataManager StartDataManager(string password)
    {
        Engine.Reset();
        new GameObject("AWSManager").AddComponent<AWSManager>();
        DataManager dataManager = new GameObject("DataManager").AddComponent<DataManager>();
        dataManager.ePassword = password;
        return dataManager;
    }

    [Fact]
    public void EncryptedSaveIsReadBackOnlyWithItsPassword()
    {
        DataManager first = StartDataManager("secret");
        first.Gamedata.playerProfile.playerName = "Ada";
        first.Gamedata.Cash = 1234;
        first.Gamedata.Gold = 56;
        first.Gamedata.Unlockgun.Add("MK18");
        first.SaveGameData(true);

        DataManager second = StartDataManager("secret");
        Assert.Equal("Ada", second.Gamedata.playerProfile.playerName);
        Assert.Equal(1234, second.Gamedata.Cash);
        Assert.Equal(56, second.Gamedata.Gold);
        Assert.True(second.Gamedata.Unlockgun.Contains("MK18"));

        DataManager wrong = StartDataManager("other");
        Assert.StartsWith("Player", wrong.Gamedata.playerProfile.playerName);
        Assert.Equal(0, wrong.Gamedata.Cash);
        Assert.False(wrong.Gamedata.Unlockgun.Contains("MK18"));
    }
}
