/*
 * Plain data object that the SmartFox serializer fills or reads through its get/set properties. No
 * value is checked, so a null name or image and a zero date or score pass through unchanged.
 */
using System;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
    /// <summary>
    /// The last jackpot winner: name, image, when (UTC milliseconds) and the winning score.
    /// </summary>
    public class LastWinner : SerializableSFSType
    {
        private String firstName;
        private String userImage;
        /// <summary>
        /// A long, because millisecond timestamps no longer fit in an int.
        /// </summary>
        private long date;
        private int score;

        public String FirstName
        {
            get { return firstName; }
            set { firstName = value; }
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
