// Stand-in for the Unity engine: sprites, animator, particles, audio and camera, without rendering or sound.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A sprite's flip, colour and visibility; nothing is drawn.
    /// </summary>
    public class SpriteRenderer : Behaviour {

        public bool flipX;
        public Color color;
    }

    /// <summary>
    /// Keeps bools; a trigger that the host binds in events calls that method on the object's
    /// behaviours a moment later, as a clip's animation event would.
    /// </summary>
    public class Animator : Behaviour {

        public Dictionary<string, bool> bools;
        public Dictionary<string, string> events = new Dictionary<string, string>();

        public void SetBool(string name, bool value)
        {
            if (bools == null) { bools = new Dictionary<string, bool>(); }
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools != null && bools.TryGetValue(name, out value) && value;
        }

        public void SetTrigger(string name)
        {
            string methodName;
            if (events.TryGetValue(name, out methodName)) { Application.StartRoutine(this, name, AnimationEvent(methodName)); }
        }

        IEnumerator AnimationEvent(string methodName)
        {
            yield return new WaitForSeconds(.1f);
            gameObject.SendMessage(methodName);
        }
    }

    /// <summary>
    /// Plays for duration seconds from its first look.
    /// </summary>
    public class ParticleSystem : Component {

        public float duration;
        private float end = -1;

        public bool isPlaying
        {
            get
            {
                if (end < 0) { end = Time.time + duration; }
                return Time.time < end;
            }
        }
    }

    /// <summary>
    /// A named placeholder for a sound.
    /// </summary>
    public class AudioClip : Object {
    }

    /// <summary>
    /// Prints each sound it plays with its volume.
    /// </summary>
    public class AudioSource : Behaviour {

        public AudioClip clip;
        public float volume = 1;

        public void PlayOneShot(AudioClip clip)
        {
            Application.Print($"sound {clip.name} {gameObject.name} {volume:F2}");
        }
    }

    /// <summary>
    /// An orthographic camera with a 16:9 view.
    /// </summary>
    public class Camera : Behaviour {

        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                GameObject found = GameObject.FindGameObjectWithTag("MainCamera");
                return found == null ? null : found.GetComponent<Camera>();
            }
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3((position.x - .5f) * orthographicSize * 32 / 9, (position.y - .5f) * orthographicSize * 2, position.z);
        }
    }
}
