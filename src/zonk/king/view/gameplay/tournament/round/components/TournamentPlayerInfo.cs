/*
 * Shows one row of the tournament bar: position, score, avatar, place arrow, and a highlight when
 * the row is the local player. SetPlayer can be called repeatedly on the same container. It
 * redraws the row every time but subscribes to PlaceChanged only when the player differs, so the
 * position label follows later place changes without duplicate handlers.
 */
using com.telrania.zonk.king.model.tournament.api;
using com.telrania.zonk.king.view.common.components;
using TMPro;
using UnityEngine;

namespace com.telrania.zonk.king.view.gameplay.tournament.round.components
{
    public class TournamentPlayerInfo : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _position;
        [SerializeField] private TextMeshProUGUI _positionHighlighted;
        [SerializeField] private TextMeshProUGUI _score;
        [SerializeField] private UserImage _image;
        [SerializeField] private GameObject[] _graphicsRegular;
        [SerializeField] private GameObject[] _graphicsHighlighted;
        [SerializeField] private GameObject[] _arrowsRegular;
        [SerializeField] private GameObject[] _arrowsTop3;

        public IPlayerRating Player { get; private set; }

        public void SetPlayer(IPlayerRating player)
        {
            SetScore(player.Score);
            SetPlace(player.Place);
            SetArrow(player.User.IsItMe, player.Place);
            Highlight(player.User.IsItMe);

            // When the same player comes in again, the row has been redrawn above and the
            // PlaceChanged subscription already exists.
            if (Player == player)
            {
                return;
            }

            // Detaches from the previous player so a reused container stops reacting to that
            // player's place. The score is only set here: the mediator hands every row its player
            // again on each score change.
            if (Player != null)
            {
                Player.PlaceChanged -= SetPlace;
            }

            player.PlaceChanged += SetPlace;
            Player = player;
        }

        public void SetImage(Texture2D texture)
        {
            _image.SetTexture(texture);
        }

        public void SetScore(int score)
        {
            _score.text = score.ToString("N0");
        }

        /// <summary>
        /// Converts the zero-based place to a one-based label and copies it to the highlighted
        /// label, so place 2 shows as 3.
        /// </summary>
        public void SetPlace(int place)
        {
            _position.text = (place + 1).ToString();
            _positionHighlighted.text = _position.text;
        }
        
        /// <summary>
        /// Each top position lights its own arrow. Past the top arrows, one regular arrow is shown
        /// instead: index 1 for the local player and index 0 for everyone else.
        /// </summary>
        public void SetArrow(bool isItMe, int position)
        {
            //arrows default
            foreach (var arrowRegular in _arrowsRegular)
            {
                arrowRegular.SetActive(false);
            }

            for(int i = 0; i < _arrowsTop3.Length; i++)
            {
                _arrowsTop3[i].SetActive(i == position );
            }

            
            // With three top arrows, position 3 and beyond land here. Convert.ToInt16 turns false
            // into 0 and true into 1.
            if (position >= _arrowsTop3.Length)
            {
                _arrowsRegular[System.Convert.ToInt16(isItMe)].SetActive(true);
            }

           
        }

        /// <summary>
        /// Turns the highlighted graphics on and the regular ones off for the local player, and the
        /// reverse for everyone else.
        /// </summary>
        private void Highlight(bool value)
        {
            foreach (var highlight in _graphicsHighlighted)
            {
                highlight.SetActive(value);
            }

            foreach (var shade in _graphicsRegular)
            {
                shade.SetActive(!value);
            }
        }
    }
}
