// Plain stand-in for the Unity engine: animator state, an orthographic camera on a fixed screen,
// sounds written to standard output as "sound: NAME", scene names, UI images and TextMesh Pro labels.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        string state = "";
        Dictionary<string, float> floats = new Dictionary<string, float>();
        public void Play(string stateName) => state = stateName;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = state };
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public bool IsName(string name) => this.name == name;
    }

    /// <summary>Orthographic, on a 1920 by 1080 screen.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// Here any Camera counts; Unity's Camera.main takes only an enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixels = 1080 / (2 * orthographicSize);
            Vector3 p = position - transform.position;
            return new Vector3(960 + p.x * pixels, 540 + p.y * pixels, p.z);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => System.Console.WriteLine("sound: " + clip.name);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static string active = "";
        /// <summary>
        /// The name changes at once here, while Unity finishes the load in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName) => active = sceneName;
        public static Scene GetActiveScene() => new Scene { name = active };
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour { }
}

namespace TMPro
{
    using UnityEngine;

    public class TextMeshProUGUI : Behaviour
    {
        public string text;
        public RectTransform rectTransform => (RectTransform)transform;
    }
}
