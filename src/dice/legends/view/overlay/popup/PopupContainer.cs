/*
 * Show instantiates a popup prefab under this object, records it by widget with its lock type, and
 * passes it its data. Hide, or the dialog's own Destroyed event, removes the record again. After
 * every change the tint is worked out afresh from the preloader's lock and the recorded popups.
 */
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.Assets.Scripts.view.common.api;
using com.telrania.dice.legends.view.common.widgets;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.overlay.popup
{
    /// <summary>
    /// Holds the open popups, one per widget, and the preloader; the tint behind them is shown
    /// while any of them asks for it.
    /// </summary>
    public class PopupContainer : View
    {
        public enum ScreenLockType
        {
            None,
            Tint
        }

        [SerializeField] private GameObject _tint;
        [SerializeField] private GameObject _preloader;

        /// <summary>
        /// Maps each widget to its instance and lock type; there is at most one entry per widget,
        /// because Show hides any earlier one first.
        /// </summary>
        private readonly Dictionary<Widget, KeyValuePair<GameObject, ScreenLockType>> _popups = new Dictionary<Widget, KeyValuePair<GameObject, ScreenLockType>>();
        /// <summary>
        /// Null while the preloader is hidden; when set, its lock type counts toward the tint like
        /// a popup's.
        /// </summary>
        private ScreenLockType? _preloaderLock;

        /// <summary>
        /// A widget already open is replaced.
        /// </summary>
        public void Show(PopupData popup, GameObject prefab)
        {
            Hide(popup.Name);
            var instance = Instantiate(prefab);
            instance.transform.SetParent(transform, false);
            _popups[popup.Name] = new KeyValuePair<GameObject, ScreenLockType>(instance, popup.LockType);

            var widget = instance.GetComponent<IWidget>();
            if (widget != null)
            {
                widget.Setup(popup.Data);
            }
            // A dialog closed by its own buttons leaves the container as it goes.
            var dialog = instance.GetComponent<IAnimatedDialog>();
            if (dialog != null)
            {
                // Forget compares the instance, so an older dialog of the same widget that is
                // destroyed after its replacement leaves the new entry in place.
                dialog.Destroyed += d => Forget(popup.Name, instance);
            }
            UpdateTint();
        }

        public void Hide(Widget name)
        {
            KeyValuePair<GameObject, ScreenLockType> popup;
            if (!_popups.TryGetValue(name, out popup))
            {
                return;
            }
            // Removed before hiding, so the Destroyed callback that follows finds no entry and
            // does nothing.
            _popups.Remove(name);
            var dialog = popup.Key.GetComponent<IAnimatedDialog>();
            if (dialog != null)
            {
                dialog.Hide();
            }
            else
            {
                // Without IAnimatedDialog there is no Hide to call, so the object is destroyed
                // directly.
                Destroy(popup.Key);
            }
            UpdateTint();
        }

        public void ShowPreloader(ScreenLockType lockType)
        {
            _preloaderLock = lockType;
            _preloader.SetActive(true);
            UpdateTint();
        }

        public void HidePreloader()
        {
            _preloaderLock = null;
            _preloader.SetActive(false);
            UpdateTint();
        }

        private void Forget(Widget name, GameObject instance)
        {
            KeyValuePair<GameObject, ScreenLockType> popup;
            if (_popups.TryGetValue(name, out popup) && popup.Key == instance)
            {
                _popups.Remove(name);
                UpdateTint();
            }
        }

        private void UpdateTint()
        {
            // On if the preloader or any popup asks for Tint; a single None popup with the
            // preloader hidden leaves it off.
            _tint.SetActive(_preloaderLock == ScreenLockType.Tint || _popups.Values.Any(p => p.Value == ScreenLockType.Tint));
        }
    }
}
