// The start, the host's part that Unity's editor and scene files would do: it makes the card and project
// assets, builds the Menu, Game, Win and Lose scenes in code, and plays them from typed commands.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Criteria;

public static class Program
{
    /// <summary>
    /// The same list object is handed to the Deck of every Game scene that is built, because the
    /// list is created once per run. Each card's description text is written by hand next to its
    /// effect tuples, and nothing checks that the two agree.
    /// </summary>
    public static readonly List<Card> deck = new List<Card>
    {
        NewCard<Card>("Concept Art", "Find the look", "Art +2", (Art, 2)),
        NewCard<Card>("Asset Crunch", "Models by the dozen", "Art +3, 1 bug", (Art, 3), (Bugs, 1)),
        NewCard<Card>("Polish Pass", "Make it shine", "Art +1, Design +1", (Art, 1), (Design, 1)),
        NewCard<Card>("Level Blockout", "Grey boxes everywhere", "Design +2", (Design, 2)),
        NewCard<Card>("Scope Creep", "Just one more feature", "Design +3, Art -1", (Design, 3), (Art, -1)),
        NewCard<Card>("Playtest", "Watch them struggle", "Design +1, Programming +1", (Design, 1), (Programming, 1)),
        NewCard<Card>("Core Loop", "Jump, shoot, repeat", "Programming +2", (Programming, 2)),
        NewCard<Card>("Quick Hack", "It works on my machine", "Programming +3, 2 bugs", (Programming, 3), (Bugs, 2)),
        NewCard<Card>("Refactor", "Tidy the engine", "Programming +2, Design -1", (Programming, 2), (Design, -1)),
        NewCard<Card>("Game Jam", "48 hours, no sleep", "Art, Design and Programming +1, 1 bug", (Art, 1), (Design, 1), (Programming, 1), (Bugs, 1)),
    };

    /// <summary>
    /// These cards are given no effect tuples, so NewCard gives each an empty effects array. What
    /// each one does comes from its subclass. The array goes to TurnManager.eventCards.
    /// </summary>
    static readonly Card[] events =
    {
        NewCard<RainyEvent>("Rainy Day", "Event", "+1 to a bar for each non-bug effect on it in the slots"),
        NewCard<BurnoutEvent>("Burnout", "Event", "+2 to a bar for each non-bug effect on it in the slots; the next hand has 3 cards"),
        NewCard<CrunchEvent>("Crunch", "Event", "Every slot card takes effect twice"),
        NewCard<CrossDisciplineEvent>("Cross-discipline", "Event", "On each bar, cancels one pending bug, else clears its lowest bug"),
        NewCard<RecreationalDay>("Recreational Day", "Event", "Refunds the slot cards' negative effects"),
    };

    /// <summary>
    /// The arguments are art, design, programming and then duration. For example, Space Miner needs
    /// Art 3, Design 2 and Programming 4, with a duration of 8. The first entry becomes the active
    /// project when the scene is built, and the whole array is offered to ProjectSelection.
    /// </summary>
    static readonly Project[] projects =
    {
        NewProject("Space Miner", "Hop between asteroids", 3, 2, 4, 8),
        NewProject("Cozy Farm", "Plant, water, repeat", 4, 3, 2, 7),
        NewProject("Puzzle Tower", "One more floor", 2, 5, 3, 9),
        NewProject("Kart Racer", "Drift to win", 5, 3, 6, 10),
    };

    public static void Main()
    {
        Register();
        // LoadScene only records the name. The Menu is built at the end of the first frame that
        // Player.Run runs, so the builders must be registered before that frame.
        SceneManager.LoadScene("Menu");
        Player.Run(System.Console.In, System.Console.Out);
    }

    public static void Register()
    {
        // The keys are the names passed to LoadScene. Win and Lose share BuildEnd, and each lambda
        // captures its own message.
        SceneManager.builders["Menu"] = BuildMenu;
        SceneManager.builders["Game"] = BuildGame;
        SceneManager.builders["Win"] = () => BuildEnd("YOU WIN: THE GAME SHIPPED");
        SceneManager.builders["Lose"] = () => BuildEnd("YOU LOSE: THE DEADLINE PASSED");
    }

    static void BuildMenu()
    {
        // The buttons' callbacks are bound to this component's methods, so it must exist before
        // NewButton is called.
        MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        NewButton("Play", 500, 400, "PLAY", menu.PlayGame);
        NewButton("Quit", 500, 300, "QUIT", menu.QuitGame);
    }

    static void BuildEnd(string message)
    {
        MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        // The Result panel is built with no size, so a click never hits it. Only the button below
        // it takes clicks.
        Text("Message", Panel("Result", null, 500, 450).transform, message);
        NewButton("Menu", 500, 300, "MENU", menu.GoToMenu);
    }

    static void BuildGame()
    {
        new GameObject("MainMenu").AddComponent<MainMenu>();
        var prefabs = new GameObject("Prefabs");
        // Everything under this inactive holder is inactive in the hierarchy. Frames, View, Find
        // and raycasts therefore all skip the templates. Copies made from them with a null parent
        // keep the card's own activeSelf, which is true, so the copies are active.
        prefabs.SetActive(false);
        // The 120 by 100 size is what lets a raycast hit copies of the card.
        GameObject card = Panel("Card", prefabs.transform, 0, 0, 120, 100);
        // Each field is found by its name string. A name that CardUI lacks makes GetField return
        // null, and SetValue then throws.
        Set(card.AddComponent<CardUI>(), ("cardName", Text("Name", card.transform)), ("cardDescription", Text("Description", card.transform)),
            ("cardSubtitle", Text("Subtitle", card.transform)), ("cardImage", Panel("Picture", card.transform, 0, 0).GetComponent<Image>()));
        GameObject tier = Panel("Tier", prefabs.transform, 0, 0);
        GameObject hand = Panel("Hand", null, 100, 60);
        Set(hand.AddComponent<Hand>(), ("defaultCard", card));
        // The row starts at the hand's position and steps by each card's width plus the spacing.
        // Cards of width 120 land at x 100, 240 and 380.
        hand.AddComponent<HorizontalLayoutGroup>().spacing = 20;
        Set(new GameObject("Deck").AddComponent<Deck>(), ("cardsInDeck", deck));
        foreach (Criteria barType in new[] { Art, Design, Programming })
        {
            // Each bar's x is 720 plus 80 times its enum value, so the bars stand 80 apart for
            // each step of the value.
            ProgressBar bar = Panel(barType.ToString(), null, 720 + 80 * (int)barType, 300).AddComponent<ProgressBar>();
            (bar.barType, bar.text, bar.lineFillerPrefab) = (barType, Text("Count", bar.transform), tier);
            (bar.baseColor, bar.fillColor, bar.bugColor) = (Color.grey, Color.green, Color.red);
        }

        // The three slots are copies of the card template placed at y 500, at x 240, 380 and 520.
        CardUI[] slots = { Slot("Slot1", card, 240, CardLocation.Active), Slot("Slot2", card, 380, CardLocation.Active), Slot("Slot3", card, 520, CardLocation.Active) };
        CardUI eventSlot = Slot("EventSlot", card, 100, CardLocation.Discard);
        // No size, so that nothing is dropped on it.
        eventSlot.transform.size = Vector3.zero;
        // The event slot starts hidden. It is handed to TurnManager below as eventSlot.
        eventSlot.gameObject.SetActive(false);

        // A width of 0 also gives a height of 0, so this panel cannot be clicked. The project it
        // shows is set just below.
        ProjectUI activeProject = ProjectPanel("Project", null, 880, 620, 0);
        activeProject.project = projects[0];
        GameObject turns = Panel("TurnManager", null, 880, 420);
        TurnManager turnManager = turns.AddComponent<TurnManager>();
        (turnManager.cardSlots, turnManager.eventCards) = (slots, events);
        NewButton("Submit", 880, 150, "SUBMIT", turnManager.SubmitTurn);
        // The returned label starts at "2" and is also handed to TurnManager as
        // refreshRemainingField, so the count is written onto the button itself.
        TextMeshProUGUI recycles = NewButton("RecycleCards", 880, 60, "2", turnManager.RecycleCards);

        // Last, so that it covers the rest while it shows.
        GameObject selection = Panel("ProjectSelection", null, 500, 350, 1000, 700);
        // The options are 260 wide and 390 high, at x 200, 500 and 800. Because they come after
        // the selection panel in the hierarchy, a raycast hits an option before the panel behind
        // it. The 1000 by 700 panel, centred on (500, 350), covers the hand, the slots and the
        // Submit button.
        var options = new GameObject[3];
        for (int i = 0; i < options.Length; i++)
        {
            options[i] = ProjectPanel("Option" + (i + 1), selection.transform, 200 + 300 * i, 350, 260).gameObject;
            // This listener is added here, so on a click it runs before any listener added later.
            options[i].AddComponent<Button>().onClick.AddListener(() => selection.SetActive(false));
        }
        Set(selection.AddComponent<ProjectSelection>(), ("options", options), ("selectedCard", activeProject), ("gamesToChooseFrom", projects.ToList()));
        // The panel is hidden when the scene loads, so its OnEnable is not sent when the scene
        // starts. The next SetActive(true) sends it.
        selection.SetActive(false);
        // This comes last because it needs the project panel, the text fields, the recycle label,
        // the selection panel and the event slot, all built above.
        Set(turnManager, ("activeProjectUI", activeProject), ("currentTurnField", Text("Turn", turns.transform)),
            ("turnsRemainingField", Text("UntilEvent", turns.transform)),
            ("refreshRemainingField", recycles), ("selectionScreen", selection), ("eventSlot", eventSlot));
    }

    static CardUI Slot(string name, GameObject prefab, float x, CardLocation location)
    {
        // A null parent makes the copy a root, so the inactive Prefabs holder does not hide it.
        // Setting its position moves its child texts along with it.
        CardUI slot = GameObject.Instantiate(prefab, null).GetComponent<CardUI>();
        slot.gameObject.name = name;
        slot.transform.position = new Vector3(x, 500, 0);
        slot.cardLocation = location;
        return slot;
    }

    static ProjectUI ProjectPanel(string name, Transform parent, float x, float y, float width)
    {
        // The height is always 1.5 times the width. For example, 260 gives 390.
        GameObject panel = Panel(name, parent, x, y, width, width * 1.5f);
        ProjectUI projectUI = panel.AddComponent<ProjectUI>();
        // Each label is found as the field name plus "TextField", for example titleTextField. All
        // six texts sit at the panel's position.
        foreach (string field in new[] { "title", "subtitle", "coding", "art", "design", "deadline" })
            Set(projectUI, (field + "TextField", Text(field + "Text", panel.transform)));
        Set(projectUI, ("image", Panel("Picture", panel.transform, x, y).GetComponent<Image>()));
        return projectUI;
    }

    // Returns its label.
    static TextMeshProUGUI NewButton(string name, float x, float y, string label, System.Action onClick)
    {
        GameObject button = Panel(name, null, x, y, 160, 60);
        button.AddComponent<Button>().onClick.AddListener(onClick);
        return Text("Label", button.transform, label);
    }

    // An object with an Image at (x, y); a raycast hits it only if it has a size.
    static GameObject Panel(string name, Transform parent, float x, float y, float width = 0, float height = 0)
    {
        var panel = new GameObject(name);
        panel.transform.parent = parent;
        panel.transform.position = new Vector3(x, y, 0);
        panel.transform.size = new Vector3(width, height, 0);
        panel.AddComponent<Image>();
        return panel;
    }

    /// <summary>
    /// The parent must not be null, because its position is read. A text has no Image, so raycasts
    /// never hit it.
    /// </summary>
    static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        var label = new GameObject(name);
        label.transform.parent = parent;
        label.transform.position = parent.position;
        TextMeshProUGUI field = label.AddComponent<TextMeshProUGUI>();
        field.text = text;
        return field;
    }

    // Sets serialised fields as the inspector does, private ones too.
    static void Set(object target, params (string, object)[] fields)
    {
        foreach ((string field, object value) in fields)
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    public static T NewCard<T>(string name, string subtitle, string description, params (Criteria, int)[] effects) where T : Card, new()
    {
        T card = ScriptableObject.CreateInstance<T>();
        (card.Name, card.Subtitle, card.Description) = (name, subtitle, description);
        // Each (Criteria, int) tuple becomes one Effect. For example, Scope Creep gives two:
        // Design +3 and Art -1.
        card.effects = effects.Select(effect => new Effect { barToAffect = effect.Item1, effectValue = effect.Item2 }).ToArray();
        return card;
    }

    static Project NewProject(string name, string subtitle, int art, int design, int programming, int duration)
    {
        Project project = ScriptableObject.CreateInstance<Project>();
        (project.projectName, project.subtitle, project.projectDuration) = (name, subtitle, duration);
        (project.artRequired, project.designRequired, project.programmingRequired) = (art, design, programming);
        return project;
    }
}
