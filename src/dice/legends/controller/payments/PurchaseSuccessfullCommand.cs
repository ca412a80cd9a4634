/*
 * Reports a completed purchase to analytics and shows the purchase-success popup with the bought
 * item's amount and cost. The command stays retained while the popup is open and is released only
 * when the popup calls OnConfirm.
 */
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.dice.legends.view.pp;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using dto = com.telrania.dice.legends.service.payments.dto;

namespace com.telrania.dice.legends.controller.payments
{
    
    public class PurchaseSuccessfullCommand : EventCommand
    {
        [Inject]
        public Signal<PopupData> ShowPopupSignal { get; set; }
        [Inject]
        public IAssetRegistry PopupAssetRegistry { get; set; }
        
        public override void Execute()
        {
            GoogleAnalytics.Client.SendEventHit("Lobby", "PP Payment", string.Empty, -1, false);

            // evt.data must be the CostItem that was bought; its Amount and Cost fill the popup.
            var costItem = (dto::CostItem)evt.data;

            GoogleAnalytics.Client.SendScreenHit ("Popup_PurchaseSuccess");

            Retain();
            ShowPopupSignal.Dispatch(new PopupData(Widget.PurchaseSuccess, PopupAssetRegistry,
                new PurchaseSuccessView.Settings(true, costItem.Amount, costItem.Cost, OnConfirm), PopupContainer.ScreenLockType.Tint));
        }
        
        private void OnConfirm()
        {
            Release();
        }
    }
}
