/*
 * Holds one item's name, two win counts, a bonus and its GameItemTemplate, all as plain fields
 * with no checks between them. Each field has both a property and a get/set method pair over the
 * same backing field, so either style reads and writes the same value.
 */
using Sfs2X.Protocol.Serialization;
using com.telrania.dice.legends.service;
using com.telrania.dice.legends.model.dto;

namespace com.telrania.dice.legends.model.dto
{
    public  class GameItem : SerializableSFSType
    {
        private string name;
        private int needWin;
        private int alreadyWin;
        /// <summary>
        /// Kept as a double, so a bonus such as 0.1 may not be stored exactly.
        /// </summary>
        private double bonus;
        /// <summary>
        /// Holds a reference to a GameItemTemplate object, which is a class, so items given the
        /// same template instance share it and see any change made to it.
        /// </summary>
        private GameItemTemplate gameItemTemplate;

        /// <summary>
        /// Leaves name and the template null and the numbers at 0.
        /// </summary>
        public GameItem ()
        {
        }

        /// <summary>
        /// Stores the arguments as given; nothing ties alreadyWin to needWin, so an alreadyWin
        /// above needWin, or negative counts, are kept as they are.
        /// </summary>
        public GameItem (string name, int needWin, int alreadyWin, double bonus , GameItemTemplate gameItemTemplate)
        {
            this.name = name;
            this.needWin = needWin;
            this.alreadyWin = alreadyWin;
            this.bonus = bonus;
            this.gameItemTemplate = gameItemTemplate;

        }

        public string Name {
            get {
                return name;
            }
            set {
                name = value;
            }
        }

        public int NeedWin {
            get {
                return needWin;
            }
            set {
                needWin = value;
            }
        }

        public int AlreadyWin {
            get {
                return alreadyWin;
            }
            set {
                alreadyWin = value;
            }
        }

        public double Bonus {
            get {
                return bonus;
            }
            set {
                bonus = value;
            }
        }

        public GameItemTemplate GameItemTemplate {
            get {
                return gameItemTemplate;
            }
            set {
                gameItemTemplate = value;
            }
        }


        public string getName()
        {
            return name;
        }

        public void setName(string value)
        {
            name = value;
        }

        public int getNeedWin()
        {
            return needWin;
        }

        public void setNeedWin(int value)
        {
            needWin = value;
        }

        public int getAlreadyWin()
        {
            return alreadyWin;
        }

        public void setAlreadyWin(int value)
        {
            alreadyWin = value;
        }

        public double getBonus()
        {
            return bonus;
        }

        public void setBonus(double value)
        {
            bonus = value;
        }

        public GameItemTemplate getGameItemTemplate()
        {
            return gameItemTemplate;
        }

        public void setGameItemTemplate(GameItemTemplate value)
        {
            gameItemTemplate = value;
        }
    }
}
