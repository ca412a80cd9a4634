/*
 * Carries an error code and a message as a serializable value that many responses embed. The code
 * is stored as an int: the ErrorCode property casts it to and from the enum, while
 * getErrorCode/setErrorCode use the raw number, and the two constructors accept either form.
 */
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
    public class ErrorData : SerializableSFSType {
        private int errorCode;
        private string errorMessage;
		
        public ErrorData() {}
		
        public ErrorData(ErrorCode errorCode, string errorMessage) {
            this.errorCode = (int)errorCode;
            this.errorMessage = errorMessage;
        }
		
        public ErrorData(int errorCode, string errorMessage) {
            this.errorCode = errorCode;
            this.errorMessage = errorMessage;
        }

        /// <summary>
        /// Casting an int that matches no ErrorCode member does not throw; the property simply
        /// returns that unnamed enum value.
        /// </summary>
        public ErrorCode ErrorCode { 
            get { return (ErrorCode)errorCode; } 
            set { this.errorCode = (int)value; }
        }
        public string ErrorMessage { 
            get { return errorMessage; } 
            set { this.errorMessage = value; }
        }

        public int getErrorCode() { 
            return errorCode; 
        }
		
        public void setErrorCode(int value) { 
            this.errorCode = value;
        }
		
        public string getErrorMessage() { 
            return errorMessage; 
        }
		
        public void setErrorMessage(string value) { 
            this.errorMessage = value;
        }
    }
}
