/*
 * A ShowPopup whose prefab carries a Hint component; on entry it places the popup as the base
 * does, then gives the hint this state's text.
 */
namespace com.telrania.zonk.king.ftue
{
    using com.telrania.zonk.king.view.common;
    using UnityEngine;

    public class ShowHint : ShowPopup
    {
        [SerializeField] private string _text;

        public string Text
        {
            get { return _text; }
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, stateInfo, layerIndex);
            Instance.GetComponent<Hint>().Setup(_text);
        }
    }
}
