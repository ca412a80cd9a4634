/*
 * Holds the save and roll buttons for other code to wire up, and plays an alert animation that
 * starts hidden and rewound.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.zonk.king.view.gameplay.components
{
    public class ControlsBar : View
    {
        [SerializeField] private MagicButton _buttonSave;
        [SerializeField] private Button _buttonRoll;
        [SerializeField] private Animation _alert300;

        protected override void Awake()
        {
            base.Awake();
            _alert300.Rewind();
            _alert300.gameObject.SetActive(false);
        }

        public void PlayAlert()
        {
            // Enabling first and rewinding before Play makes each call restart the alert from its
            // first frame, even while it is still playing.
            _alert300.gameObject.SetActive(true);
            _alert300.Rewind();
            _alert300.Play();
        }

        public MagicButton ButtonSave
        {
            get { return _buttonSave; }    
        }
        
        public Button ButtonRoll
        {
            get { return _buttonRoll; }
        }
  }
}
