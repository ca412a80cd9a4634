/*
 * Holds the current payment page: its id and the chip items for sale, set from a
 * GetPaymentPageResponse, with ChipsChanged for listeners.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.service.payments.dto;

namespace com.telrania.dice.legends.service.payments.api {
    public interface IPaymentPageModel {
        event Action<IList<CostItem>> ChipsChanged;
        long PaymentPageId {get;}
        IList<CostItem> Chips {get;}
        void SetPaymentPage(GetPaymentPageResponse response);
    }
}
