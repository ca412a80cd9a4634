/*
 * The show signal starts an asset load of the prefab that the popup's registry names for the
 * widget, and the view shows the popup once the prefab arrives. The hide and preloader signals go
 * straight to the view. OnRemove removes the same method groups that OnRegister adds.
 */
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.view.common.widgets;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.overlay.popup
{
    /// <summary>
    /// Opens the popups asked for with their prefabs from the asset bundles, closes them, and
    /// shows or hides the preloader.
    /// </summary>
    public class PopupContainerMediator : EventMediator
    {
        [Inject] public PopupContainer View { get; set; }

        [Inject] public IAssetProvider AssetProvider { get; set; }

        [Inject] public Signal<PopupData> ShowPopupSignal { get; set; }

        [Inject] public Signal<Widget> HidePopupSignal { get; set; }

        [Inject(OverlayContext.SignalType.ShowPreloader)]
        public Signal<PopupContainer.ScreenLockType> ShowPreloader { get; set; }

        [Inject(OverlayContext.SignalType.HidePreloader)]
        public Signal HidePreloader { get; set; }

        public override void OnRegister()
        {
            ShowPopupSignal.AddListener(OnShowPopup);
            HidePopupSignal.AddListener(View.Hide);
            ShowPreloader.AddListener(View.ShowPreloader);
            HidePreloader.AddListener(View.HidePreloader);
        }

        public override void OnRemove()
        {
            ShowPopupSignal.RemoveListener(OnShowPopup);
            HidePopupSignal.RemoveListener(View.Hide);
            ShowPreloader.RemoveListener(View.ShowPreloader);
            HidePreloader.RemoveListener(View.HidePreloader);
        }

        private void OnShowPopup(PopupData popup)
        {
            var name = popup.Name.ToString();
            // The view is reached only when the load calls back, a frame or more later. With the
            // AssetProvider shown, a failed load is only logged, so no popup appears. Two quick
            // requests for one widget each show it, and the later one replaces the earlier.
            AssetProvider.LoadAsset<GameObject>(popup.Registry.GetAssetPath(name), popup.Registry.GetAssetBundle(name),
                prefab => View.Show(popup, prefab));
        }
    }
}
