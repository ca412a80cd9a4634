/*
 * Wraps any serializable payload in an envelope with a version, a service type and a uuid string,
 * so one message type can carry every request and response body. Version and service type are kept
 * as ints: the enum-typed properties and constructor cast on each read and write, while the int
 * constructor and get/set methods use the raw value, so both views always read the same field.
 */
using System;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class BaseCommand : SerializableSFSType {
		private int version;
		private int serviceType;
		/// <summary>
		/// Body is held as the interface type, so any of the DTO classes can be placed here, and
		/// nothing in this class ties its concrete type to the service type.
		/// </summary>
		private SerializableSFSType body;
		private string uuid;
		
		public BaseCommand() {}
		
		public BaseCommand(VersionType version, ServiceType serviceType, SerializableSFSType body, string uuid) {
			this.version = (int)version;
			this.serviceType = (int)serviceType;
			this.body = body;
			this.uuid = uuid;
		}
		
		public BaseCommand(int version, int serviceType, SerializableSFSType body, string uuid) {
			this.version = version;
			this.serviceType = serviceType;
			this.body = body;
			this.uuid = uuid;
		}

		public VersionType Version { 
			get { return (VersionType)version; } 
			set { this.version = (int)value; }
		}

		public ServiceType ServiceType { 
			get { return (ServiceType)serviceType; } 
			set { this.serviceType = (int)value; }
		}
		public SerializableSFSType Body { 
			get { return body; } 
			set { this.body = value; }
		}
		public string Uuid { 
			get { return uuid; } 
			set { this.uuid = value; }
		}

		public int getVersion() { 
			return version; 
		}
		
		public void setVersion(int value) { 
			this.version = value;
		}
		
		public int getServiceType() { 
			return serviceType; 
		}
		
		public void setServiceType(int value) { 
			this.serviceType = value;
		}
		
		public SerializableSFSType getBody() { 
			return body; 
		}
		
		public void setBody(SerializableSFSType value) { 
			this.body = value;
		}
		
		public string getUuid() { 
			return uuid; 
		}
		
		public void setUuid(string value) { 
			this.uuid = value;
		}
	}
}
