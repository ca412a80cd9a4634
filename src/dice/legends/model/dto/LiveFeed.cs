using System;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
    /// <summary>
    /// One jackpot live feed entry: who won, when (UTC milliseconds) and with what score.
    /// </summary>
    public class LiveFeed : SerializableSFSType
    {
        private long userId;
        private String userImage;
        private long date;
        private int score;

        public long UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        public String UserImage
        {
            get { return userImage; }
            set { userImage = value; }
        }

        public long Date
        {
            get { return date; }
            set { date = value; }
        }

        public int Score
        {
            get { return score; }
            set { score = value; }
        }
    }
}
