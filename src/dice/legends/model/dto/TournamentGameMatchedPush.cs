/*
 * Carries the int id of the room a tournament game was matched into, with a RoomId property and
 * getRoomId/setRoomId over one field that is 0 until set.
 */
namespace com.telrania.dice.legends.model.dto
{
    public class TournamentGameMatchedPush : Sfs2X.Protocol.Serialization.SerializableSFSType
    {
        private int roomId;

        public TournamentGameMatchedPush()
        {
        }

        public TournamentGameMatchedPush(int roomId)
        {
            this.roomId = roomId;
        }

        public int RoomId
        {
            get { return roomId; }
            set { roomId = value; }
        }

        public int getRoomId()
        {
            return this.roomId;
        }

        public void setRoomId(int value)
        {
            this.roomId = value;
        }
    }
}
