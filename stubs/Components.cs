// Stand-in for the game engine: the components that show, play or shake things. Nothing is drawn or
// heard; each keeps what it was last told, for the host to read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>Host: the state last played.</summary>
        public string state = "";
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void Play(string stateName) { state = stateName; }
        public void SetFloat(string parameterName, float value) { floats[parameterName] = value; }
        public void SetTrigger(string parameterName) { }
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
        public Material material;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying;
        /// <summary>Host: the one-shots played so far, with their volume scale.</summary>
        public readonly List<(AudioClip clip, float volume)> oneShots = new List<(AudioClip, float)>();

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1);
        public void PlayOneShot(AudioClip clip, float volumeScale) => oneShots.Add((clip, volumeScale));
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class LineRenderer : Component
    {
        public bool enabled = true;
        private readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) => positions[index];
    }

    /// <summary>Orthographic: orthographicSize world units from the centre to the top of the screen.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 8;
        public int pixelWidth = 1600;
        public int pixelHeight = 900;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = orthographicSize * 2 / pixelHeight;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - pixelWidth / 2f) * unitsPerPixel,
                centre.y + (position.y - pixelHeight / 2f) * unitsPerPixel, position.z);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public float pointLightOuterRadius;
    }
}

namespace Cinemachine
{
    public class CinemachineImpulseSource : UnityEngine.Behaviour
    {
        /// <summary>Host: how many shakes were asked for.</summary>
        public int impulses;

        public void GenerateImpulse() { impulses++; }
    }
}
