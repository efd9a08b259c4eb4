/*
 * Shows the player's level progress when enabled: the medal for the current level, current and
 * next level labels, and an experience bar whose maximum is LevelUpValues at that level, so 40 of
 * 100 reads " 40/100 EXP". Disabling removes the medal atlas and stops the gun animation.
 */
using UnityEngine;
using UnityEngine.UI;

namespace torrelio.ui.mazemilitia
{
	public class LevelViewPopUP : MonoBehaviour
	{
		public Text[]	levelViewTexts;
		public Slider levelSlider;
		public Image MedalImage;
		Atlas medalSpritesAtlas;
		public GameObject gunAnimation;

		private void OnEnable()
		{
			int level = DataManager.Instance.Gamedata.Level;
			medalSpritesAtlas = AtlasManager.Instance.LoadAtlasAtPath("GUI/Medal/" + MainMenuManager.Instance.GetMedalAtlasName(level));
			medalSpritesAtlas.AssignSprite(MedalImage, "" + level);
			levelViewTexts[0].text = "Level " + level;
			// The next-level label is the level plus one, so Level 7 shows Level 8.
			levelViewTexts[1].text = "Level " + (level + 1); 
			levelSlider.maxValue = DataManager.Instance.LevelUpValues[level];
			levelSlider.value = DataManager.Instance.Gamedata.Experience;
			levelViewTexts[2].text = string.Format(" {0}/{1} EXP", DataManager.Instance.Gamedata.Experience, DataManager.Instance.LevelUpValues[level]);
			levelViewTexts[3].text ="Level "  + level;
			gunAnimation.SetActive(true);
		}

		private void OnDisable()
		{
			AtlasManager.Instance.RemoveAtlas("GUI/Medal/" + MainMenuManager.Instance.GetMedalAtlasName(DataManager.Instance.Gamedata.Level));
			gunAnimation.SetActive(false);
		}
	
	}
}
