/*
 * Declares typed getting, setting and sending of remote variables keyed by TVariable, with typed
 * change handlers per variable.
 */
using System;
using System.Collections.Generic;

namespace com.telrania.zonk.king.service.network.api
{
public interface IRemoteVariableProxy<TVariable>
{
	void AddVariableChangedHandler<T>(TVariable variable, Action<T> handler);
	void RemoveVariableChangedHandler<T>(TVariable variable, Action<T> handler);
	void ClearHandlers();

	T GetVariable<T>(TVariable variable);
	void SetVariable<T>(TVariable variable, T value);
	void SendVariables(IEnumerable<TVariable> variables);
}
}
