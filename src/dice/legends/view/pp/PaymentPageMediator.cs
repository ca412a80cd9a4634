/*
 * On register this mediator sends a screen hit, links the model's chip list to the view and the
 * view's choice to the buy command, then activates billing. The offers are requested only once
 * activation reports that billing is supported. OnRemove undoes each subscription and deactivates
 * billing.
 */
using com.telrania.dice.legends.controller.payments;
using com.telrania.dice.legends.service.payments.api;
using com.telrania.dice.legends.service.payments.dto;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.pp
{
    /// <summary>
    /// Starts billing and asks for the offers when the page opens; a chosen offer is bought by
    /// the scene's BuyCostItemCommand.
    /// </summary>
    public class PaymentPageMediator : Mediator
    {
        [Inject]
        public PaymentPageView View { get; set; }

        [Inject]
        public IPaymentPageModel Model { get; set; }

        [Inject]
        public IPaymentsService PaymentsService { get; set; }

        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher Dispatcher { get; set; }

        public override void OnRegister()
        {
            GoogleAnalytics.Client.SendScreenHit("Window_PaymentPage");
            Model.ChipsChanged += View.SetItems;
            View.ItemSelected += OnItemSelected;
            PaymentsService.Activated += OnActivated;
            // Offers already in the model are shown at once, so the page is not empty while
            // billing starts.
            if (Model.Chips.Count > 0) View.SetItems(Model.Chips);
            // Activated is subscribed before this call, so an Activated raised during it is not
            // missed.
            PaymentsService.Activate();
        }

        public override void OnRemove()
        {
            Model.ChipsChanged -= View.SetItems;
            View.ItemSelected -= OnItemSelected;
            PaymentsService.Activated -= OnActivated;
            PaymentsService.Deactivate();
        }

        private void OnActivated(bool billingSupported)
        {
            if (billingSupported) PaymentsService.GetPaymentPage();
        }

        private void OnItemSelected(CostItem item)
        {
            // Sent on the cross-context dispatcher with the chosen item as data, for the command
            // bound to that type.
            Dispatcher.Dispatch(typeof(BuyCostItemCommand), item);
        }
    }
}
