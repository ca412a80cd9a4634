/*
 * Wraps a single dice integer, with a property and a get/set method pair that read and write the
 * same field.
 */
using Sfs2X.Protocol.Serialization;
using com.telrania.dice.legends.service;
using com.telrania.dice.legends.model.dto;

namespace com.telrania.dice.legends.model.dto
{
    public class DeSelectDiceRequest:SerializableSFSType
    {
        private int dice;

        /// <summary>
        /// Leaves dice at 0, the int default, until a setter or the other constructor assigns it.
        /// </summary>
        public DeSelectDiceRequest ()
        {
        }

        public DeSelectDiceRequest (int dice)
        {
            this.dice = dice;
        }

        public int Dice{

            get{ 
                return this.dice;
            }

            set{
                this.dice = value;
            }
        
        }

        public int getDice(){
            return this.dice;
        }

        public void setDice(int value){
            this.dice = value;
        }
    }
}
