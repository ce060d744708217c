// Stand-in of the Unity engine (not the engine): the components that the game's scripts use. They
// hold state; the camera converts points of an orthographic view, and the physics of Engine moves
// the bodies and reports the contacts of the colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An orthographic camera looking down z: orthographicSize is half the view's height.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); }
        }

        private Vector2 ViewSize
        {
            get { return new Vector2(2f * orthographicSize * Screen.width / Screen.height, 2f * orthographicSize); }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / ViewSize.x + 0.5f, (position.y - c.y) / ViewSize.y + 0.5f, position.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - 0.5f) * ViewSize.x, c.y + (position.y - 0.5f) * ViewSize.y, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }
    }

    public class Renderer : Component
    {
        /// <summary>
        /// True while the object's position is inside the main camera's view.
        /// </summary>
        public bool isVisible
        {
            get
            {
                Camera cam = Camera.main;
                if (cam == null) return false;
                Vector3 v = cam.WorldToViewportPoint(transform.position);
                return v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// The state played last.
        /// </summary>
        public string state;

        /// <summary>
        /// What a state's clip does that the game needs, given per state by the scene.
        /// </summary>
        public readonly Dictionary<string, Action> clips = new Dictionary<string, Action>();

        public void Play(string stateName)
        {
            state = stateName;
            if (clips.TryGetValue(stateName, out Action clip)) clip();
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// The clip of the last PlayOneShot.
        /// </summary>
        public AudioClip oneShot;

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { oneShot = clip; }
    }

    public class ParticleSystem : Component
    {
        private bool emitting;

        public EmissionModule emission { get { return new EmissionModule { system = this }; } }

        public struct EmissionModule
        {
            internal ParticleSystem system;

            public bool enabled
            {
                get { return system.emitting; }
                set { system.emitting = value; }
            }
        }
    }

    public enum ForceMode2D { Impulse }

    /// <summary>
    /// A body of mass 1.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float drag;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity = velocity + force;
        }
    }

    /// <summary>
    /// Touches another collider when their positions are closer than the sum of their radii.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }
}
