// Stand-in for the Unity engine: animation, audio, camera, canvas and physics components that hold their values; nothing is drawn or simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class ScriptableObject : Object
    {
    }

    public struct AnimatorStateInfo
    {
        public int shortNameHash { get; internal set; }

        /// <summary>States have no clips here: each lasts one second.</summary>
        public float length { get { return 1f; } }
    }

    /// <summary>Holds parameters and the state Play asks for; no controller is evaluated. A trigger makes the next frame a transition.</summary>
    public sealed class Animator : Behaviour
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private readonly HashSet<string> _triggers = new HashSet<string>();
        private int _transitionFrame = -1;
        private int _state;
        [SerializeField] private float m_Speed = 1f;

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        public bool isInitialized { get { return isActiveAndEnabled; } }

        public void SetTrigger(string name)
        {
            _triggers.Add(name);
            _transitionFrame = Time.frameCount + 1;
        }

        public void ResetTrigger(string name)
        {
            if (_triggers.Remove(name) && _triggers.Count == 0)
            {
                _transitionFrame = -1;
            }
        }

        public void SetBool(string name, bool value)
        {
            _parameters[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            _parameters[name] = value;
        }

        /// <summary>
        /// The layer index is ignored; Unity answers per layer.
        /// </summary>
        public bool IsInTransition(int layerIndex)
        {
            return isActiveAndEnabled && Time.frameCount == _transitionFrame;
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        /// <summary>
        /// The layer and normalizedTime are ignored, where Unity uses them to pick the layer and
        /// start point; only the state's hash is kept.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            Play(StringToHash(stateName));
        }

        public void Play(int stateNameHash)
        {
            _state = stateNameHash;
        }

        public void SetTime(double time)
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { shortNameHash = _state };
        }

        private static int StringToHash(string name)
        {
            unchecked
            {
                var hash = (int)2166136261;
                foreach (var c in name)
                {
                    hash = (hash ^ c) * 16777619;
                }
                return hash;
            }
        }
    }

    /// <summary>Base of the scripts on animator states; with no controller, nothing calls them but their callers.</summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, Experimental.Director.AnimatorControllerPlayable controller)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public sealed class Animation : Behaviour
    {
        internal bool _playing;

        public bool Play()
        {
            _playing = isActiveAndEnabled;
            return _playing;
        }

        /// <summary>There is no clip time to reset: playing starts over at the next Play.</summary>
        public void Rewind()
        {
        }
    }

    /// <summary>The curve from (0, 0) to (1, 1): the stand-in keeps no keys.</summary>
    [Serializable]
    public class AnimationCurve
    {
        public float Evaluate(float time)
        {
            return Mathf.Clamp01(time);
        }
    }

    /// <summary>No sound is made: nothing is ever playing.</summary>
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private bool m_Mute;

        public bool mute
        {
            get { return m_Mute; }
            set { m_Mute = value; }
        }

        public bool isPlaying { get { return false; } }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public enum ScreenOrientation
    {
    }

    public struct LayerMask
    {
        private static readonly string[] _builtin = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        /// <summary>The built-in layers only; -1 for any other name.</summary>
        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(_builtin, layerName);
        }
    }

    /// <summary>An orthographic camera looking along its forward axis; viewport (0, 0)-(1, 1) covers 2 * orthographicSize in height.</summary>
    public sealed class Camera : Behaviour
    {
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private int m_CullingMask = -1;

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        /// <summary>
        /// No setter, unlike Unity's Camera, whose culling mask can be assigned.
        /// </summary>
        public int cullingMask
        {
            get { return m_CullingMask; }
        }

        private Vector2 ViewSize
        {
            get { return new Vector2(2f * m_OrthographicSize * Screen.width / Screen.height, 2f * m_OrthographicSize); }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var size = ViewSize;
            return new Vector3(local.x / size.x + 0.5f, local.y / size.y + 0.5f, local.z);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            var size = ViewSize;
            var offset = new Vector3((position.x - 0.5f) * size.x, (position.y - 0.5f) * size.y, 0f);
            return new Ray(transform.position + transform.rotation * offset, transform.rotation * Vector3.forward);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var size = ViewSize;
            var offset = new Vector3((position.x / Screen.width - 0.5f) * size.x, (position.y / Screen.height - 0.5f) * size.y, position.z);
            return transform.position + transform.rotation * offset;
        }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }

        public bool isRootCanvas
        {
            get { return transform.parent == null || transform.parent.GetComponentsInParent<Canvas>(true).Length == 0; }
        }
    }

    public struct Ray
    {
        /// <summary>
        /// The arguments are dropped, so the ray holds no origin or direction, unlike Unity's Ray,
        /// which keeps both.
        /// </summary>
        public Ray(Vector3 origin, Vector3 direction)
        {
        }
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>The stand-in has no 3D colliders, so a ray hits nothing.</summary>
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return new RaycastHit[0];
        }
    }

    public static class Physics2D
    {
        /// <summary>The active box colliders whose box, centred on their position, holds the point.</summary>
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            return Object.FindObjectsOfType<BoxCollider2D>()
                .Where(c => c.isActiveAndEnabled && c.Contains(point))
                .Cast<Collider2D>()
                .ToArray();
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_Size = new Vector2(1f, 1f);

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        /// <summary>
        /// Uses only the transform position and the size, ignoring the collider's offset, rotation
        /// and scale, which Unity's overlap test takes into account.
        /// </summary>
        internal bool Contains(Vector2 point)
        {
            var center = transform.position;
            return Mathf.Abs(point.x - center.x) <= m_Size.x / 2f && Mathf.Abs(point.y - center.y) <= m_Size.y / 2f;
        }
    }

    public sealed class AreaEffector2D : Behaviour
    {
        [SerializeField] private float m_ForceMagnitude;

        public float forceMagnitude
        {
            get { return m_ForceMagnitude; }
            set { m_ForceMagnitude = value; }
        }
    }

    public sealed class ConstantForce : Behaviour
    {
        [SerializeField] private Vector3 m_Force;

        public Vector3 force
        {
            get { return m_Force; }
            set { m_Force = value; }
        }
    }

    public sealed class Rigidbody : Component
    {
    }

    public struct JointLimits
    {
        public float min { get; set; }

        public float max { get; set; }
    }

    public sealed class HingeJoint : Component
    {
        [SerializeField] private Vector3 m_Anchor;
        [SerializeField] private Vector3 m_ConnectedAnchor;
        [SerializeField] private Rigidbody m_ConnectedBody;
        [SerializeField] private JointLimits m_Limits;

        public Vector3 anchor
        {
            get { return m_Anchor; }
            set { m_Anchor = value; }
        }

        public Vector3 connectedAnchor
        {
            get { return m_ConnectedAnchor; }
            set { m_ConnectedAnchor = value; }
        }

        public Rigidbody connectedBody
        {
            get { return m_ConnectedBody; }
            set { m_ConnectedBody = value; }
        }

        public JointLimits limits
        {
            get { return m_Limits; }
            set { m_Limits = value; }
        }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];

        public int[] triangles { get; set; } = new int[0];

        public Vector2[] uv { get; set; } = new Vector2[0];

        /// <summary>
        /// Does nothing: unlike Unity, no normals are computed from the triangles.
        /// </summary>
        public void RecalculateNormals()
        {
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        internal AudioMixerSnapshot _current;

        /// <summary>Every name is a snapshot of the stand-in mixer.</summary>
        public AudioMixerSnapshot FindSnapshot(string name)
        {
            return new AudioMixerSnapshot { name = name, _mixer = this };
        }
    }

    public class AudioMixerSnapshot : Object
    {
        internal AudioMixer _mixer;

        /// <summary>
        /// The switch is immediate: timeToReach is ignored, where Unity blends to the snapshot over
        /// that many seconds.
        /// </summary>
        public void TransitionTo(float timeToReach)
        {
            _mixer._current = this;
        }
    }
}

namespace UnityEngine.Experimental.Director
{
    public class AnimatorControllerPlayable
    {
    }
}
