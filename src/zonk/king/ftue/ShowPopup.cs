/*
 * On entering an animator state, instantiates a prefab as the last child of the animator's
 * transform, rotates it and anchors it at one edge of that rect; exiting the state destroys it.
 */
namespace com.telrania.zonk.king.ftue
{
    using System;
    using UnityEngine;

    public class ShowPopup : StateMachineBehaviour
    {
        [SerializeField]
        private GameObject _prefab;

        [SerializeField]
        public AnchorType Anchor = AnchorType.Bottom;

        [SerializeField]
        public Vector2 Position;

        [SerializeField]
        public float Angle;

        /// <summary>
        /// Set on entry and destroyed on exit; subclasses such as ShowHint configure it after the
        /// base entry has run.
        /// </summary>
        protected GameObject Instance;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Instance = Instantiate(_prefab);
            var rectTransform = Instance.GetComponent<RectTransform>();
            rectTransform.SetParent(animator.transform, false);
            rectTransform.SetAsLastSibling();
            // Angle is in degrees around the Z axis, so 90 turns the popup a quarter turn
            // counterclockwise on screen.
            rectTransform.rotation = Quaternion.AngleAxis(Angle, Vector3.forward);
            SetAnchoredPosition(rectTransform, Anchor, Position);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Destroy(Instance);
        }

        private static void SetAnchoredPosition(RectTransform transform, AnchorType anchorType, Vector2 position)
        {
            // Both anchors share one point, so the rect does not stretch and Position is an offset
            // from that point; Top with Position (0, -50) puts the pivot 50 units below top
            // centre.
            transform.anchorMin = transform.anchorMax = GetAnchor(anchorType);
            transform.anchoredPosition = position;
        }

        private static Vector3 GetAnchor(AnchorType anchorType)
        {
            switch (anchorType)
            {
                case AnchorType.Left:
                    return new Vector2(0, 0.5F);
                case AnchorType.Top:
                    return new Vector2(0.5F, 1);
                case AnchorType.Right:
                    return new Vector2(1, 0.5F);
                case AnchorType.Bottom:
                    return new Vector2(0.5F, 0);
                default:
                    // Any value outside the four listed anchors throws.
                    throw new ArgumentOutOfRangeException("anchorType", anchorType, null); }
        }

        public enum AnchorType
        {
            Left,
            Top,
            Right,
            Bottom
        }
    }
}
