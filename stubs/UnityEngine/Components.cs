// Stand-in for Unity's engine: built-in components (camera, canvas, audio, animator, renderers, colliders).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        const float OrthographicSize = 5f;

        /// <summary>The scene's camera; an empty scene gets the default one (at z = -10) on first use.</summary>
        public static Camera main
        {
            get
            {
                if (current != null && current.isActiveAndEnabled) return current;
                foreach (Camera c in Engine.FindAll<Camera>())
                    if (c.enabled) return current = c;
                // With no enabled camera one is created in this stub; Unity's Camera.main gives
                // null when no enabled camera is tagged MainCamera.
                GameObject go = new GameObject("Main Camera");
                go.transform.position = new Vector3(0, 0, -10);
                return current = go.AddComponent<Camera>();
            }
        }
        static Camera current;

        /// <summary>Orthographic, 5 units from the centre to the top of the screen.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float k = Screen.height / (2f * OrthographicSize);
            return new Vector3((p.x - c.x) * k + Screen.width / 2f, (p.y - c.y) * k + Screen.height / 2f, p.z - c.z);
        }
    }

    public sealed class Canvas : Behaviour { }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public sealed class AudioListener : Behaviour { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Only a flag: no sound plays, and isPlaying stays true until Stop, unlike Unity once a
        /// non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetInteger(string name, int value) => parameters[name] = value;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Collider2D : Behaviour { }

    public sealed class BoxCollider2D : Collider2D { }
}
