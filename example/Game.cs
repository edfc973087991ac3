// The start: does the engine's part for the scripts in src/ on the Unity stand-in in stubs/. It
// builds the two scenes in code, runs frames at 60 a second on a 1280 x 720 Android screen, and
// reads the user's commands from standard input, one a line (see README.md).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game {
    /// <summary>
    /// Set only by the Application.quitting handler registered in the constructor; once true,
    /// Frames stops running frames and Command returns false.
    /// </summary>
    bool quit;

    public static void Main(string[] args) {
        Game game = new Game(args.Contains("--debug"));
        string line;
        // The loop ends at end of input, when ReadLine returns null, or after the command that
        // made the game quit.
        while ((line = Console.ReadLine()) != null && game.Command(line)) {
        }
        Console.WriteLine("quit");
    }

    // debug ticks DragDrop's debug box in "Game".
    public Game(bool debug) {
        // Screen must be set before any scene is built, because BuildMainMenu reads Screen.width
        // and MakeCamera reads Screen.height.
        Time.deltaTime = 1f / 60;
        Screen.width = 1280;
        Screen.height = 720;
        Application.platform = RuntimePlatform.Android;
        Application.quitting += () => quit = true;
        // Both scenes are registered before LoadScene is called, since LoadScene only accepts
        // names already in SceneManager.scenes and otherwise just logs.
        Scene("Main Menu", BuildMainMenu);
        Scene("Game", () => BuildGame(debug));
        SceneManager.LoadScene("Main Menu");
        // LoadScene only marks the scene as pending, so one frame is run here and the Main Menu
        // exists before the first command is read.
        Frames(1);
    }

    static void Scene(string name, Action build) {
        SceneManager.scenes[name] = () => {
            build();
            Console.WriteLine("scene " + name + " loaded");
        };
    }

    // Runs one command; false once the game has quit.
    public bool Command(string line) {
        // Repeated spaces give no empty words, so a blank line yields no words and is ignored.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Looked up for every command with a second word, even "frames 10", but only click, tap
        // and drag use it.
        GameObject target = w.Length > 1 ? GameObject.Find(w[1]) : null;
        float x = 0, y = 0;
        int count = 1;
        if (w.Length == 0) {
            return !quit;
        } else if (!target && w.Length > 1 && (w[0] == "click" || w[0] == "tap" || w[0] == "drag")) {
            Console.WriteLine("no object " + w[1]);
        } else if (w[0] == "frames" && w.Length == 2 && int.TryParse(w[1], out count)) {
            Frames(count);
        } else if (w[0] == "click" && target?.GetComponent<Button>()) {
            target.SendMessage("OnPointerClick", new PointerEventData());
            Frames(1);
        } else if (w[0] == "tap" && target) {
            target.SendMessage("OnMouseDown");
            Frames(1);
        } else if (w[0] == "drag" && w.Length == 4 && float.TryParse(w[2], out x) && float.TryParse(w[3], out y)) {
            // As in Unity, the press comes first.
            PointerEventData data = new PointerEventData { position = new Vector2(x, y) };
            // The same data, holding x and y, goes to all four handlers, with one frame after
            // each, so a drag takes four frames.
            foreach (string handler in new[] { "OnMouseDown", "OnBeginDrag", "OnDrag", "OnEndDrag" }) {
                target.SendMessage(handler, data);
                Frames(1);
            }
        } else if (w[0] == "key" && w.Length > 1 && Enum.TryParse(w[1], out KeyCode key) && (w.Length == 2 || int.TryParse(w[2], out count))) {
            // Held for count frames, pressed down on the first.
            Input.heldKey = key;
            // With "key UpArrow 3", frame 1 sees the key go down and frames 2 and 3 see it only
            // held. With no count given, count stays 1.
            Input.keyWentDown = true;
            for (int i = 0; i < count; i++) {
                Frames(1);
                Input.keyWentDown = false;
            }
            // Cleared even for a count of 0, when no frame runs.
            Input.heldKey = null;
        } else if (w[0] == "release" && w.Length == 3 && float.TryParse(w[1], out x) && float.TryParse(w[2], out y)) {
            // The button-up flag is true for exactly one frame, at this position.
            Input.mousePosition = new Vector3(x, y);
            Input.mouseButtonUp = true;
            Frames(1);
            Input.mouseButtonUp = false;
        } else if (w[0] == "show" && w.Length == 2) {
            // Matches by name or tag, so "show hair" lists both hair-1 and hair-2.
            foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == w[1] || g.tag == w[1])) {
                Image image = g.GetComponent<Image>();
                Console.WriteLine(g.name + " " + g.transform.position + " local " + g.transform.localPosition + (image ? " sprite " + image.sprite.name : ""));
            }
        } else {
            Console.WriteLine("unknown command: " + line);
        }
        return !quit;
    }

    void Frames(int n) {
        for (int i = 0; i < n && !quit; i++) {
            PlayerLoop.RunFrame();
        }
    }

    // A UI object under parent at local x, y.
    static GameObject Make(string name, GameObject parent, float x, float y, string tag, params Type[] components) {
        // RectTransform is put first, so every UI object gets one ahead of the requested
        // components.
        GameObject go = new GameObject(name, components.Prepend(typeof(RectTransform)).ToArray());
        go.tag = tag;
        // A null parent leaves the object at the root. The localPosition set next then places it
        // relative to its parent.
        go.transform.SetParent(parent?.transform, false);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    // A button with an Image whose sprite is named after it.
    static Button MakeButton(string name, GameObject parent, float x, float y, string tag, Action onClick) {
        GameObject go = Make(name, parent, x, y, tag, typeof(Image), typeof(Button));
        go.GetComponent<Image>().sprite = new Sprite { name = name };
        go.GetComponent<Button>().onClick = onClick;
        return go.GetComponent<Button>();
    }

    // The camera at the origin, one world unit a pixel.
    static GameObject MakeCamera() {
        GameObject camera = new GameObject("Main Camera", typeof(Camera));
        camera.tag = "MainCamera";
        // With a height of 720 this is 360, half the screen's height in world units.
        camera.GetComponent<Camera>().orthographicSize = Screen.height / 2;
        return camera;
    }

    static void BuildMainMenu() {
        MakeCamera();
        GameObject canvas = Make("Canvas", null, 0, 0, "Untagged");
        LoadScene loader = Make("menu_script", canvas, 0, 0, "Untagged", typeof(LoadScene)).GetComponent<LoadScene>();
        MakeButton("play-btn", canvas, 0, -250, "Untagged", () => loader.LoadLevel("Game"));
        for (int i = 0; i < 3; i++) {
            // Integer arithmetic puts the countries at x 0, 640 and 1280.
            Make("country-" + (i + 1), canvas, i * Screen.width / 2, 0, "MenuCountry", typeof(Drag));
        }
        // The middle button is the nearest to center.
        HorizontScroll scroll = Make("scroll", canvas, 0, 150, "Untagged", typeof(HorizontScroll)).GetComponent<HorizontScroll>();
        scroll.center = Make("center", scroll.gameObject, 0, 0, "Untagged").GetComponent<RectTransform>();
        // The buttons sit at x -2000, 300 and 2000 relative to scroll, and none has an onClick
        // action.
        scroll.bttn = new[] { -2000, 300, 2000 }.Select((x, i) => MakeButton("level-" + (i + 1), scroll.gameObject, x, 0, "Untagged", null)).ToArray();
    }

    // The dressing room. The garment groups that DragDrop clones from "GroupClothes" end up at twice
    // its position, here List-1's place, so a garment's position is local to List-1's place.
    static void BuildGame(bool debug) {
        ChangeSlider slider = MakeCamera().AddComponent<ChangeSlider>();
        // ChangeSlider gets five sprites, menu-btn-1-on through menu-btn-5-on.
        slider.img = Enumerable.Range(1, 5).Select(i => new Sprite { name = "menu-btn-" + i + "-on" }).ToArray();
        DragDrop dragDrop = new GameObject("bg_script", typeof(DragDrop), typeof(EventButton)).GetComponent<DragDrop>();
        dragDrop.debug = debug;

        GameObject canvas = Make("Canvas", null, 0, 0, "Untagged");
        Make("girl", canvas, -300, 0, "Untagged");
        Make("GroupClothes", canvas, 150, 0, "Untagged");
        GameObject autoscroll = Make("autoscroll", canvas, 0, 0, "Untagged");
        // List-1 is at x 300, while List-2 and List-3 both sit at 1000. All three are tagged
        // Slider.
        GameObject[] lists = Enumerable.Range(1, 3).Select(i => Make("List-" + i, autoscroll, i == 1 ? 300 : 1000, 0, "Slider")).ToArray();
        string[] items = { "hair-1", "hair-2", "top-1", "dress-1", "jeans-1", "skirt-1" };
        float[] placeY = { 200, 200, 50, 0, -150, -120 };
        for (int i = 0; i < items.Length; i++) {
            // The garments form two columns at x -100 and 100 and three rows at y 250, 70 and
            // -110. The tag is the part before the dash, such as hair or jeans.
            GameObject item = Make(items[i], lists[0], i % 2 * 200 - 100, 250 - i / 2 * 180, items[i].Split('-')[0], typeof(Draggable));
            // For example, hair-1 gets (-600, 200) and skirt-1 gets (-600, -120).
            item.GetComponent<Draggable>().position = new Vector2(-600, placeY[i]);
        }

        Make("Group", canvas, -560, 300, "Untagged");
        GameObject system = Make("System", canvas, 560, 300, "Untagged");
        GameObject buttom = Make("Buttom", canvas, 560, -300, "Untagged");
        Make("ChangeBG", canvas, 800, 0, "Untagged");
        for (int i = 0; i < 3; i++) {
            // The copy gives each lambda its own index. Capturing i would make every button call
            // ChangeSl(3).
            int id = i;
            // The buttons sit at x -120, -60 and 0 under Buttom.
            MakeButton("menu-btn-" + (i + 1), buttom, i * 60 - 120, 0, "Button", () => slider.ChangeSl(id));
        }
        MakeButton("bg-btn", system, -120, 0, "Untagged", slider.ChangeBgShow);
        MakeButton("back-btn", system, -60, 0, "Untagged", slider.BackMainMenu);
        // Reset calls DragDrop's ResetClothes on the bg_script object built above.
        MakeButton("reset-btn", system, 0, 0, "Untagged", dragDrop.ResetClothes);
    }
}
