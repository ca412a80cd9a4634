/*
 * Shows one leaderboard row in a Unity UI, with a player's hall-of-fame rank, first name and
 * victory count. SetRating fills the row and keeps the user id and image URL so a texture can be
 * passed in later through SetImage.
 */
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.zonk.king.view.common.components;
using System;
using TMPro;
using UnityEngine;

namespace com.telrania.zonk.king.view.tournament.components
{
    public class HallOfFamePlayer : MonoBehaviour, ILeaderBoardPlayer
    {
        [SerializeField] private TextMeshProUGUI _position;
        [SerializeField] private TextMeshProUGUI _name;
        [SerializeField] private TextMeshProUGUI _result;
        [SerializeField] private UserImage _userImage;

        public void SetRating(int position, dice.legends.model.dto.UserRating userRating)
        {
            UserId = userRating.UserId;
            ImageUrl = userRating.UserImage;
            _position.text = position.ToString();
            _name.text = userRating.FirstName;
            // Only counts above one take the plural, so 1 gives "1 victory", 0 gives "0 victory"
            // and 3 gives "3 victories".
            _result.text = userRating.Count > 1 ? userRating.Count + " victories" : userRating.Count + " victory";
        }

        public long UserId { get; private set; }
        public string ImageUrl { get; private set; }

        public void SetImage(Texture2D texture)
        {
            _userImage.SetTexture(texture);
        }

        public void SetData(long userId, string imageUrl, long timeUtc, int score)
        {
            // Data reaches this row through SetRating, so calling this interface method throws.
            throw new NotSupportedException();
        }

        public void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }
    }
}
