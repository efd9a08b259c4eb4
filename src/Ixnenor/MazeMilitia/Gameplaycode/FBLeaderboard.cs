/*
 * Shows the social leaderboard. Each enable loads the leaderboard atlas and refills the rank
 * sprites from it. It then destroys the rows left from the last showing and asks MyFB for scores,
 * with ShowLeaderboard as the callback that builds the rows. Entries below position topPlayer get
 * a row from topFourPrefab in topFourContent. Later entries get a row from commonPrefab in
 * commonContent, except the local player, whose entry goes into the fixed yourRank row wherever it
 * stands. The atlas is released on disable, so each enable loads it again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.ixnenor.mazemilitia;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    public class FBLeaderboard : MonoBehaviour
    {
        public RectTransform topFourContent;
        public RectTransform commonContent;

        public FBLeaderboardPlayer topFourPrefab;
        public FBLeaderboardPlayer commonPrefab;

        /// <summary>
        /// Number of top rows. It also sets the size of both sprite lists and chooses between the
        /// 128 and 64 pixel picture request.
        /// </summary>
        public int topPlayer = 4;

        public Button permissionSeekerButton;

        /// <summary>
        /// Ids that already have a row in the current fill, so a repeated id in the score list is
        /// skipped. ClearList empties it.
        /// </summary>
        public List<string> usersListed = new List<string>();
        private List<Sprite> top4BG = new List<Sprite>();
        private List<Sprite> top4Rank = new List<Sprite>();

        public FBLeaderboardPlayer yourRank;
        Atlas leaderBoard;
        void OnEnable()
        {
            // The atlas must be loaded before AddTop4SpriteInList, which reads its sprites.
            leaderBoard = AtlasManager.Instance.LoadAtlasAtPath("GUI/LeaderBoard");
            AddTop4SpriteInList();
            // Old rows are removed before the request, so the callback builds into empty
            // containers.
            ClearList();
            MyFB.Instance.GetSocialLeaderboard(ShowLeaderboard);
            EnableJoinLeaderboardButton();
        }

        void OnDisable()
        {
            AtlasManager.Instance.RemoveAtlas("GUI/LeaderBoard");
        }

        void EnableJoinLeaderboardButton()
        {
            // The join button shows only while publish permission is missing.
            permissionSeekerButton.gameObject.SetActive(!MyFB.Instance.HavePublishPermission());
        }

        /// <summary>
        /// Top rows other than yourRank take the rank's background and medal sprites. The guest
        /// picture shows until the profile picture arrives. The callback checks that the row and
        /// its RawImage still exist, because the row can be destroyed before the download ends, and
        /// it falls back to the guest picture when the texture is null.
        /// </summary>
        private void LoadInfo(FBLeaderboardPlayer fbPlayer, MyFB.UserScoreInfo scoreInfo, int index, bool yourId = false)
        {
            if (index < topPlayer && !yourId)
            {
                fbPlayer.GetComponent<Image>().sprite = top4BG[index];
                // The medal Image is taken from the row's second child.
                fbPlayer.transform.GetChild(1).GetComponent<Image>().sprite = top4Rank[index];
            }

            fbPlayer.profilePic.texture = UserProfileInfo.GuestPicture;
            fbPlayer.killsText.text = "Kills - " + scoreInfo.score;
            fbPlayer.playerNameText.text = scoreInfo.userName;
            // Rank is position plus one, so index 0 shows "Rank - 1".
            fbPlayer.rankText.text = "Rank - " + (index + 1);
            fbPlayer.transform.localScale = Constants.vector3One;

            // Top ranks ask for a 128 by 128 picture and the others ask for 64 by 64.
            FBProfilePicture.GetProfilePictureBySize(scoreInfo.id, (texture) =>
            {
                if (fbPlayer != null && fbPlayer.profilePic != null)
                {
                    if (texture != null)
                        fbPlayer.profilePic.texture = texture;
                    else
                        fbPlayer.profilePic.texture = UserProfileInfo.GuestPicture;
                }
            }, index < topPlayer ? 128 : 64, index < topPlayer ? 128 : 64);
        }

        void ShowLeaderboard(List<MyFB.UserScoreInfo> friends)
        {
            FBLeaderboardPlayer fbPlayer = null;
            MyFB.UserScoreInfo myInfo = new MyFB.UserScoreInfo();
            int myIndex = -1;
            for (int i = 0; i < friends.Count; i++)
            {
                if (!usersListed.Contains(friends[i].id))
                {
                    usersListed.Add(friends[i].id);

                    if (MyFB.Instance.IsMyId(friends[i].id))
                    {
                        myInfo = friends[i];
                        myIndex = i;
                    }

                    // A local player below the top gets no common row. The same test guards
                    // LoadInfo, so a row from an earlier pass is not refilled.
                    if (i < topPlayer)
                        fbPlayer = Instantiate(topFourPrefab.gameObject, topFourContent).GetComponent<FBLeaderboardPlayer>();
                    else if (!MyFB.Instance.IsMyId(friends[i].id))
                        fbPlayer = Instantiate(commonPrefab.gameObject, commonContent).GetComponent<FBLeaderboardPlayer>();
                    if (i < topPlayer || !MyFB.Instance.IsMyId(friends[i].id))
                        LoadInfo(fbPlayer, friends[i], i);
                }

                // This runs inside the loop, so once the local entry is found, yourRank is
                // refilled with it on every later pass as well.
                if (myIndex != -1)
                {
                    fbPlayer = yourRank;
                    LoadInfo(fbPlayer, myInfo, myIndex, true);
                }
            }
        }

        void ClearList()
        {
            usersListed.Clear();
            // Destroy takes effect at the end of the frame, so childCount stays fixed during the
            // loop and every child is reached.
            for (int i = 0; i < commonContent.childCount; i++)
                Destroy(commonContent.GetChild(i).gameObject);
            for (int i = 0; i < topFourContent.childCount; i++)
                Destroy(topFourContent.GetChild(i).gameObject);
        }

        public void OnJoinLeaderboardButtonPressed()
        {
            MyFB.Instance.LoginWithPublishPermission(EnableJoinLeaderboardButton);
        }

        /// <summary>
        /// Sprites are named "Rank1".."RankN" and "Medal1".."MedalN" with N = topPlayer. The lists
        /// are filled again from the atlas just loaded on each enable.
        /// </summary>
        public void AddTop4SpriteInList()
        {
            top4BG.Clear();
            top4Rank.Clear();
            for (int i = 0; i < topPlayer; i++)
            {
                top4BG.Add(leaderBoard.GetSpriteImageRegistrationNotRequired("Rank" + (i + 1)));
                top4Rank.Add(leaderBoard.GetSpriteImageRegistrationNotRequired("Medal" + (i + 1)));
            }
        }
    }
}
