// The host: does the Unity player's part for the game's scripts. It makes what the scenes hold, runs
// the frames, works the controllers from the commands typed on stdin and prints what the player sees.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Rewired;
using Rewired.Integration.UnityUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// Each command is a verb followed by space-separated arguments. Player numbers are 1-based, so
    /// with two players only 1 and 2 pass the check in Run.
    /// </summary>
    public const string Usage = "commands: press P ACTION (press P -ACTION for its negative side), click BUTTON, hover BUTTON, plug P, unplug P, wait SECONDS";
    /// <summary>
    /// Each name is used three ways: as a GameData prefab, as a thumbnail sprite (name + "
    /// thumbnail", which Status prints) and as a child of the character select screen.
    /// </summary>
    static readonly string[] Characters = { "Knight", "Samurai", "Ninja" };
    /// <summary>
    /// Each entry is both the name of a stage button and a scene registered with the Level builder.
    /// </summary>
    static readonly string[] Levels = { "Dojo", "Harbour" };
    const int PlayersCount = 2;

    public static bool Quit { get; private set; }
    /// <summary>
    /// The two overlays made by Start. Settle reads their active flags, and VS is reported when
    /// both are active.
    /// </summary>
    static CanvasGroup loading, versus;
    /// <summary>
    /// These start empty and are filled only when the menu or a level scene is built. Until then
    /// Status and Announcement print "-" or "none" instead of indexing past the end.
    /// </summary>
    static RectTransform[] selectors = new RectTransform[0];
    static Image[] selections = new Image[0];
    static Button confirm;
    static Text stageName;
    static Text[] announcements = new Text[0];
    static Image title;
    /// <summary>
    /// The four lines printed for the previous frame. Settle prints only lines not found here, and
    /// Status reuses the first two (screen and scenes).
    /// </summary>
    static string[] shown;

    /// <summary>
    /// Application.Quit raises quitting, which ends both Main's loop and Settle's loop. Start sets
    /// Quit back to false for the next run.
    /// </summary>
    static Host() { Application.quitting += () => Quit = true; }

    public static void Main()
    {
        Console.WriteLine(Start());
        string line;
        // The loop stops at end of input or once the game has quit. Each command's output is
        // printed before the next line is read.
        while (!Quit && (line = Console.ReadLine()) != null) { Console.WriteLine(Run(line)); }
    }

    /// <summary>A new start: the objects kept across scenes, then the main menu scene.</summary>
    public static string Start()
    {
        Engine.Reset();
        Quit = false;
        shown = new string[0];
        // Players are rebuilt on every start, so presses and unplugs from an earlier run are
        // dropped. Each player starts with one joystick, which the stub's Down needs before it
        // reports any press.
        ReInput.players.Players.Clear();
        for (int i = 0; i < PlayersCount; i++) { ReInput.players.Players.Add(new Player(i) { controllers = { joystickCount = 1 } }); }

        new GameObject("SlideManager").AddComponent<SlideManager>();
        var data = new GameObject("GameData").AddComponent<GameData>();
        // Characters become inactive children of GameData, each carrying a MoveComponent. Because
        // they are inactive, they never appear in Status's placed list; only active copies do.
        Set(data, "characters", Characters.Select(name => Prefab(name, data)).ToArray(),
            "charactersThumbnails", Characters.Select(name => new Sprite { name = name + " thumbnail" }).ToArray(), "levels", Levels);
        new GameObject("InputHandler").AddComponent<InputHandler>();
        new GameObject("LevelsManager").AddComponent<LevelsManager>();
        var loadingManager = new GameObject("LoadingScreenManager").AddComponent<LoadingScreenManager>();
        // Both overlays start inactive with alpha 0 under the loading manager, so the overlay line
        // reads none until a load shows one.
        loading = Overlay("LoadingScreen", loadingManager);
        versus = Overlay("VSScreen", loadingManager);
        versus.gameObject.AddComponent<VSScreen>();
        Set(loadingManager, "loadingAnimation", loadingManager.gameObject.AddComponent<Animation>(), "vsScreen", versus, "loadingScreen", loading);
        var eventSystem = new GameObject("EventSystem");
        eventSystem.AddComponent<RewiredStandaloneInputModule>();
        Object.DontDestroyOnLoad(eventSystem);

        Register("MainMenu", MainMenu);
        Register("Pause", Pause);
        // Both levels share one builder, so every level scene gets the same match objects.
        foreach (var level in Levels) { Register(level, Level); }
        SceneManager.LoadSceneAsync("MainMenu", LoadSceneMode.Single);
        // The load is only requested here. Settle(0) runs at least one frame and keeps going while
        // Engine.Running is above zero, so Start's output already includes a screen line
        // (StartScreen in the tests).
        return Settle(0);
    }

    /// <summary>Runs one typed command, then the frames until no coroutine runs; returns what changed and the status.</summary>
    public static string Run(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int p = 0;
        float seconds = 0;
        // The word count is checked first: press needs 3 words, every other verb 2. An empty line
        // gives FirstOrDefault null and length 0, so it fails before words[0] is read. wait takes
        // an invariant-culture float, so "wait 0.5" sets seconds to 0.5. click and hover take any
        // name. Every other verb needs a player number from 1 to playerCount, so "plug 3" with two
        // players gives Usage, while "foo 1" passes here and is refused by the switch default.
        bool valid = words.Length == (words.FirstOrDefault() == "press" ? 3 : 2) && (words[0] == "wait"
            ? float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)
            : words[0] == "click" || words[0] == "hover" || (int.TryParse(words[1], out p) && p >= 1 && p <= ReInput.players.playerCount));
        if (!valid) { return Usage; }

        switch (words[0])
        {
            // Press marks the action as down for the next frame only, which is the first frame
            // Settle runs. The 1-based number becomes the 0-based index.
            case "press": ReInput.players.GetPlayer(p - 1).Press(words[2]); break;
            case "plug": ReInput.players.GetPlayer(p - 1).controllers.joystickCount = 1; break;
            // With no joystick, the stub's Down reports none of this player's actions, though
            // Press still records them.
            case "unplug": ReInput.players.GetPlayer(p - 1).controllers.joystickCount = 0; break;
            case "wait": break;
            case "click":
            case "hover":
                // Only buttons that are direct children of the top slide count. A button of a
                // hidden screen or of another scene is refused, and the status is appended.
                var top = PersistentSingleton<SlideManager>.Instance.PeekLast;
                var button = top ? ButtonsOf(top).FirstOrDefault(b => b.name == words[1]) : null;
                if (!button || !button.gameObject.activeInHierarchy || !button.interactable)
                { return words[1] + " is not an active, interactable button of the shown screen\n" + Status(); }
                var trigger = button.GetComponent<EventTrigger>();
                // A click calls the button's listeners directly. A hover acts only on a button
                // that carries an EventTrigger; among the buttons built here, those are the stage
                // buttons.
                if (words[0] == "click") { button.onClick.Invoke(); }
                else if (trigger) { trigger.OnSelect(null); }
                break;
            default: return Usage;
        }
        // seconds stays 0 for every verb except wait.
        return Settle(seconds);
    }

    static string Settle(float seconds)
    {
        var log = new StringBuilder();
        float start = Time.time;
        do
        {
            // Every pass advances the engine by a fixed 1/60 s step, whatever the real time.
            Engine.Frame(1 / 60f);
            var top = PersistentSingleton<SlideManager>.Instance.PeekLast;
            var now = new[] {
                "screen: " + (top ? top.name : "none"),
                "scenes: " + string.Join(", ", SceneManager.Loaded),
                "overlay: " + (versus.gameObject.activeSelf ? "VS" : loading.gameObject.activeSelf ? "loading" : "none"),
                "announcement: " + Announcement()
            };
            // Except is a set difference, so a line is printed only if none of the previous
            // frame's four lines matches it. Since each line starts with its own label, this
            // prints exactly the lines that changed.
            foreach (var line in now.Except(shown)) { log.AppendLine(line); }
            shown = now;
        }
        while (!Quit && Time.time - start < seconds + 30 && (Time.time - start < seconds || Engine.Running > 0));
        return log.Append(Quit ? "the game quits" : Status()).ToString();
    }

    static string Status()
    {
        var data = PersistentSingleton<GameData>.Instance;
        // Each player shows the name of the object its selector hangs under and the sprite name of
        // its pick. A short array or an entry that tests false gives "-", as after the menu scene
        // is gone.
        var players = Enumerable.Range(0, PlayersCount).Select(i => "P" + (i + 1)
            + (ReInput.players.GetPlayer(i).controllers.joystickCount > 0 ? "" : " unplugged")
            + " on " + (selectors.Length > i && selectors[i] ? selectors[i].parent.name : "-")
            + ", picked " + (selections.Length > i && selections[i] ? selections[i].sprite.name : "-"));
        // Only active objects with a MoveComponent are listed, so the inactive GameData prefabs
        // never appear. Spawned copies do, for example "Knight(Clone) at -3".
        var placed = Engine.Objects.Where(g => g.activeInHierarchy && g.GetComponent<MoveComponent>())
            .Select(g => g.name + " at " + g.transform.position.x.ToString(CultureInfo.InvariantCulture));
        return string.Join(" | ", "status", shown[0], shown[1], "mode " + data.Mode + ", " + data.Difficulty,
            "players " + data.PlayersCount, string.Join(" | ", players),
            "confirm " + (confirm ? (confirm.interactable ? "on" : "off") : "-"), "stage " + (stageName ? stageName.text : "-"),
            "level " + data.GetSelectedLevel(), "placed " + (placed.Any() ? string.Join(", ", placed) : "none"),
            "announcement " + Announcement(), "title " + (title ? title.color.ToString() : "-"));
    }

    static string Announcement()
    {
        // The first active text of the three, in the order Level created them. The result is none
        // before any level has loaded or while all three are hidden.
        var shownText = announcements.FirstOrDefault(text => text && text.gameObject.activeSelf);
        return shownText ? shownText.text : "none";
    }

    /// <summary>
    /// Builds the main menu scene: a title, every menu screen with its buttons, and the two select
    /// screens with the serialized fields their scripts read.
    /// </summary>
    static void MainMenu()
    {
        title = new GameObject("Title").AddComponent<Image>();
        // The colour test checks that ColorShifter keeps this 0.8 alpha while the hue changes.
        title.color = new Color(1, 1, 1, 0.8f);
        title.gameObject.AddComponent<ColorShifter>();

        var start = Screen<StartScreen>();
        Set(start, "pressAnyButton", Child("PressAnyButton", start).AddComponent<Animation>());
        // An entry without a colon names both the button and the method, as RecRoom does here.
        Screen<MainMenuScreen>("Strike:StrikeMode", "Survival:SurvivalMode", "RecRoom", "HelpAndOptions", "Exit:ExtiGame");
        Screen<StrikeScreen>("Glory:GloryMode", "Fun:FunMode", "Back:ReturnToPreviousScreen");
        Screen<SurvivalScreen>("Easy:EasyMode", "Medium:MediumMode", "Hard:HardMode", "Back:ReturnToPreviousScreen");
        Screen<RecRoomScreen>("Library", "Artwork", "Videos", "Credits", "Back:ReturnToPreviousScreen");
        var credits = Screen<CreditsScreen>("Back:ReturnToPreviousScreen");
        Set(credits, "creditsScroll", Child("CreditsScroll", credits).AddComponent<Animation>());
        Screen<HelpAndOptionsScreen>("Back:ReturnToPreviousScreen");

        var select = Screen<CharacterSelectScreen>("Confirm:ConfirmSelectedCharacters");
        // Confirm is the only button of the select screen, so it sits at index 0.
        confirm = ButtonsOf(select)[0];
        // Each player gets one selector and one selection image, named "P1 selector", "P1
        // selection" and so on, all children of the select screen.
        selectors = Enumerable.Range(1, PlayersCount).Select(p => (RectTransform)Child("P" + p + " selector", select).transform).ToArray();
        selections = Enumerable.Range(1, PlayersCount).Select(p => Child("P" + p + " selection", select).AddComponent<Image>()).ToArray();
        // Field names are used as they stand. Each must be declared on the screen's class or one
        // of its base classes, or Set throws.
        Set(select, "horizontalAxis", "UIHorizontal", "confirmButton", "UISubmit", "confirmSelection", confirm,
            "charactersThumbnails", Characters.Select(name => (RectTransform)Child(name, select).transform).ToArray(),
            "playersSelector", selectors, "playersSelection", selections,
            "NoSelections", Enumerable.Range(1, PlayersCount).Select(p => new Sprite { name = "P" + p + " none" }).ToArray());

        var stage = Screen<StageSelectScreen>();
        foreach (var level in Levels)
        {
            // foreach gives each iteration its own level variable, so every button's two lambdas
            // select and hover their own level.
            var button = Button(stage, level, () => stage.SelectLevel(level));
            button.gameObject.AddComponent<EventTrigger>().onSelect.AddListener(() => stage.HoverLevel(level));
        }
        stageName = Child("StageName", stage).AddComponent<Text>();
        Set(stage, "firstHovered", ButtonsOf(stage)[0], "stageName", stageName);

        new GameObject("MainMenuManager").AddComponent<MainMenuManager>();
    }

    static void Level()
    {
        var ui = new GameObject("MatchUIManager").AddComponent<MatchUIManager>();
        // Index 0 is the round count, 1 the fight call and 2 the winner line. Announcement and the
        // Set call below rely on this order.
        announcements = new[] { "RoundCount", "FightAnnouncement", "PlayerWinAnnouncement" }.Select(name => Child(name, ui).AddComponent<Text>()).ToArray();
        announcements[1].text = "FIGHT !";
        // All three start hidden, so the announcement line reads none until the match shows one.
        foreach (var text in announcements) { text.gameObject.SetActive(false); }
        var mask = ui.gameObject.AddComponent<Animation>();
        mask.clip = new AnimationClip { name = "Opening", averageDuration = 0.5f };
        Set(ui, "UIMaskAnimation", mask, "roundCount", announcements[0].gameObject, "roundCountText", announcements[0],
            "fightAnnoucement", announcements[1].gameObject, "playerWinAnnouncement", announcements[2].gameObject,
            "playerWinAnnouncementText", announcements[2], "startDelay", 1f, "waitToFightDelay", 1f, "waitToRestartDelay", 2f);

        var match = new GameObject("MatchManager").AddComponent<MatchManager>();
        // Two spawn points at x = -3 and x = 3, each a child of MatchManager. The tests see the
        // characters placed at exactly these x values.
        Set(match, "spawnPoints", new[] { -3f, 3f }.Select(x =>
        {
            var spawnPoint = Child("SpawnPoint", match).transform;
            spawnPoint.position = new Vector3(x, 0);
            return spawnPoint;
        }).ToArray());
    }

    static void Pause()
    {
        // The pause scene builds its own help screen, separate from the one in the main menu
        // scene.
        Screen<PauseMenuScreen>("Resume:ResumeGame", "Restart:RestartGame", "StageSelect", "CharacterSelect", "HelpAndOptions", "MainMenu");
        Screen<HelpAndOptionsScreen>("Back:ReturnToPreviousScreen");
    }

    // As the scene does: each Slide lists its buttons as its selectables.
    static void Register(string scene, Action build)
    {
        // The builder runs when the scene loads. Afterwards every Slide among all engine objects,
        // including those of scenes already loaded, gets its direct-child buttons as selectables.
        // ToList takes a snapshot of the slides before Set runs.
        SceneManager.Register(scene, () =>
        {
            build();
            foreach (var slide in Engine.Objects.Select(g => g.GetComponent<Slide>()).Where(slide => slide).ToList())
            { Set(slide, "selectables", ButtonsOf(slide)); }
        });
    }

    // A screen on its own Slide object; each entry a button, "Label:Method" or a method's own name.
    static T Screen<T>(params string[] entries) where T : MonoBehaviour
    {
        // The object is named after the script type, which is what the screen line prints, such as
        // StrikeScreen.
        var screen = new GameObject(typeof(T).Name).AddComponent<T>();
        foreach (var entry in entries)
        {
            // The part after the last colon is the method name and the part before the first colon
            // is the label. "Back:ReturnToPreviousScreen" gives a Back button that calls
            // ReturnToPreviousScreen. GetMethod finds public methods only, and the call passes no
            // arguments.
            var method = typeof(T).GetMethod(entry.Split(':').Last());
            Button(screen, entry.Split(':')[0], () => method.Invoke(screen, null));
        }
        return screen;
    }

    static Button Button(Component screen, string name, UnityAction click)
    {
        var button = Child(name, screen).AddComponent<Button>();
        button.onClick.AddListener(click);
        return button;
    }

    static Button[] ButtonsOf(Component screen)
    {
        // Only one level down is searched, so buttons on grandchildren are not included.
        return Engine.Objects.Where(g => g.transform.parent == screen.transform)
            .Select(g => g.GetComponent<Button>()).Where(button => button).ToArray();
    }

    static GameObject Child(string name, Component parent)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static GameObject Prefab(string name, Component parent)
    {
        var prefab = Child(name, parent);
        prefab.AddComponent<MoveComponent>();
        prefab.SetActive(false);
        return prefab;
    }

    static CanvasGroup Overlay(string name, Component parent)
    {
        var group = Child(name, parent).AddComponent<CanvasGroup>();
        group.alpha = 0;
        group.gameObject.SetActive(false);
        return group;
    }

    // Sets serialized fields by name, as the scene file does.
    static void Set(object target, params object[] fields)
    {
        // fields alternates names and values: ("a", 1, "b", 2) sets a to 1 and b to 2.
        for (int i = 0; i < fields.Length; i += 2)
        {
            FieldInfo field = null;
            // DeclaredOnly with NonPublic is needed because GetField does not return private
            // fields declared in a base class. The walk climbs BaseType until some class declares
            // the name; if none does, type becomes null and the next GetField call throws.
            for (var type = target.GetType(); field == null; type = type.BaseType)
            { field = type.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly); }
            field.SetValue(target, fields[i + 1]);
        }
    }
}
