/*
 * Wraps one ErrorData result, reachable both through the Result property and through getResult and
 * setResult, which share one backing field.
 */
using Sfs2X.Protocol.Serialization;
using com.telrania.dice.legends.service;
using com.telrania.dice.legends.model.dto;

namespace com.telrania.dice.legends.model.dto
{
    public class DeSelectDiceResponse : SerializableSFSType
    {
        private ErrorData result;

        /// <summary>
        /// Leaves result at its default value until Result or setResult assigns one.
        /// </summary>
        public DeSelectDiceResponse ()
        {
        }


        public DeSelectDiceResponse(ErrorData result){
            this.result = result;
        }

        public ErrorData Result{

            get{
                return result;
            }
            set{
                result = value;
            }
        }

        public ErrorData getResult(){
            return result;
        }

        public void setResult(ErrorData value){
            result = value;

        }
    }
}
