/*
 * Holds dice values in an ArrayList, exposed both as a converted IList<int> copy and as the raw
 * stored list itself.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Protocol.Serialization;
using com.telrania.dice.legends.service;
using com.telrania.dice.legends.model.dto;

namespace com.telrania.dice.legends.model.dto
{
    public class CollectDiceRequest:SerializableSFSType
    {
        private ArrayList dice;

        public CollectDiceRequest ()
        {
        }

        public CollectDiceRequest(ArrayList dice){
            this.dice = dice;
        }

        public IList<int> Dice{
            get{
                // Each read builds a new list, so edits to it never reach the field; this throws
                // if the field is null or holds anything but boxed ints.
                return dice.Cast<int>().ToList();
            }
            set{
                this.dice = new ArrayList(value.ToList());
            }
        }

        public ArrayList getDice(){
            return this.dice;
        }

        public void setDice(ArrayList value){
            this.dice = value;
        }

    
    }
}
