/*
 * Exposes a single action that fires the serialized match-ready trigger on the serialized
 * Animator. Subclasses reach that Animator through the protected property.
 */
using com.telrania.dice.legends.view.gameplay.headtohead;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.common
{
    public class GameplayScreenAnimator : View
    {
        [SerializeField] private Animator _animator;
        [SerializeField] private string _matchReadyTrigger;

        protected Animator Animator
        {
            get { return _animator; }
        }

        public void FireMatchReady()
        {
            Animator.SetTrigger(_matchReadyTrigger);
        }
    }
}
