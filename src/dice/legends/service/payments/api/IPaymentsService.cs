/*
 * Purchase flow: activate or deactivate payments, recover past purchases, request the payment page
 * and buy one cost item, with events for activation, recovery done and each purchase's start,
 * success or failure.
 */
using System;
using com.telrania.dice.legends.service.payments.dto;

namespace com.telrania.dice.legends.service.payments.api {
    public interface IPaymentsService {
        event Action<bool> Activated;
        event Action RecoveryComplete;
        event Action BuyItemStart;
        event Action BuyItemSuccess;
        event Action BuyItemFailed;
        void Activate();
        void Deactivate();
        void RecoveryPurchases();
        void GetPaymentPage();
        void BuyCostItem(CostItem item);
    }
}
