// Stand-in for the Unity engine's renderer, camera and audio components, with the materials, sound
// clips and placeholder shapes they use. Nothing is rendered or heard: a renderer is a unit cube
// placed by its transform, a camera projects points with a plain perspective, and an audio source
// records what it played into Host.Played.
using System;

namespace UnityEngine
{
    public class Material : Object { }

    public class AudioClip : Object { }

    public class Renderer : Component
    {
        // Replaced, never changed in place, so clones may share it.
        Material[] shared = new Material[1];

        public Material material
        {
            get { return shared[0]; }
            set
            {
                Material[] copy = (Material[])shared.Clone();
                copy[0] = value;
                shared = copy;
            }
        }

        // A copy: changes count once assigned back.
        public Material[] materials
        {
            get { return (Material[])shared.Clone(); }
            set { shared = (Material[])value.Clone(); }
        }

        // The world box around a unit cube placed, rotated and scaled by the transform.
        public Bounds bounds { get { return Physics.WorldBox(transform, Vector3.zero, Vector3.one); } }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        // Pixels from the bottom left of the screen; z is the depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float focal = 1f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            float aspect = (float)Screen.width / Screen.height;
            float x = (p.x * focal / aspect / p.z + 1f) / 2f * Screen.width;
            float y = (p.y * focal / p.z + 1f) / 2f * Screen.height;
            return new Vector3(x, y, p.z);
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;

        public void PlayOneShot(AudioClip clip)
        {
            if (!enabled || !gameObject.activeInHierarchy) return;
            Host.Played.Add(new SoundPlayed { Source = name, Clip = clip == null ? null : clip.name, Volume = volume });
        }

        // Nothing plays continuously here, so there is nothing to stop.
        public void Stop() { }
    }
}
