/*
 * User statistics held as four ints: won, lost, score and rating. Each is readable through a
 * property or a get/set method pair over the same field, and all are 0 after the empty
 * constructor.
 */
namespace com.telrania.dice.legends.model.dto
{
    public class UserStatistic : Sfs2X.Protocol.Serialization.SerializableSFSType
    {
        /// <summary>
        /// No totals are stored; games played, if needed, is won + lost, for example 7 + 3 = 10.
        /// </summary>
        private int won;
        private int lost;
        private int score;
        private int rating;

        public UserStatistic()
        {
        }

        /// <summary>
        /// All four parameters are int, so the compiler cannot check the order won, lost, score,
        /// rating; passing (score, rating, won, lost) compiles.
        /// </summary>
        public UserStatistic(int won, int lost, int score, int rating)
        {
            this.won = won;
            this.lost = lost;
            this.score = score;
            this.rating = rating;
        }

        public int Won
        {
            get { return won; }
            set { won = value; }
        }

        public int Lost
        {
            get { return lost; }
            set { lost = value; }
        }

        public int Score
        {
            get { return score; }
            set { score = value; }
        }

        public int Rating
        {
            get { return rating; }
            set { rating = value; }
        }

        public int getWon()
        {
            return this.won;
        }

        public void setWon(int value)
        {
            this.won = value;
        }

        public int getLost()
        {
            return this.lost;
        }

        public void setLost(int value)
        {
            this.lost = value;
        }

        public int getScore()
        {
            return this.score;
        }

        public void setScore(int value)
        {
            this.score = value;
        }

        public int getRating()
        {
            return this.rating;
        }

        public void setRating(int value)
        {
            this.rating = value;
        }
    }
}
