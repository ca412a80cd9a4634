/*
 * Holds a single string for a bonus request, with a property and a get/set method pair over the
 * same field, so either form reads and writes one value.
 */
using System;
using Sfs2X.Entities.Data;

using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
	public class AvailableBonusRequest : SerializableSFSType
	{
    private string data;

    public AvailableBonusRequest()
    {
    }

    public AvailableBonusRequest(string data)
    {
      this.data = data;
    }

    public String Data
    {
      get { return data; }
      set { data = value; }
    }

		public String getData() {
			return this.data;
		}

		public void setData(String value) {
			this.data = value;
		}
	}
}
