// Stand-in for Unity's UI, EventSystems and SceneManagement modules (not rebuilt), with only the
// members that the scripts in src/ and the start in example/ call.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {

    public class Image : Component {
        public Sprite sprite;
    }

    // onClick is wired by the start, as the inspector would.
    public class Button : MonoBehaviour {
        public Action onClick;

        public Image image => GetComponent<Image>();

        public void OnPointerClick(EventSystems.PointerEventData eventData) => onClick?.Invoke();
    }
}

namespace UnityEngine.EventSystems {

    public class PointerEventData {
        public Vector2 position;
    }

    public interface IBeginDragHandler {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement {

    public static class SceneManager {
        // The stand-in's own: the build settings, each scene's name and the start's code that builds it.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pending;

        // The scene loads at the next frame.
        public static void LoadScene(string sceneName) {
            if (scenes.ContainsKey(sceneName)) {
                pending = sceneName;
            } else {
                Debug.Log("Scene '" + sceneName + "' couldn't be loaded: it is not in the build settings");
            }
        }

        internal static void LoadPending() {
            if (pending != null) {
                string name = pending;
                pending = null;
                GameObject.Unload(GameObject.live);
                scenes[name]();
            }
        }
    }
}
