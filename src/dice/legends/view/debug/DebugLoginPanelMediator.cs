/*
 * Mediator that DebugContext binds to DebugLoginPanel; it adds no behavior of its own.
 */
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.debug
{
	public class DebugLoginPanelMediator : EventMediator
	{
	}
}
