/*
 * Holds the current payment page: its id and its chip offers, kept sorted from highest to lowest
 * cost. SetPaymentPage replaces both and then raises ChipsChanged with the sorted list.
 */
namespace com.telrania.dice.legends.service.payments
{
    using com.telrania.dice.legends.service.payments.api;
    using com.telrania.dice.legends.service.payments.dto;
    using System;
    using System.Collections.Generic;

    public class PaymentPageModel : IPaymentPageModel
    {
        public long PaymentPageId { get; private set; }

        /// <summary>
        /// Returns the live list, not a copy, so a later SetPaymentPage changes what callers
        /// already hold.
        /// </summary>
        public IList<CostItem> Chips { get { return _chips; } }
        public event Action<IList<CostItem>> ChipsChanged;

        public void SetPaymentPage(GetPaymentPageResponse ppResponse)
        {
            PaymentPageId = ppResponse.PaymentPage.PageId;
            SetChips(ppResponse.PaymentPage.Options);
        }

        private void SetChips(IList<CostItem> chips)
        {
            _chips.Clear();
            _chips.AddRange(chips);

            // Sorts in descending order: costs 5, 20, 10 become 20, 10, 5. List.Sort is unstable,
            // so items of equal cost may swap places.
            _chips.Sort((CostItem lhs, CostItem rhs) => rhs.Cost.CompareTo(lhs.Cost));

            if (ChipsChanged != null)
            {
                ChipsChanged(Chips);
            }
        }

        private readonly List<CostItem> _chips = new List<CostItem>();
    }
}
