/*
 * Parses a gift-collect reply from JSON text with MiniJSON. The constructor reads token,
 * senderSnId, groupId and typeId, using an empty string or -1 when a key is absent. The other
 * properties keep their default values.
 */
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using SFSObject = Sfs2X.Entities.Data.SFSObject;

namespace com.telrania.dice.legends.service.gift.dto
{
    public class CollectResponse
    {
        public string Token { get; private set; }
        public string SenderSnId { get; private set; }
        public long GroupId { get; private set; }
        public long TypeId { get; private set; }
        public long GiftRewardType { get; private set; }
        public long GiftTypeId { get; private set; }
        public long Quantity { get; private set; }
        public bool IsGiftBackAllowed { get; private set; }

        public CollectResponse(string jsonData) {
            var json = (Dictionary<string, object>) Json.Deserialize(jsonData);
            object data;
            Token = json.TryGetValue("token", out data) ? (string)data : string.Empty;
            SenderSnId = json.TryGetValue("senderSnId", out data) ? (string)data : string.Empty;
            // MiniJSON returns whole numbers as long, so the cast fits. A value of any other type
            // throws InvalidCastException.
            GroupId = json.TryGetValue("groupId", out data) ? (long)data : -1L;
            TypeId = json.TryGetValue("typeId", out data) ? (long)data : -1L;
        }
    }
}
