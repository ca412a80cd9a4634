/*
 * Renders one round-history row: a 1-based round number, the score, a farkle marker and a signed
 * bonus or penalty badge.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.zonk.king.view.gameplay.userpanel.components
{
    public class GameplayRoundHistoryItem : MonoBehaviour
    {
        [SerializeField]
        public TextMeshProUGUI Number;

        [SerializeField]
        public TextMeshProUGUI Score;

        [SerializeField]
        private Image _farkle;

        [SerializeField]
        private Image _additionalScore;

        [SerializeField]
        private TextMeshProUGUI _additionalScoreLabel;

        [SerializeField]
        private Sprite _scoreBonus;

        [SerializeField]
        private Sprite _scorePenalty;

        [SerializeField]
        private Color _red;

        [SerializeField]
        private Color _green;

        public void Setup(int round, int score, int additionalScore, bool farkle)
        {
            Number.alpha = 1f;
            // Rounds are zero-based here; round 0 shows "1".
            Number.text = (round + 1).ToString();
            Score.text = score.ToString("N0");
            // The score text is hidden on a farkle or when the additional score is negative.
            Score.gameObject.SetActive(!farkle && additionalScore >= 0);
            _farkle.gameObject.SetActive(farkle);
            SetAdditionalScore(additionalScore);
        }

        public void SetAdditionalScore(int score)
        {
            // A zero adjustment hides the badge entirely.
            if (score == 0)
            {
                _additionalScore.gameObject.SetActive(false);
                return;
            }

            _additionalScore.gameObject.SetActive(true);
            if (score > 0)
            {
                _additionalScore.sprite = _scoreBonus;
                // N0 adds group separators with no decimals; 1500 shows as "+1,500" under en-US
                // formatting.
                _additionalScoreLabel.text = "+" + score.ToString("N0");
                _additionalScoreLabel.color = _green;
            }
            else
            {
                _additionalScore.sprite = _scorePenalty;
                // Negative values already carry their minus sign.
                _additionalScoreLabel.text = score.ToString("N0");
                _additionalScoreLabel.color = _red;
            }
        }
    }
}
