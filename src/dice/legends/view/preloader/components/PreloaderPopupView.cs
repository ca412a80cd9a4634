using com.telrania.dice.legends.view.overlay.popup;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.preloader.components
{
    /// <summary>
    /// Loading screen: the progress of scene and bundle loads, the error that stopped loading, and
    /// a spinner shown over the screen on request.
    /// </summary>
    public class PreloaderPopupView : View
    {
        [SerializeField] private Text _progress;
        [SerializeField] private Text _error;
        [SerializeField] private GameObject _spinner;
        [SerializeField] private GameObject _tint;

        public void SetProgress(float progress)
        {
            _progress.text = progress.ToString("P0");
        }

        public void ShowError(string message)
        {
            _error.text = message;
            _error.gameObject.SetActive(true);
        }

        public void Show(PopupContainer.ScreenLockType lockType)
        {
            _spinner.SetActive(true);
            _tint.SetActive(lockType == PopupContainer.ScreenLockType.Tint);
        }

        public void Hide()
        {
            _spinner.SetActive(false);
            _tint.SetActive(false);
        }
    }
}
