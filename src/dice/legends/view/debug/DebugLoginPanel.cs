/*
 * View that only holds inspector-assigned UI references for debug login: a toggle prefab, server
 * and account choices, a stored-data toggle and a proceed button.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.debug
{
	public class DebugLoginPanel : View
	{
		[SerializeField] private GameObject _togglePrefab;
		[SerializeField] private ToggleGroup _serverToggleGroup;
		[SerializeField] private ToggleGroup _accountToggleGroup;
		[SerializeField] private Toggle _removeStoredData;
		[SerializeField] private Button _proceedButton;
	}
}
