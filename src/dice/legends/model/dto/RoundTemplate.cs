/*
 * Holds one round of a game template as an Sfs2X serializable type: id, title, description, cost,
 * prize, round number, userSize and an availability flag. Each value lives in one private field
 * reached both through a C# property and through a get/set method pair (isAvailable for the flag),
 * so a write through either route is seen by the other. The parameterless constructor leaves every
 * field at its default of 0, null or false; the full constructor assigns all eight fields in
 * order. TournamentFinishGamePush carries one of these as its round.
 */
using System;

namespace com.telrania.dice.legends.model.dto
{
    public class RoundTemplate : Sfs2X.Protocol.Serialization.SerializableSFSType
    {
        private long id;
        private String title;
        private String description;
        private double cost;
        private double prize;
        private int roundNumber;
        private int userSize;
        /// <summary>
        /// Defaults to false, so a template built with the empty constructor reads as unavailable
        /// until it is set.
        /// </summary>
        private bool available;

        public RoundTemplate()
        {
        }

        /// <summary>
        /// Arguments follow field order. Swapping cost and prize (both double) or roundNumber and
        /// userSize (both int) compiles without warning, because each pair shares a type.
        /// </summary>
        public RoundTemplate(long id, String title, String description, double cost, double prize, int roundNumber, int userSize, bool available)
        {
            this.id = id;
            this.title = title;
            this.description = description;
            this.cost = cost;
            this.prize = prize;
            this.roundNumber = roundNumber;
            this.userSize = userSize;
            this.available = available;
        }

        public long Id
        {
            get { return id; }
            set { id = value; }
        }

        public String Title
        {
            get { return title; }
            set { title = value; }
        }

        public String Description
        {
            get { return description; }
            set { description = value; }
        }

        public double Cost
        {
            get { return cost; }
            set { cost = value; }
        }

        public double Prize
        {
            get { return prize; }
            set { prize = value; }
        }

        public int RoundNumber
        {
            get { return roundNumber; }
            set { roundNumber = value; }
        }

        public int UserSize
        {
            get { return userSize; }
            set { userSize = value; }
        }

        public bool Available
        {
            get { return available; }
            set { available = value; }
        }

        public long getId()
        {
            return this.id;
        }

        public void setId(long value)
        {
            this.id = value;
        }

        public String getTitle()
        {
            return this.title;
        }

        public void setTitle(String value)
        {
            this.title = value;
        }

        public String getDescription()
        {
            return this.description;
        }

        public void setDescription(String value)
        {
            this.description = value;
        }

        public double getCost()
        {
            return this.cost;
        }

        public void setCost(double value)
        {
            this.cost = value;
        }

        public double getPrize()
        {
            return this.prize;
        }

        public void setPrize(double value)
        {
            this.prize = value;
        }

        public int getRoundNumber()
        {
            return this.roundNumber;
        }

        public void setRoundNumber(int value)
        {
            this.roundNumber = value;
        }

        public int getUserSize()
        {
            return this.userSize;
        }

        public void setUserSize(int value)
        {
            this.userSize = value;
        }

        /// <summary>
        /// The bool accessor is named isAvailable, not getAvailable, while its setter keeps the set
        /// prefix.
        /// </summary>
        public bool isAvailable()
        {
            return this.available;
        }

        public void setAvailable(bool value)
        {
            this.available = value;
        }
    }
}
