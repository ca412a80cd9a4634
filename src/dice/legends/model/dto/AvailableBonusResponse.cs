/*
 * Carries two integers for a bonus reply, each reachable through a property and a get/set method
 * pair that share one backing field, so a value set through either is seen by the other.
 */
using Sfs2X.Entities.Data;

using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
	public class AvailableBonusResponse : SerializableSFSType
	{
    private int nextCollectBonus;
    private int countCollectBonus;

    /// <summary>
    /// Leaves both counts at zero until they are set.
    /// </summary>
    public AvailableBonusResponse()
    {
    }

    public AvailableBonusResponse(int nextCollectBonus, int countCollectBonus)
    {
      this.nextCollectBonus = nextCollectBonus;
      this.countCollectBonus = countCollectBonus;
    }


    public int NextCollectBonus
    {
      get { return nextCollectBonus; }
      set { nextCollectBonus = value; }
    }

    public int CountCollectBonus
    {
      get { return countCollectBonus; }
      set { countCollectBonus = value; }
    }

		public int getNextCollectBonus() {
			return this.nextCollectBonus;
		}

		public void setNextCollectBonus(int value) {
			this.nextCollectBonus = value;
		}

		public int getCountCollectBonus() {
			return this.countCollectBonus;
		}

		public void setCountCollectBonus(int value) {
			this.countCollectBonus = value;
		}
	}
}
