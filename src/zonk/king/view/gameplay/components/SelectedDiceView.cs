using System;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.zonk.king.view.gameplay.components {
    /// <summary>
    /// A die set aside in the deck: shows its face, is tinted while it scores nothing, and reports
    /// clicks.
    /// </summary>
    public class SelectedDiceView : MonoBehaviour {
        [SerializeField] private Button _button;
        [SerializeField] private Image _image;
        /// <summary>Face sprites, 1 to 6.</summary>
        [SerializeField] private Sprite[] _faces;
        [SerializeField] private Color _tint;

        public event Action<SelectedDiceView> Click;

        public int Face { get; private set; }

        public bool Interactable {
            set { _button.interactable = value; }
        }

        public void Awake() {
            _button.onClick.AddListener(() => {
                if (Click != null) Click(this);
            });
        }

        public void SetFace(int face) {
            Face = face;
            _image.sprite = _faces[face - 1];
        }

        public void Tint(bool value) {
            _image.color = value ? _tint : Color.white;
        }
    }
}
