/*
 * Buys a cost item through the payments service and shows the outcome. Execute retains the
 * command, subscribes to the start, success and failure events, and starts the purchase with the
 * CostItem from the event data. Success hides the payment page, and failure shows the
 * purchase-result popup. Both outcomes end in Release, which removes all three handlers.
 */
using com.telrania.dice.legends.service.payments.api;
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
    public class BuyCostItemCommand : EventCommand
    {
        [Inject]
        public IPaymentsService PaymentService { get; set; }
        [Inject]
        public Signal<PopupData> ShowPopupSignal { get; set; }
        [Inject]
        public Signal<Widget> HidePopupSignal { get; set; }
        [Inject]
        public IAssetRegistry PopupAssetRegistry { get; set; }
        
        public override void Execute()
        {
            Retain();
            var args = (dto::CostItem)evt.data;

            PaymentService.BuyItemStart += PurchaseProcessStart;
            PaymentService.BuyItemSuccess += Success;
            // The failure event calls the overridden Fail directly, so a failed purchase shows the
            // popup and releases the command.
            PaymentService.BuyItemFailed += Fail;
            PaymentService.BuyCostItem(args);
        }

        private void PurchaseProcessStart()
        {
            // The start event changes nothing except this subscription; the purchase stays pending
            // until success or failure.
            PaymentService.BuyItemStart -= PurchaseProcessStart;
        }

        private void Success()
        {
            HidePopupSignal.Dispatch(Widget.PaymentPage);
            Release();
        }
        
        public override void Release()
        {
            base.Release();
            // Removing a handler that was already removed, such as the start handler, changes
            // nothing.
            PaymentService.BuyItemStart -= PurchaseProcessStart;
            PaymentService.BuyItemSuccess -= Success;
            PaymentService.BuyItemFailed -= Fail;
        }

        public override void Fail()
        {
            base.Fail();
            // This is the same popup a successful purchase shows, but with false and default
            // amount and cost in place of the true flag and item values that
            // PurchaseSuccessfullCommand passes.
            ShowPopupSignal.Dispatch(new PopupData(Widget.PurchaseSuccess, PopupAssetRegistry,
                new PurchaseSuccessView.Settings(false, default(long), default(float)), PopupContainer.ScreenLockType.Tint));
            Release();
        }
    }
}
