// Stand-in for Unity's UI, scene, audio mixer and Post Processing Stack modules: only what the
// scripts of src/ and the host part call.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = Color.white;
    }

    public class Dropdown : Component
    {
        public readonly List<string> options = new List<string>();
        public int value;
        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> add) => options.AddRange(add);
        public void RefreshShownValue() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    /// <summary>
    /// The host gives the build list and the code that builds a scene's objects. A load happens at
    /// the end of the frame that asks for it and destroys the old scene's objects.
    /// </summary>
    public static class SceneManager
    {
        public static string[] buildScenes = new string[0];
        public static Action<string> buildScene;
        private static Scene active;
        private static string pending;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string name) => pending = name;
        public static void LoadScene(int buildIndex) => pending = buildScenes[buildIndex];

        internal static void LoadPending()
        {
            if (pending == null) return;
            Engine.Clear();
            active = new Scene { name = pending, buildIndex = Array.IndexOf(buildScenes, pending) };
            pending = null;
            buildScene(active.name);
            Engine.levelLoaded = true;
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Only the parameters that the host exposes can be set.</summary>
    public class AudioMixer : Object
    {
        public readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name)) return false;
            exposed[name] = value;
            return true;
        }
    }
}

namespace UnityEngine.PostProcessing
{
    /// <summary>Plain data: the vignette and colour grading settings that a profile holds.</summary>
    public class PostProcessingProfile : Object
    {
        public VignetteModel vignette = new VignetteModel();
        public ColorGradingModel colorGrading = new ColorGradingModel();
    }

    public class VignetteModel
    {
        public struct Settings
        {
            public Color color;
            public float intensity;
        }

        public Settings settings;
    }

    public class ColorGradingModel
    {
        public struct CurvesSettings
        {
            public ColorGradingCurve hueVShue;
        }

        public struct Settings
        {
            public CurvesSettings curves;
        }

        public Settings settings = new Settings { curves = new CurvesSettings { hueVShue = new ColorGradingCurve() } };
    }

    public class ColorGradingCurve
    {
        public AnimationCurve curve;
    }
}
