/*
 * Parses the user's gift statistics from JSON into groups of per-type counters. The constructor
 * builds a GroupInfo for each entry in dailyStats, and each GroupInfo builds a TypeInfo for each
 * entry in types. All keys are read with the indexer, so a missing key throws KeyNotFoundException
 * and a value of the wrong type throws InvalidCastException. The group with id 1 is exposed as
 * UserToUserStats, and GiftsModel reads its type 1 receivers to mark friends already gifted.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook.MiniJSON;
using UnityEngine;
using SFSObject = Sfs2X.Entities.Data.SFSObject;

namespace com.telrania.dice.legends.service.gift.dto {

    public class UserStatsResponse {
        public bool CollectAllAvailable { get; private set; }
        public IList<GroupInfo> DailyStats { get; private set; }
        public GroupInfo UserToUserStats { get; private set; }

	    public UserStatsResponse(string json) {
            DailyStats = new List<GroupInfo>();
            var jsonMap = (IDictionary<string, object>) Json.Deserialize(json);
            CollectAllAvailable = (bool) jsonMap["collectAllAvailable"];
            var dailyStatsList = (IList<object>)jsonMap["dailyStats"];
            foreach (var groupInfoMap in dailyStatsList) {
                DailyStats.Add(new GroupInfo(groupInfoMap));
            }
            // First throws InvalidOperationException when no group has id 1, so the whole response
            // then fails to construct.
            UserToUserStats = DailyStats.First(p => p.GroupId == 1);
            Debug.Log(jsonMap);
        }

        public class GroupInfo {
            public long GroupId { get; private set; }
            public long SendLimit { get; private set; }
            public long CollectLimit { get; private set; }
            public IList<TypeInfo> Types { get; private set; }

            public GroupInfo(object data) {
                Types = new List<TypeInfo>();
                var jsonMap = (IDictionary<string, object>) data;
                GroupId = (long) jsonMap["groupId"];
                SendLimit = (long) jsonMap["sendLimit"];
                CollectLimit = (long) jsonMap["collectLimit"];
                var typesList = (IList<object>)jsonMap["types"];
                foreach (var typeInfo in typesList) {
                    Types.Add(new TypeInfo(typeInfo));
                }
            }

            /// <summary>
            /// Returns null rather than throwing when no type matches. The bare catch would also
            /// turn any other exception from First into null.
            /// </summary>
            public TypeInfo GeTypeInfoByTypeId(long id) {
                TypeInfo result;
                try {
                    result = Types.First(t => t.TypeId == id);
                } catch {
                    result = null;
                }
                return result;
            }
        }

        public class TypeInfo {
            public long TypeId { get; private set; }
            public long Collected { get; private set; }
            public long Sent { get; private set; }
            public IList<string> Receivers { get; private set; }

            public TypeInfo(object data) {
                var jsonMap = (IDictionary<string, object>) data;
                TypeId = (long) jsonMap["typeId"];
                Collected = (long) jsonMap["collected"];
                Sent = (long) jsonMap["sent"];
                var receivers = (IList<object>) jsonMap["receivers"];
                // The receiver ids are copied into a new list of strings, and a non-string element
                // throws here.
                Receivers = receivers.Cast<string>().ToList();
            }
        }
    }
}
