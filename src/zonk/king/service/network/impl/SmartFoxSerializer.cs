/*
 * Base for converting BaseCommand objects to and from SmartFox ISFSObject form. DataField is the
 * key under which subclasses store the command.
 */
namespace com.telrania.zonk.king.service.network.impl
{
    using com.telrania.dice.legends.model.dto;
    using com.telrania.zonk.king.service.network.api;
    using global::Sfs2X.Entities.Data;
    using global::Sfs2X.Protocol.Serialization;
    using SFSLitJson;
    using UnityEngine;

    public abstract class SmartFoxSerializer : ISfsSerializer<BaseCommand>
    {
        protected const string DataField = "data";

        public abstract ISFSObject Serialize(BaseCommand data);
        public abstract BaseCommand Deserialize(ISFSObject data);
    }
}
