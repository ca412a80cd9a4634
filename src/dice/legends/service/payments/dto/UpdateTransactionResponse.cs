/*
 * Reads the update-transaction reply, whose only field is a required status string that
 * PaymentsService logs when the result code is nonzero.
 */
using System.Collections;
using com.telrania.dice.legends.util;
using System.Collections.Generic;
using Facebook.MiniJSON;

namespace com.telrania.dice.legends.service.payments.dto
{
    public class UpdateTransactionResponse : BaseJsonDto
    {
        public string Status { get; private set; }

        public override void Extract(object jsonData)
        {
            var result = jsonData as IDictionary<string, object>;

            Status = (string)result["status"];
        }
    }
}
