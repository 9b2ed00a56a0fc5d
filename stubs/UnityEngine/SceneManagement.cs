// Stands in for Unity's scene loading (UnityEngine.SceneManagement), its UI components
// (UnityEngine.UI) and the in-app purchase namespace (UnityEngine.Purchasing), which the game only names.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        // The build's scene list in build-index order, filled by the host: a name and a builder.
        public static readonly List<(string name, Action build)> scenes = new List<(string name, Action build)>();
        static int active = -1, next = -1;

        public static Scene GetActiveScene() => new Scene { buildIndex = active, name = active < 0 ? null : scenes[active].name };

        // Loads at the end of the frame; a name not in the list loads nothing.
        public static void LoadScene(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0)
                Debug.LogError("Scene '" + name + "' is not in the build's scene list; nothing loads.");
            else
                next = index;
        }

        internal static void Swap()
        {
            if (next < 0)
                return;
            active = next;
            next = -1;
            Engine.Build(scenes[active].build);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        public float normalizedValue;
    }

    public class ScrollRect : Component
    {
        public float verticalNormalizedPosition;
    }
}

namespace UnityEngine.Purchasing
{
}
