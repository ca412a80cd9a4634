/*
 * Base for server reply DTOs. ExtractResult parses the JSON text, keeps resultCode and passes the
 * result value to the subclass's Extract, while ExtractInstance builds nested DTOs from values
 * that are already parsed.
 */
using System.Collections;
using com.telrania.dice.legends.util;
using System.Collections.Generic;
using Facebook.MiniJSON;

namespace com.telrania.dice.legends.service.payments.dto
{
    public abstract class BaseJsonDto
    {
        public long ResultCode { get; private set; }

        public static T ExtractResult<T>(string jsonData) where T : BaseJsonDto, new()
        {
            var dict = Json.Deserialize(jsonData) as IDictionary<string, object>;

            // Both keys are required, and a missing one throws KeyNotFoundException; resultCode
            // must be a whole number, which MiniJSON returns as long.
            long resultCode = (long)dict["resultCode"];
            var result = dict["result"];

            T res = new T { ResultCode = resultCode };
            res.Extract(result);

            return res;
        }

        public static T ExtractInstance<T>(object jsonData) where T : BaseJsonDto, new()
        {
            var dict = jsonData as IDictionary<string, object>;

            T res = new T();
            res.Extract(dict);

            return res;
        }

        public abstract void Extract(object jsonData);
    }
}
