/*
 * Parses a gift-send reply from JSON text. It keeps the token, sender id, type id and the ids that
 * received the gift, with defaults when keys are absent.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook.MiniJSON;
using UnityEngine;
using SFSObject = Sfs2X.Entities.Data.SFSObject;

namespace com.telrania.dice.legends.service.gift.dto {

    public class GiftSentResponse {
        public string Token { get; private set; }
        public string SenderSnId { get; private set; }
        public long TypeId { get; private set; }
        public List<string> Receivers { get; private set; }

        public GiftSentResponse(string jsonData) {
            var json = (Dictionary<string, object>) Json.Deserialize(jsonData);
            object data;
            Token = json.TryGetValue("token", out data) ? (string)data : string.Empty;
            SenderSnId = json.TryGetValue("senderSnId", out data) ? (string)data : string.Empty;
            TypeId = json.TryGetValue("typeId", out data) ? (long)data : -1L;
            // MiniJSON arrays arrive as List<object>. Cast<string> throws on ToList if any element
            // is not a string. A missing key gives an empty list, so GiftsModel matches no
            // receivers.
            Receivers = json.TryGetValue("receivers", out data) ? ((List<object>) data).Cast<string>().ToList() : new List<string>();
        }
    }
}
