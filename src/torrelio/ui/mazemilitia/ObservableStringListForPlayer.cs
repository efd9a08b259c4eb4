using System;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Saved list of outfit names; changes report the outfits' player ids.
    /// </summary>
    [Serializable]
    public class ObservableStringListForPlayer : ObservableStringList
    {
        protected override string GetId(string item)
        {
            PlayerUpgradeData playerUpgradeData = PlayerUpgradeDataHolder.Instance.playerUpgradeDataList.Find(data => data.name == item);
            return playerUpgradeData == null ? null : playerUpgradeData.playerId.ToString();
        }
    }
}
