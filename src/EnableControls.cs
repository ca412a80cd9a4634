/*
 * On entering an animator state, sets whether the save and roll buttons of the first ControlsBar
 * found in the scene can be pressed, using this state's flags, and shakes the table cup if asked.
 */
using com.telrania.zonk.king.view.gameplay.components;
using UnityEngine;
using UnityEngine.UI;

public class EnableControls : StateMachineBehaviour
{
    [SerializeField] private bool _saveButton;
    [SerializeField] private bool _rollButton;
    [SerializeField] private bool _shakeCup;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var controlsBar = FindObjectOfType<ControlsBar>();
        controlsBar.ButtonSave.interactable = _saveButton;
        controlsBar.ButtonRoll.interactable = _rollButton;
        if (_shakeCup)
        {
            FindObjectOfType<TableView>().ShakeCup();
        }
    }
}
