/*
 * A gift list item that exposes its GameObject, a collected flag and a CanRemove event.
 */
using System;
using UnityEngine;

namespace com.telrania.dice.legends.view.gifts.collect {
    public interface IGiftItemView {
        event Action CanRemove;
        bool IsCollected { get; }
        GameObject gameObject { get; }
    }
}
