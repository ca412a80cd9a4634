/*
 * Carries a command as one class object under DataField in a SmartFox SFSObject. Deserialize reads
 * the same key back and casts it to BaseCommand, which throws if it holds another type.
 */
using com.telrania.dice.legends.model.dto;
using Sfs2X.Entities.Data;

namespace com.telrania.zonk.king.service.network.impl
{
    public class BinarySerializer : SmartFoxSerializer
    {
        public override ISFSObject Serialize(BaseCommand data)
        {
            var sfsObject = new SFSObject();
            sfsObject.PutClass(DataField,data);
            return sfsObject;
        }

        public override BaseCommand Deserialize(ISFSObject data)
        {
            return (BaseCommand)data.GetClass(DataField);
        }
    }
}
