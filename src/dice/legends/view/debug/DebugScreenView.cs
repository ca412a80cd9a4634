/*
 * Context view that creates and starts a DebugContext with auto-mapping when it awakes.
 */
using strange.extensions.context.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.debug
{
	public class DebugScreenView : ContextView
	{
		public void Awake()
		{
			context = new DebugContext(this, true);
			context.Start();
		}
	}
}
