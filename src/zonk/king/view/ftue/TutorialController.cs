/*
 * Base tutorial view with a name, a counted screen lock and checkpoint hooks. SaveCheckpoint
 * raises CheckpointReached with an animator state hash for a listener to store. LoadCheckpoint
 * plays that state on the attached Animator, and Complete raises Completed.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.zonk.king.view.ftue
{
    [RequireComponent(typeof(Animator))]
    public class TutorialController : View, ITutorialController
    {
        [SerializeField]
        private GameObject _screenLock;
        [SerializeField]
        private string _name;

        public event Action Completed;
        public event Action<int> CheckpointReached;
        public string Name
        {
            get { return _name; }
        }

        private Animator _animator;

        /// <summary>
        /// Counts LockScreen calls not yet matched by UnlockScreen. After Lock, Lock, Unlock the
        /// count is 1 and the lock object stays shown; the second Unlock hides it.
        /// </summary>
        private int _screenLockUseCount;


        protected override void Awake()
        {
            base.Awake();
            _animator = GetComponent<Animator>();
        }

        public void LockScreen()
        {
            _screenLockUseCount++;
            if (_screenLockUseCount > 0)
            {
                _screenLock.SetActive(true);
            }
        }

        public void UnlockScreen()
        {
            _screenLockUseCount--;
            // The lock object is hidden only when the count comes back to exactly 0.
            if (_screenLockUseCount == 0)
            {
                _screenLock.SetActive(false);
            }
        }

        public void SaveCheckpoint(int stateNameHash)
        {
            if (CheckpointReached != null)
            {
                CheckpointReached(stateNameHash);
            }
        }

        public void LoadCheckpoint(int stateNameHash)
        {
            // Jumps the animator straight to the state whose name hash was saved.
            _animator.Play(stateNameHash);
        }

        public void Complete()
        {
            if (Completed != null)
            {
                Completed();
            }
        }
    }
}
