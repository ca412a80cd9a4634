/*
 * Shows one entry in the jackpot live feed: the user picture, the formatted win time and the
 * score. It keeps the user id and image URL so the picture can be set later through SetImage.
 */
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.zonk.king.view.common.components;
using TMPro;
using UnityEngine;

namespace com.telrania.zonk.king.view.lobby.jackpot
{
    public class JackpotLiveFeedPlayer : MonoBehaviour, ILeaderBoardPlayer
    {
        [SerializeField] private UserImage _userImage;
        [SerializeField] private TextMeshProUGUI _time;
        [SerializeField] private TextMeshProUGUI _score;

        /// <summary>
        /// Only SetData sets these values.
        /// </summary>
        public long UserId { get; private set; }
        public string ImageUrl { get; private set; }

        public void SetData(long userId, string imageUrl, long timeUtc, int score)
        {
            UserId = userId;
            ImageUrl = imageUrl;
            _time.text = JackpotWinnerTimeFormatter.Format(timeUtc);
            // N0 adds group separators and no decimals, so 1234567 shows as "1,234,567" in
            // cultures that use commas.
            _score.text = score.ToString("N0");
        }
        public void SetImage(Texture2D texture)
        {
            _userImage.SetTexture(texture);
        }

        public void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }
    }

}
