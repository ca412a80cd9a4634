/*
 * Carries a list of LiveFeed entries for an Sfs2X serializable response, stored in an untyped
 * ArrayList. The LiveFeeds property copies between that list and a typed IList<LiveFeed>. The
 * getLiveFeeds and setLiveFeeds methods share the raw reference.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Protocol.Serialization;

namespace com.telrania
{
    namespace dice
    {
        namespace legends
        {
            namespace model
            {
                namespace dto
                {
                    public class JackpotLiveFeedResponse : SerializableSFSType
                    {
                        /// <summary>
                        /// Null after the parameterless constructor. Each element must be a
                        /// LiveFeed, or typed reads fail.
                        /// </summary>
                        private System.Collections.ArrayList liveFeeds;

                        public JackpotLiveFeedResponse()
                        {
                        }

                        public JackpotLiveFeedResponse(System.Collections.ArrayList liveFeeds)
                        {
                            this.liveFeeds = liveFeeds;
                        }

                        public IList<LiveFeed> LiveFeeds
                        {
                            // Returns a new List<LiveFeed> on each read, so edits to it are lost.
                            // The read throws if the field is null or holds an element of another
                            // type.
                            get { return System.Linq.Enumerable.ToList<LiveFeed>(System.Linq.Enumerable.Cast<LiveFeed>(liveFeeds)); }
                            // Copies the incoming list into a fresh ArrayList. A null value
                            // throws.
                            set { liveFeeds = new System.Collections.ArrayList(System.Linq.Enumerable.ToList<LiveFeed>(value)); }
                        }

                        public System.Collections.ArrayList getLiveFeeds()
                        {
                            return liveFeeds;
                        }

                        public void setLiveFeeds(System.Collections.ArrayList value)
                        {
                            liveFeeds = value;
                        }
                    }
                }
            }
        }
    }
}
