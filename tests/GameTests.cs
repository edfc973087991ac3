/*
 * Drives a Game through text commands (clicks, taps, drags, keys, mouse releases and runs of
 * frames) and checks the result by reading world positions by object name, the outfit from the
 * names of live clones, and messages from everything written to the console. Each test makes a
 * fresh Game. Play also clicks play-btn, so the Game scene is loaded before the test's own
 * commands run. The live objects, input and console redirect are all static, so the assembly
 * attribute below runs the tests one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job is played through the start's scenes, frame loop and commands, as a user would.
public class GameTests {
    /// <summary>
    /// xUnit builds a new GameTests for each test, so this writer and the constructor's Console
    /// redirect give every test a log that starts empty.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    Game game;

    public GameTests() {
        Console.SetOut(log);
    }

    // Starts the game and enters the dressing room.
    void Play(bool debug = false) {
        game = new Game(debug);
        Run("click play-btn");
    }

    void Run(params string[] commands) {
        foreach (string command in commands) {
            game.Command(command);
        }
    }

    /// <summary>
    /// The 100 frames let the tap play out before the next command, so assertions after a Wear see
    /// the settled state.
    /// </summary>
    void Wear(string item) => Run("tap " + item, "frames 100");

    /// <summary>
    /// Each WriteLine ends in a newline, so the last element is an empty string; assertions only
    /// search for matching lines.
    /// </summary>
    string[] Lines() => log.ToString().Split(Environment.NewLine);

    /// <summary>
    /// Find gives null for a name with no live object, so Pos then throws NullReferenceException.
    /// </summary>
    static Vector3 Pos(string name) => GameObject.Find(name).transform.position;

    // The garments worn or on their way, by shelf item.
    static string Outfit() => string.Join(" ", UnityEngine.Object.FindObjectsOfType<GameObject>()
        .Where(g => g.name.EndsWith("(Clone)") && g.GetComponent<Draggable>()).Select(g => g.name.Replace("(Clone)", "")));

    // The menu pages' world x, country-1 first.
    static float[] PagesX() => new[] { "country-1", "country-2", "country-3" }.Select(n => Pos(n).x).ToArray();

    /// <summary>
    /// Sprite names follow creation order, and the "-on" suffix marks the selected page button, as
    /// the assertions show.
    /// </summary>
    static string Sprites() => string.Join(" ", GameObject.FindGameObjectsWithTag("Button").Select(b => b.GetComponent<UnityEngine.UI.Image>().sprite.name));

    [Fact]
    public void TapPutsCopyOnDollAtItsTypeDepth() {
        Play();
        Run("tap top-1", "frames 60");
        Assert.Contains("scene Game loaded", Lines());
        // Vector3 has no == or Equals of its own, so Assert.Equal compares the three floats
        // exactly; after 60 frames the copy has fully arrived.
        Assert.Equal(new Vector3(-300, 50, 10), Pos("top-1(Clone)"));
    }

    // The drop test at DragDrop.distance from the garment's place (-300, 50) or (-300, -150),
    // screen pixels (340, 410) and (340, 210).
    [Fact]
    public void DropWithinDistanceSnapsBeyondFliesBack() {
        Play();
        float distance = GameObject.Find("bg_script").GetComponent<DragDrop>().distance;
        // top-1 is dropped exactly distance pixels right of its place and must snap, while jeans-1
        // is dropped one pixel further and must fly back. If distance were 50, the drops would be
        // at x 390 and 391.
        Run($"drag top-1 {340 + distance} 410", $"drag jeans-1 {341 + distance} 210", "frames 100");
        Assert.Equal(new Vector3(-300, 50, 10), Pos("top-1(Clone)"));
        Assert.Equal("top-1", Outfit());
        Assert.Equal(0, Pos("jeans-1").z);
    }

    [Fact]
    public void TapWornCopySendsItBack() {
        Play();
        Wear("top-1");
        // The copy is tapped by its own clone name. After it goes back, the shelf item is at z 0
        // again.
        Wear("top-1(Clone)");
        Assert.Equal("", Outfit());
        Assert.Equal(0, Pos("top-1").z);
    }

    [Fact]
    public void OutfitRules() {
        // Only one hair is kept. A skirt and jeans replace each other, a dress replaces both a top
        // and a bottom, and a top or a bottom replaces a dress. Outfit lists copies in creation
        // order.
        Play();
        Wear("hair-1");
        Wear("hair-2");
        Assert.Equal("hair-2", Outfit());
        Wear("jeans-1");
        Wear("skirt-1");
        Assert.Equal("hair-2 skirt-1", Outfit());
        Wear("jeans-1");
        Assert.Equal("hair-2 jeans-1", Outfit());
        Wear("top-1");
        Wear("dress-1");
        Assert.Equal("hair-2 dress-1", Outfit());
        Wear("skirt-1");
        Assert.Equal("hair-2 skirt-1", Outfit());
        Wear("dress-1");
        Wear("top-1");
        Assert.Equal("hair-2 top-1", Outfit());
        Wear("dress-1");
        Wear("jeans-1");
        Assert.Equal("hair-2 jeans-1", Outfit());
    }

    [Fact]
    public void ResetSendsEveryCopyBack() {
        Play();
        Wear("hair-1");
        Wear("top-1");
        // One click of reset-btn clears both copies.
        Run("click reset-btn", "frames 100");
        Assert.Equal("", Outfit());
    }

    [Fact]
    public void DebugModePlacesByHand() {
        // In debug mode the copy dropped at its place sits at y 50, and the arrow key raises it.
        // LeftShift then logs its coordinates, and 100 frames later the outfit is empty.
        Play(true);
        Run("drag top-1 340 410", "frames 30");
        Assert.Equal(50, Pos("top-1(Clone)").y);
        Run("key UpArrow 10");
        Assert.True(Pos("top-1(Clone)").y > 50);
        Run("key LeftShift", "frames 100");
        Assert.Contains(Lines(), l => l.StartsWith("top-1(Clone) Координаты: (-600.00, 5"));
        Assert.Equal("", Outfit());
        // A second drag logs a second coordinates line, but the tap that follows wears top-1 as
        // usual.
        Run("drag top-1 340 410", "tap top-1", "frames 100");
        Assert.Equal(2, Lines().Count(l => l.StartsWith("top-1(Clone) Координаты")));
        Assert.Equal("top-1", Outfit());
    }

    [Fact]
    public void PageButtonSwapsPagesAndSprites() {
        Play();
        Assert.Equal("menu-btn-1-on menu-btn-2 menu-btn-3", Sprites());
        // InRange rather than Equal because the pages ease toward their targets: after 200 frames
        // List-1 is within 0.1 of 1000 and List-2 within 0.1 of 300.
        Run("click menu-btn-2", "frames 200");
        Assert.InRange(Pos("List-1").x, 999.9f, 1000);
        Assert.InRange(Pos("List-2").x, 300, 300.1f);
        Assert.Equal("menu-btn-1 menu-btn-2-on menu-btn-3", Sprites());
        Vector3 shown = Pos("List-2");
        // Clicking the page button that is already selected leaves List-2 exactly where it was.
        Run("click menu-btn-2", "frames 10");
        Assert.Equal(shown, Pos("List-2"));
    }

    [Fact]
    public void AutoScrollPlaysOnlyOnFirstLoad() {
        // A fresh launch: the intro's flag is static.
        typeof(ChangeSlider).GetField("first_start", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        Play();
        // On the first entry the autoscroll object starts above y 200 and eases into 0 to 10
        // within 100 frames. On the second entry it is at 0 at once.
        Assert.True(Pos("autoscroll").y > 200);
        Run("frames 100");
        Assert.InRange(Pos("autoscroll").y, 0, 10);
        Run("click back-btn", "click play-btn");
        Assert.Equal(0, Pos("autoscroll").y);
    }

    [Fact]
    public void BackgroundPickerOpensAndCloses() {
        Play();
        // After opening, a button-0 release at screen x 700 leaves Buttom near 800 and ChangeBG
        // near 790. A release at x 100 then brings ChangeBG to 800, Buttom to 560 and Group to
        // -560.
        Run("click bg-btn", "frames 200", "release 700 360", "frames 10");
        Assert.InRange(Pos("Buttom").x, 799, 801);
        Assert.InRange(Pos("ChangeBG").x, 789.9f, 790.5f);
        Run("release 100 360", "frames 300");
        Assert.InRange(Pos("ChangeBG").x, 799.9f, 800);
        Assert.InRange(Pos("Buttom").x, 560, 560.5f);
        Assert.InRange(Pos("Group").x, -560, -559.5f);
    }

    [Fact]
    public void BackShowsInterstitialAndLoadsMenu() {
        Play();
        Run("click back-btn");
        Assert.True(GameObject.Find("play-btn"));
        // SceneManager applies a requested load only at the next frame, so one frame runs before
        // the check. The totals count the launch as the first menu load: two ads and three loads.
        Run("click play-btn", "key Escape", "frames 1");
        Assert.True(GameObject.Find("play-btn"));
        Assert.Equal(2, Lines().Count(l => l.StartsWith("interstitial ad shown")));
        Assert.Equal(3, Lines().Count(l => l == "scene Main Menu loaded"));
    }

    [Fact]
    public void EscapeOnMenuQuits() {
        game = new Game(false);
        // Command returns false for Escape on the menu.
        Assert.False(game.Command("key Escape"));
    }

    [Fact]
    public void DraggedCountryPageKeepsNeighboursBesideIt() {
        game = new Game(false);
        Run("drag country-1 800 360", "drag country-1 900 360");
        Assert.Equal(new[] { 260f, 900, 1280 }, PagesX());
        Run("drag country-2 700 360");
        Assert.Equal(new[] { -580f, 60, 700 }, PagesX());
        // The last page has no right neighbour.
        Run("drag country-3 1000 360");
        Assert.Equal(new[] { -580f, -280, 360 }, PagesX());
        Assert.DoesNotContain(Lines(), l => l.Contains("Exception"));
        // Four drags log four Begin/End pairs in order, the last-page drag included.
        Assert.Equal(new[] { "Begin", "End", "Begin", "End", "Begin", "End", "Begin", "End" }, Lines().Where(l => l == "Begin" || l == "End"));
        Drag page = GameObject.Find("country-1").GetComponent<Drag>();
        Assert.False(page.isDragging());
        // OnBeginDrag accepts null event data and still sets the dragging flag.
        page.OnBeginDrag(null);
        Assert.True(page.isDragging());
    }

    [Fact]
    public void ScrollEasesNearestButtonToCenter() {
        game = new Game(false);
        Run("frames 60");
        // After 60 frames level-2 is near x 0, with level-1 and level-3 about 2560 to either side.
        Assert.InRange(Pos("level-2").x, 0, 5);
        Assert.InRange(Pos("level-1").x, -2580, -2540);
        Assert.InRange(Pos("level-3").x, 2540, 2580);
        // Scrolled to either end: the one neighbour goes to its slot two screen widths away.
        Transform[] levels = new[] { "level-1", "level-2", "level-3" }.Select(n => GameObject.Find(n).transform).ToArray();
        levels[0].localPosition = new Vector3(-3000, 0);
        levels[1].localPosition = new Vector3(-2500, 0);
        levels[2].localPosition = new Vector3(100, 0);
        // Starting at -2500, level-2 settles within 1 of -2560 with no exception logged. The
        // mirrored layout below puts it at +2560.
        Run("frames 120");
        Assert.InRange(levels[1].localPosition.x, -2561, -2559);
        Assert.DoesNotContain(Lines(), l => l.Contains("Exception"));
        levels[0].localPosition = new Vector3(-100, 0);
        levels[1].localPosition = new Vector3(500, 0);
        levels[2].localPosition = new Vector3(3000, 0);
        Run("frames 120");
        Assert.InRange(levels[1].localPosition.x, 2559, 2561);
    }

    [Fact]
    public void ChangeSlIgnoresMissingPageAndSecondHalfOfSwap() {
        Play();
        // A page id with no page logs the error and leaves List-1 at x 300.
        Camera.main.GetComponent<ChangeSlider>().ChangeSl(3);
        Run("frames 10");
        Assert.Contains("ERROR: Слайдер с id = 3 не найден!", Lines());
        Assert.Equal(300, Pos("List-1").x);
        // menu-btn-3 is clicked 80 frames into the swap to page 2. Page 2 still ends shown, List-3
        // stays at 1000, and page 2's sprite stays on.
        Run("click menu-btn-2", "frames 80", "click menu-btn-3", "frames 200");
        Assert.InRange(Pos("List-2").x, 300, 300.1f);
        Assert.Equal(1000, Pos("List-3").x);
        Assert.Equal("menu-btn-1 menu-btn-2-on menu-btn-3", Sprites());
    }

    [Fact]
    public void PickerDoesNotOpenDuringPageSwap() {
        Play();
        // Both clicks come before any frame runs, and Buttom stays exactly at 560.
        Run("click menu-btn-2", "click bg-btn", "frames 200");
        Assert.Equal(560, Pos("Buttom").x);
    }
}
