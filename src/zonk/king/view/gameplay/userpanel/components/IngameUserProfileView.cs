/*
 * Shows a user's won, lost, score and rating figures as text. Setup(object) is the widget entry
 * point: it casts its argument to UserStatistic, so a value of any other type throws
 * InvalidCastException.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.view.common.widgets;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.zonk.king.view.gameplay.userpanel.components
{

    public class IngameUserProfileView : View, IWidget
    {
        [SerializeField]
        private Text _won;

        [SerializeField]
        private Text _lost;

        [SerializeField]
        private Text _score;

        [SerializeField]
        private Text _rating;

        private ScreenOrientation _screenOrientation;

        public void Setup(UserStatistic statistic)
        {
            _won.text = statistic.Won.ToString();
            _lost.text = statistic.Lost.ToString();
            _score.text = statistic.Score.ToString();
            _rating.text = statistic.Rating.ToString();
        }

        public void Setup(object data)
        {
            Setup((UserStatistic) data);
        }
    }
}
