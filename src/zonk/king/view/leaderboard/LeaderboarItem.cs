/*
 * Renders one leaderboard row: a striped background by index, the name, level and balance, and an
 * avatar. The balance is shown only for the friends filter. The avatar is downloaded by a
 * coroutine, or replaced by a default texture when the entry has no URL or the download fails.
 */
using System.Collections;
using com.telrania.dice.legends.model.dto;
using com.telrania.zonk.king.view.common.components;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace com.telrania.zonk.king.view.leaderboard {
    public class LeaderboarItem : MonoBehaviour {
        [SerializeField] private Image _back;
        [SerializeField] private GameObject _balanceObject;
        [SerializeField] private Texture2D _defaultAvatar;
        [SerializeField] private UserImage _avatar;
        [SerializeField] private TextMeshProUGUI _name;
        [SerializeField] private TextMeshProUGUI _level;
        [SerializeField] private TextMeshProUGUI _balance;

        public void Setup(int index, LeaderBoard data, bool friend) {
            // Indexes 0, 2 and 4 get a full background and odd indexes an almost transparent one,
            // so rows alternate.
            var even = index%2 == 0;
            var color = _back.color;
            color.a = even ? 1.0f : 0.001f;
            _back.color = color;

            // The format has a single placeholder, so only FirstName appears in the text.
            _name.text = string.Format("{0}", data.FirstName, data.LastName, data.UserId);
            // "D" prints the level as a plain integer. "N0" groups thousands with no decimals, so
            // 1234567 becomes 1,234,567 under an en-US culture.
            _level.text = data.Level.ToString("D");
            _balance.text = data.Balance.ToString("N0");
            
            _balanceObject.SetActive(friend);

            if (string.IsNullOrEmpty(data.Avatar)) {
                _avatar.SetTexture(_defaultAvatar);
            }
            else {
                StartCoroutine(DownloadImage(data.Avatar));
            }
        }

        private IEnumerator DownloadImage(string url) {
            WWW www = new WWW(url);
            // Checks once per frame until the request completes.
            while (!www.isDone) {
                yield return null;
            }
            Texture2D texture;
            // An empty error means success; otherwise the default avatar is shown and the URL is
            // logged.
            if (string.IsNullOrEmpty(www.error)) {
                texture = www.texture;
            } else {
                texture = _defaultAvatar;
                Debug.LogErrorFormat("Error loading Image: {0}", www.url);
            }
            _avatar.SetTexture(texture);
            // Releases the request once its texture has been taken.
            www.Dispose();
        }
    }
}
