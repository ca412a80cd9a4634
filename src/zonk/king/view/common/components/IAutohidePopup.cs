/*
 * Declares a popup identified by a Widget, with a Complete event.
 */
using System;
using com.telrania.dice.legends.view.common.widgets;

namespace com.telrania.zonk.king.view.common.components
{
public interface IAutohidePopup
{
    Widget Name { get; }

    event Action Complete;
}
}
