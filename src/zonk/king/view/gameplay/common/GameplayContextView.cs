/*
 * Root scene object of the gameplay context. It hands the table view and popup asset registry to
 * the context for binding, forwards each frame's delta time to EngineTick subscribers, and turns
 * animator events into the AnimationComplete event.
 */
using System;
using com.telrania.dice.legends.view.common;
using com.telrania.zonk.king.view.common.components;
using com.telrania.zonk.king.view.gameplay.components;
using strange.extensions.context.impl;
using UnityEngine;

namespace com.telrania.zonk.king.view.gameplay.common
{
    public class GameplayContextView : ContextView, IGameplayContextView
    {
        public enum AnimatorEventType
        {
            AnimationComplete = 0
        }

        #region IGameplayContextView

        /// <summary>
        /// GameplayContext's constructor reads this and binds it as IAssetRegistry.
        /// </summary>
        public AssetRegistry PopupAssetRegistry
        {
            get { return _popupAssetRegistry; }
        }
        
        public TableView TableView
        {
            get { return _tableView; }
        }

        #endregion

        public event Action<float> EngineTick;
        public event Action AnimationComplete;

        [SerializeField] private TableView _tableView;
        [SerializeField] private AssetRegistry _popupAssetRegistry;
        [SerializeField] protected DropdownMenu _dropdownMenu;

        public void Update()
        {
            if (EngineTick != null)
            {
                // Unity calls Update every frame; Time.deltaTime is the number of seconds since
                // the last frame.
                EngineTick(Time.deltaTime);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        // Called from animator
        public void FireAnimatorEvent(AnimatorEventType evt)
        {
            // Any value other than AnimationComplete throws ArgumentOutOfRangeException.
            // Subscribers are raised only when at least one exists.
            switch (evt)
            {
                case AnimatorEventType.AnimationComplete:
                    if (AnimationComplete != null)
                    {
                        AnimationComplete();
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("evt", evt, null);
            }
        }
    }
}
