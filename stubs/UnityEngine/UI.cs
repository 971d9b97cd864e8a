// Stands in for the Unity engine: UI controls, pointer events and scenes.
namespace UnityEngine.UI
{
    public class Button : Component
    {
        public ButtonClickedEvent onClick { get; } = new();

        public class ButtonClickedEvent
        {
            Action listeners;

            public void AddListener(Action call) => listeners += call;
            public void Invoke() => listeners?.Invoke();
        }
    }

    public class Text : Component
    {
        public string text;
    }

    public class Image : Component { }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public record struct Scene(string name, int buildIndex);

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new();
        static Scene active;

        // The host registers the scenes in build order.
        public static void Register(string name, Action build) => scenes.Add((name, build));
        public static Scene GetActiveScene() => active;
        /// <summary>
        /// An unknown name gives index -1 and throws here, while Unity logs an error and loads
        /// nothing.
        /// </summary>
        public static void LoadScene(string sceneName) => LoadScene(scenes.FindIndex(s => s.name == sceneName));

        // Drops all roots but those kept, then builds the scene.
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var root in PlayerLoop.roots.Except(PlayerLoop.kept).ToArray()) Object.Destroy(root);
            active = new Scene(scenes[sceneBuildIndex].name, sceneBuildIndex);
            scenes[sceneBuildIndex].build();
        }
    }
}
