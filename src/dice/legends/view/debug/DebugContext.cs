/*
 * Strange IoC context for the debug screen that binds DebugLoginPanel and PreloaderPopupView to
 * their mediators, so a mediator is attached to each such view when it registers.
 */
using com.telrania.dice.legends.view.preloader;
using com.telrania.dice.legends.view.preloader.components;
using strange.extensions.context.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.debug
{
	public class DebugContext : MVCSContext
	{
		public DebugContext(MonoBehaviour view, bool autoMapping) : base(view, autoMapping)
		{
		}

		protected override void mapBindings()
		{
			mediationBinder.Bind<DebugLoginPanel>().ToMediator<DebugLoginPanelMediator>();
			mediationBinder.Bind<PreloaderPopupView>().ToMediator<PreloaderPopupMediator>();
		}
	}
}
