/*
 * A remote variable proxy tied to an Sfs2X User, which can be read and replaced through User.
 */
using Sfs2X.Entities;

using com.telrania.zonk.king.service.network.api;

namespace com.telrania.dice.legends.service.network.api
{
    public interface ISfsUserProxy<TVariable> : IRemoteVariableProxy<TVariable>
    {
        User User { get; set; }
    }

}
