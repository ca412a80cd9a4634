/*
 * Reads the create-transaction reply: a required status and an optional ticket that
 * PaymentsService passes to the store as the purchase payload.
 */
using System.Collections;
using com.telrania.dice.legends.util;
using System.Collections.Generic;
using Facebook.MiniJSON;

namespace com.telrania.dice.legends.service.payments.dto
{
    public class CreateTransactionResponse : BaseJsonDto
    {
        public long TransactionTicket { get; private set; }

        public string Status { get; private set; }

        public override void Extract(object jsonData)
        {
            var result = jsonData as IDictionary<string, object>;

            Status = (string)result["status"];

            object transactionTicket;
            // A missing ticket gives -1.
            TransactionTicket = result.TryGetValue("transactionTicket", out transactionTicket) ? (long)transactionTicket : -1;
        }
    }
}
