/*
 * Keeps a local copy of another player's user variables, filled from GAME_PLAY
 * GetUserVariableResponse messages rather than from SmartFox's own variable updates. PostConstruct
 * registers OnResponse with the game server and Dispose removes it. Each response is unpacked into
 * SFSUserVariable objects, stored on User, and then passed to the inherited handlers. GetVariable
 * and SetVariable map a TVariable key to a name through VariableNames and work only on that local
 * User. User must be assigned before the first response arrives or any variable is read or
 * written.
 */
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.zonk.king.service.network.api;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Util;

namespace com.telrania.dice.legends.service.network.impl
{
    public class SmartFoxHiddenUserVariableProxy<TVariable> : RemoteVariableProxy<TVariable>, ISfsUserProxy<TVariable>
    {

		[Inject(PlayerType.Me)] public ISfsUserProxy<GameUserVariable> UserProxy { get; set; }
        [Inject] public IGameServer GameServer { get; set; }

        public Sfs2X.Entities.User User { get; set; } //currently cannot be injected because it will be initialized before login is finished

        [PostConstruct]
        public void PostConstruct()
        {
            GameServer.AddResponseHandler<GetUserVariableResponse>(ServiceType.GAME_PLAY, OnResponse);
        }

        public void Dispose()
        {
            GameServer.RemoveResponseHandler<GetUserVariableResponse>(ServiceType.GAME_PLAY, OnResponse);
        }

        private void OnResponse(GetUserVariableResponse response)
        {
            //User is using array trick to pass all serialized variables
            var userVariables = SFSArray.NewFromBinaryData(new ByteArray(response.Variables.ToArray()));
            var varList = new List<UserVariable>();
            // Each element of the outer array is itself an SFSArray holding one serialized
            // variable. An empty payload gives an empty list, which is still stored and passed to
            // handlers.
            for (var i = 0; i < userVariables.Size(); i++)
            {
                var variable = SFSUserVariable.FromSFSArray(userVariables.GetSFSArray(i));
                varList.Add(variable);
            }

            // The variables are stored on User before handlers run, so a handler calling
            // GetVariable already sees the new values.
            User.SetVariables(varList);
            InvokeHandlers(varList);
        }

        public override T GetVariable<T>(TVariable variable)
        {
            var result = User.GetVariable(VariableNames[variable]);

            // A name with no stored variable yields default(T), such as null, 0 or false. A stored
            // value of a different type makes the cast throw InvalidCastException.
            return result != null ? (T)result.Value : default(T);
        }

        public override void SetVariable<T>(TVariable variable, T value)
        {
            var variableName = VariableNames[variable];
            var userVariable = new SFSUserVariable(variableName, value);

            // The change is stored only on the local User object. Nothing is sent from here, and
            // SendVariables below rejects every call.
            User.SetVariable(userVariable);
        }

        public override void SendVariables(IEnumerable<TVariable> variables)
        {
            throw new System.NotSupportedException();
        }
    }
}
