/*
 * One leaderboard row: SetData fills in user id, image url, a UTC time and a score, SetImage
 * supplies the loaded texture and SetActive shows or hides the row.
 */
using UnityEngine;

namespace com.telrania.dice.legends.view.common.components.api {
    public interface ILeaderBoardPlayer {
        long UserId { get; }
        string ImageUrl { get; }
        void SetImage(Texture2D texture);
        void SetData(long userId, string imageUrl, long timeUtc, int score);
        void SetActive(bool value);
    }
}
