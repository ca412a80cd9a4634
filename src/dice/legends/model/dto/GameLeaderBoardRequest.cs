/*
 * Carries friend identifiers in an ArrayList plus an int size; the IList<string> property converts
 * on each access, while the get/set methods hand out the stored list itself.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Protocol.Serialization;
using com.telrania.dice.legends.service;
using com.telrania.dice.legends.model.dto;

namespace com.telrania.dice.legends.model.dto
{
    public class GameLeaderBoardRequest:SerializableSFSType
    {
        private ArrayList friendsSnIds;
        private int size;

        public GameLeaderBoardRequest ()
        {
        }


        public GameLeaderBoardRequest (ArrayList friendsSnIds, int size)
        {
            this.friendsSnIds = friendsSnIds;
            this.size = size;
        }

        public IList<string> FriendsSnIds{
            get{ 
                // Returns a new list on each read; this throws if the field is null or an element
                // is not a string, while null elements pass through as null.
                return friendsSnIds.Cast<string>().ToList();
            }
            set{ 
                // Copies into a new ArrayList, so later edits to the caller's list don't reach
                // this request.
                this.friendsSnIds = new ArrayList(value.ToList());

            }
        }

        public int Size
        {
            get{
                return size;

            }
            set{ 
                size = value;
            }
        }

        public ArrayList getFriendsSnIds()
        {
            return friendsSnIds;
        }

        public void setFriendsSnIds(ArrayList value)
        {
            friendsSnIds = value;
        }

        public int getSize(){
            return size;
        }

        public void setSize(int value)
        {
            size = value;
        }


    }
}
