using System.Collections;
using System.Collections.Generic;
using com.telrania.dice.legends.view.common.components.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.zonk.king.view.common.components
{
    /// <summary>
    /// A list of player rows whose avatars are downloaded from their image addresses.
    /// </summary>
    public abstract class PlayersCollection : View
    {
        protected readonly IList<ILeaderBoardPlayer> PlayerContainers = new List<ILeaderBoardPlayer>();

        /// <summary>
        /// Rows without an address, or whose download fails, get the default image.
        /// </summary>
        public void LoadImages(Texture2D defaultUserImage)
        {
            foreach (var player in PlayerContainers)
            {
                if (string.IsNullOrEmpty(player.ImageUrl))
                {
                    player.SetImage(defaultUserImage);
                }
                else
                {
                    StartCoroutine(LoadImage(player, defaultUserImage));
                }
            }
        }

        private IEnumerator LoadImage(ILeaderBoardPlayer player, Texture2D defaultUserImage)
        {
            var www = new WWW(player.ImageUrl);
            yield return www;
            player.SetImage(string.IsNullOrEmpty(www.error) ? www.texture : defaultUserImage);
        }
    }
}
