/*
 * Names the states and triggers of the payment flow for a Stateless state machine. The class adds
 * no transitions; its constructor only passes the starting state to the base.
 */
namespace com.telrania.dice.legends.service.payments
{
    using Stateless;

    public class PaymentsFsm : StateMachine<PaymentsFsm.PaymentsState, PaymentsFsm.PaymentsTrigger>
    {
        public enum PaymentsState
        {
            None,
            Init,
            Recovery,
            Idle,
            Purchase,
            FbReminder

        }

        public enum PaymentsTrigger
        {
            Init,
            Recovery,
            Purchase,
            Complete,
            Cancel,
            Fail
        }
        public PaymentsFsm(PaymentsState initialState)
            : base(initialState)
        {
        }
    }
}
