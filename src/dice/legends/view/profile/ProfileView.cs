using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.zonk.king.view.common.components;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.profile {
    /// <summary>
    /// The player's profile popup: avatar, name, level, chips and game statistics, with one page
    /// per Tab, each shown by the toggle at the same index.
    /// </summary>
    public class ProfileView : AnimatedDialog, IWidget {
        [SerializeField] private Button _closeButton;
        [SerializeField] private UserImage _avatar;
        [SerializeField] private TextMeshProUGUI _name;
        [SerializeField] private TextMeshProUGUI _level;
        [SerializeField] private TextMeshProUGUI _chips;
        [SerializeField] private TextMeshProUGUI _won;
        [SerializeField] private TextMeshProUGUI _lost;
        [SerializeField] private TextMeshProUGUI _score;
        [SerializeField] private TextMeshProUGUI _rating;
        [SerializeField] private Toggle[] _tabs;
        [SerializeField] private GameObject[] _pages;

        protected override void Awake() {
            base.Awake();
            _closeButton.onClick.AddListener(Hide);
            for (var i = 0; i < _tabs.Length; i++) {
                // Toggle i shows page (Tab)i, so _tabs, _pages and Tab must share one order. A for
                // loop shares its i across iterations, so each listener needs its own copy.
                var tab = (Tab) i;
                // Turning a toggle off changes nothing, so only the toggle being turned on picks
                // the page.
                _tabs[i].onValueChanged.AddListener(on => { if (on) SelectTab(tab); });
            }
            // Opens on the Profile page whatever the prefab shows. Toggle states are left as set.
            SelectTab(Tab.Profile);
        }

        /// <summary>
        /// The data is ignored because the mediator fills this view.
        /// </summary>
        public void Setup(object data) {
        }

        public void SetUser(string userName, int level, double chips) {
            _name.text = userName;
            _level.text = level.ToString();
            // N0 rounds and groups thousands: 1234567.8 gives 1,234,568 in en-US.
            _chips.text = chips.ToString("N0");
        }

        public void SetImage(Texture2D texture) {
            _avatar.SetTexture(texture);
        }

        public void SetStatistic(UserStatistic statistic) {
            _won.text = statistic.Won.ToString();
            _lost.text = statistic.Lost.ToString();
            _score.text = statistic.Score.ToString("N0");
            _rating.text = statistic.Rating.ToString();
        }

        private void SelectTab(Tab tab) {
            for (var i = 0; i < _pages.Length; i++) {
                // Only the page whose index equals the tab shows. Pages with no matching Tab stay
                // hidden.
                _pages[i].SetActive(i == (int) tab);
            }
        }
    }
}
