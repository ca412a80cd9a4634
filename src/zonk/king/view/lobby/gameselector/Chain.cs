/*
 * Lays out a chain of hinge-jointed links, one per child, on a straight line. The line starts at a
 * point derived from the first link's anchor and ends where anchor B's hinge attaches to the
 * chain. Each link is placed evenly along that line, every link but the last is rotated to the
 * line's angle, and every hinge gets the configured anchors and limits. ExecuteInEditMode makes
 * Start run in the editor as well, and AdjustNodes is public so the layout can be redone.
 */
using System.Linq;
using UnityEngine;

namespace com.telrania.zonk.king.view.lobby.gameselector
{
    [ExecuteInEditMode]
    public class Chain : MonoBehaviour
    {
        [SerializeField] private Rigidbody _anchorA;
        [SerializeField] private Rigidbody _anchorB;

        [SerializeField] private Vector2 _anchorPivotA;
        [SerializeField] private Vector2 _anchorPivotB;

        [SerializeField] private float _jointLimitMin;
        [SerializeField] private float _jointLimitMax;

        public void Start()
        {
            AdjustNodes();
        }

        public void AdjustNodes()
        {
            // Requires at least one child with a HingeJoint. Its negated anchor, mapped through
            // this chain's own transform, gives the start point o1.
            var first = transform.GetChild(0).GetComponent<HingeJoint>();
            var o1 = transform.localToWorldMatrix.MultiplyPoint3x4(-1 * first.anchor);

            // Requires a hinge on anchor B whose connected body is this transform or one of its
            // descendants. If none exists, First throws.
            var last = _anchorB.GetComponents<HingeJoint>()
                .First(j => j.connectedBody.transform.IsChildOf(transform));
            // The end point o2 is the negated connectedAnchor, mapped through the transform of the
            // object that holds the hinge.
            var o2 = last.transform.localToWorldMatrix.MultiplyPoint3x4(-1 * last.connectedAnchor);

            // Vector3.Angle is unsigned, so the sign is chosen by direction. For o1 = (0,0,0) and
            // o2 = (3,4,0) the angle is about 53.13 degrees and the z rotation is -53.13. If o1
            // lies to the right of o2, the rotation is positive.
            var rotation = o1.x < o2.x
                ? Quaternion.Euler(0, 0, -Vector3.Angle(Vector3.right, o2 - o1))
                : Quaternion.Euler(0, 0, Vector3.Angle(Vector3.right, o1 - o2));

            for (var i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                // Uses i divided by the count, so with 4 links they sit at 0, 0.25, 0.5 and 0.75
                // of the way, and none lands exactly on o2.
                child.position = Vector3.Lerp(o1, o2, i / (float)transform.childCount);
                var joint = child.gameObject.GetComponent<HingeJoint>();
                // The first link keeps its existing connectedAnchor, and every other link links to
                // the one before through pivot B.
                if (i != 0)
                {
                    joint.connectedAnchor = _anchorPivotB;
                }
                // The last link is left unrotated.
                if (i < transform.childCount - 1)
                {
                    child.rotation = rotation;
                }
                joint.anchor = _anchorPivotA;
                // A new JointLimits struct replaces the old limits, so any limit fields besides
                // min and max go back to their defaults.
                joint.limits = new JointLimits {min = _jointLimitMin, max = _jointLimitMax};
            }
        }
    }
}
