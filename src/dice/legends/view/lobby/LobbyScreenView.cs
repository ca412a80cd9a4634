/*
 * Serves as the lobby scene's root view: it builds the lobby context in Awake and starts it in
 * Start, and exposes the two inspector-assigned registries that the context binds.
 */
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.zonk.king.view.common.components;
using strange.extensions.context.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.lobby
{
    public class LobbyScreenView : ContextView
    {
        [SerializeField] private AssetRegistry _buttonViewPrefabRegistry;
        [SerializeField] private AssetRegistry _popupPrefabRegistry;
        [SerializeField] private DropdownMenu _dropdownMenu;

        public IAssetRegistry ButtonViewPrefabRegistry
        {
            get { return _buttonViewPrefabRegistry; }
        }

        public IAssetRegistry PopupPrefabRegistry
        {
            get { return _popupPrefabRegistry; }
        }

        public void Awake()
        {
            // The context reads both registry properties in its constructor, so they must already
            // be assigned in the inspector when Awake runs.
            context = new LobbyContext(this, true);
            // Sets the shared dropdown menu to its lobby, non-gameplay mode.
            _dropdownMenu.SetGameplayMode(false);
        }

        public void Start()
        {
            // Starting the context here, after every Awake in the scene has run, is what triggers
            // the START command chain.
            context.Start();
        }
    }
}
