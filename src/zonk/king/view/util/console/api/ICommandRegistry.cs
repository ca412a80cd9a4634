/*
 * Declares a console command registry that maps each command name to an event object and a
 * parameters type.
 */
using System;
using System.Collections.Generic;

namespace com.telrania.zonk.king.view.util.console.api
{
    public interface ICommandRegistry
    {
        IEnumerable<string> RegistredCommands { get; }

        void RegisterCommand(string command, object evt, Type parametersType);
        object GetEvent(string command);
        Type GetParametersType(string command);
    }
}
