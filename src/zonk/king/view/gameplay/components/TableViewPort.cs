/*
 * Provides the UI surface over the table. When the left mouse button is released, it converts the
 * screen position to a world point with the root canvas camera and raises OnTouch, unless
 * ToggleInput(false) has paused input. It also shows or hides the bonus-round animation and can
 * spawn a tips object.
 */
using System;
using System.Linq;
using com.telrania.dice.legends.view.common;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace com.telrania.zonk.king.view.gameplay.components
{
    [RequireComponent(typeof(RawImage))]
    public class TableViewPort : View
    {
        public event Action<Vector2> OnTouch;

        private Camera _uiCamera;

        [SerializeField]
        private GameObject _tipsManagerPrefab;

        [SerializeField]
        private Animation _bonusRoundAnimation;

        private bool _inputEnabled = true;

        protected override void Awake() {
			base.Awake();

            // Requires a root Canvas among the parents; First throws otherwise.
            _uiCamera = GetComponentsInParent<Canvas>().First(c => c.isRootCanvas).worldCamera;
        }

        public void Update()
        {
            if (!_inputEnabled)
            {
                return;
            }

			// Only the button release counts, so holding or dragging raises nothing.
			if (Input.GetMouseButtonUp(0))
			{
                var touchPosition = _uiCamera.ScreenToWorldPoint(Input.mousePosition);
				if (OnTouch != null)
				{
                    OnTouch(touchPosition);
				}
            }
        }

        public void ToggleInput(bool isActive)
        {
            _inputEnabled = isActive;
        }

        public void ShowBonusRoundAnimation()
        {
            _bonusRoundAnimation.gameObject.SetActive(true);
            // Rewinding makes every show start the animation from its beginning.
            _bonusRoundAnimation.Rewind();
            _bonusRoundAnimation.Play();
        }

        public void HideBonusRoundAnimation()
        {
            _bonusRoundAnimation.gameObject.SetActive(false);
        }

        public void EnableTips()
        {
            var tipsManager = Object.Instantiate(_tipsManagerPrefab);
            tipsManager.transform.SetParent(transform, false);
            // The index is the viewport's own position among its siblings plus one, applied to the
            // tips object under the viewport.
            tipsManager.transform.SetSiblingIndex(transform.GetSiblingIndex() + 1);
        }
    }
}
