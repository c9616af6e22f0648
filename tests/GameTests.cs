/*
 * Drives the game end to end through text commands such as click, drag, hover and key sent to
 * Player.Do, then reads back UI text, card components and the static Card.bars to check the menu,
 * project choice, dealing, slots, events, recycling, winning and losing. xUnit builds a new
 * instance for each test, so the constructor's setup runs before every one. Pick seeds Unity's
 * random generator and chooses the second project, which makes each game repeatable. Slot plants a
 * made-up card with chosen effects before a Submit or an event call, and the later tests call
 * ProgressBar and event methods directly to pin down the rules the interface tests rest on.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Criteria;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Escape is the command that returns to the menu, as EscapeGoesToTheMenuAndPlayStartsAfresh
    /// checks, so it is sent after loading Menu.
    /// </summary>
    public GameTests()
    {
        Program.Register();
        SceneManager.LoadScene("Menu");
        Do("key Escape");
    }

    /// <summary>
    /// Any non-null result from Player.Do fails the test at that command, so later commands in the
    /// list are not run.
    /// </summary>
    static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.Null(Player.Do(command));
        }
    }

    /// <summary>
    /// Names may be slash paths such as "Hand/1/2" for nested objects.
    /// </summary>
    static T Find<T>(string name) => Player.Find(name).GetComponent<T>();
    static string Text(string name) => Find<TextMeshProUGUI>(name).text;
    /// <summary>
    /// Values come in Card.bars' enumeration order, which the asserts read as Art, Design,
    /// Programming: after Art +2 and Design +1 it gives {2, 1, 0}.
    /// </summary>
    static int[] Complete() => Card.bars.Values.Select(bar => bar.completeTiers).ToArray();
    static string[] Colours(ProgressBar bar) => bar.barTiers.Select(tier => tier.color.ToString()).ToArray();
    /// <summary>
    /// Reads hand places Hand/1 to Hand/5 and fails if any of them is missing.
    /// </summary>
    static List<Card> Hand() => Enumerable.Range(1, 5).Select(n => Find<CardUI>("Hand/" + n).card).ToList();
    /// <summary>
    /// Single throws unless the TurnManager holds exactly one event card of type T.
    /// </summary>
    static T Event<T>() => Object.FindObjectOfType<TurnManager>().eventCards.OfType<T>().Single();

    // Plays and picks the second option, whose project it returns.
    static Project Pick()
    {
        // Seed 1 makes the offered projects the same on every call; the project is read before the
        // click because choosing removes the selection.
        Random.InitState(1);
        Do("click Play");
        Project project = Find<ProjectUI>("Option2").project;
        Do("click Option2");
        return project;
    }

    static void Slot(int n, params (Criteria, int)[] effects)
    {
        // The card has empty texts and only the given effects, so a test controls exactly what is
        // added: Slot(1, (Art, 2)) gives Art two tiers on Submit.
        Find<CardUI>("Slot" + n).card = Program.NewCard<Card>("", "", "", effects);
    }

    // Runs the start on the input; returns what it printed.
    static string Start(string input)
    {
        // Console.Out is restored after Main so later output goes back to the real console.
        TextWriter console = System.Console.Out;
        var output = new StringWriter();
        // Main reads its commands from this reader, one per line, as the "click Quit\nclick
        // Play\n" input shows.
        System.Console.SetIn(new StringReader(input));
        System.Console.SetOut(output);
        Program.Main();
        System.Console.SetOut(console);
        return output.ToString();
    }

    [Fact]
    public void StartOpensTheMenu()
    {
        Do("click Play");
        Assert.Contains("Label (500, 400) \"PLAY\"", Start(""));
        // Although Play was clicked first, Quit is found after Main, so Main brings the menu back.
        Assert.NotNull(Find<Button>("Quit"));
    }

    [Fact]
    public void QuitLogsAndEndsTheRun()
    {
        Assert.Contains("Game Closing", Start("click Quit\nclick Play\n"));
        // Quit ends the run, so the following click Play starts no game and the menu's Quit is
        // still found.
        Assert.NotNull(Player.Find("Quit"));
    }

    [Fact]
    public void PlayDealsAHandAndOffersThreeProjects()
    {
        Do("click Play");
        ProjectUI[] options = { Find<ProjectUI>("Option1"), Find<ProjectUI>("Option2"), Find<ProjectUI>("Option3") };
        Assert.Equal(3, options.Select(option => option.project).Distinct().Count());
        Assert.Equal(options[0].project.projectName, Text("Option1/1"));
        // Exactly five cards: Hand/5 exists and Hand/6 does not.
        Assert.NotNull(Player.Find("Hand/5"));
        Assert.Null(Player.Find("Hand/6"));
        Assert.Equal(new[] { Art, Design, Programming }, Card.bars.Keys.OrderBy(key => key));
    }

    [Fact]
    public void PickingAProjectShowsItAndBuildsTheBars()
    {
        // The selection covers Submit and RecycleCards.
        Do("click Play", "click Submit", "click RecycleCards");
        Assert.Equal("", Text("Turn"));
        Assert.Equal("2", Text("RecycleCards/1"));
        Project project = Find<ProjectUI>("Option2").project;
        Do("click Option2");
        Assert.Null(Player.Find("ProjectSelection"));
        Assert.Equal(project.projectName, Text("Project/1"));
        // Project/3 to Project/5 show programming, art and design, in that order.
        Assert.Equal($"{project.programmingRequired} {project.artRequired} {project.designRequired}", $"{Text("Project/3")} {Text("Project/4")} {Text("Project/5")}");
        Assert.Equal($"DEADLINE {project.projectDuration} TURNS", Text("Project/6"));
        // Each bar gets one tier per required point, all grey at the start.
        Assert.Equal(new[] { project.artRequired, project.designRequired, project.programmingRequired }, Card.bars.Values.Select(bar => bar.barTiers.Length));
        Assert.All(Colours(Card.bars[Art]), colour => Assert.Equal("grey", colour));
        Assert.Null(Player.Find($"Art/{project.artRequired + 2}"));
        Assert.Equal($"TURN 1 of {project.projectDuration}", Text("Turn"));
        // The event counter starts at 2 turns.
        Assert.Equal("2 TURNS UNTIL EVENT", Text("UntilEvent"));
    }

    [Fact]
    public void CardsShowTheirTextsAndEmptySlotsBlanks()
    {
        Pick();
        Card card = Find<CardUI>("Hand/1").card;
        // A card's children 1, 2 and 3 show its Name, Description and Subtitle.
        Assert.Equal(new[] { card.Name, card.Description, card.Subtitle }, new[] { Text("Hand/1/1"), Text("Hand/1/2"), Text("Hand/1/3") });
        Assert.Equal(new[] { "", "", "" }, new[] { Text("Slot1/1"), Text("Slot1/2"), Text("Slot1/3") });
        Do("drag Hand/1 Slot1");
        Assert.Equal(card.Name, Text("Slot1/1"));
    }

    [Fact]
    public void HoverRaisesACardAndLowersTheLastOne()
    {
        Pick();
        Transform third = Player.Find("Hand/3").transform;
        float rest = third.position.y;
        Do("hover Hand/3");
        // Hovering raises a card to five times its rest height; hovering another card puts the
        // first back.
        Assert.Equal(rest * 5, third.position.y);
        Do("hover Hand/4");
        Assert.Equal(rest, third.position.y);
        Assert.Equal(rest * 5, Player.Find("Hand/4").transform.position.y);
    }

    [Fact]
    public void DragFillsOrSwapsASlotAndElseGoesBack()
    {
        Pick();
        CardUI slot = Find<CardUI>("Slot1");
        Card first = Find<CardUI>("Hand/1").card;
        Do("drag Hand/1 Slot1");
        Assert.Same(first, slot.card);
        // Dropping on an empty slot takes the card out of the hand, leaving four, so Hand/5 is
        // gone.
        Assert.Null(Player.Find("Hand/5"));
        CardUI swapped = Find<CardUI>("Hand/1");
        Card second = swapped.card;
        Do("drag Hand/1 Slot1");
        Assert.Same(second, slot.card);
        // Dropping on a filled slot swaps: the slot's old card takes the dragged card's hand
        // place.
        Assert.Same(first, swapped.card);
        Vector3 rest = Player.Find("Hand/2").transform.position;
        // A drop anywhere else, hand onto hand or slot onto empty slot, returns the card to where
        // it was and changes nothing.
        Do("drag Hand/2 Hand/4");
        Assert.Equal(rest, Player.Find("Hand/2").transform.position);
        rest = slot.transform.position;
        Do("drag Slot1 Slot2");
        Assert.Equal(rest, slot.transform.position);
        Assert.Null(Find<CardUI>("Slot2").card);
    }

    [Fact]
    public void SubmitPlaysTheSlotsAndDealsANewHand()
    {
        Project project = Pick();
        GameObject dealt = Player.Find("Hand/1");
        Slot(1, (Art, 2));
        Slot(2, (Design, 1));
        Do("click Submit");
        Assert.Null(Find<CardUI>("Slot1").card);
        Assert.Equal(new[] { 2, 1, 0 }, Complete());
        Assert.Equal("2", Text("Art/1"));
        // dealt == null uses Unity's overloaded equality, which is true for a destroyed object, so
        // the old hand was destroyed and a new five dealt.
        Assert.True(dealt == null);
        Assert.NotNull(Player.Find("Hand/5"));
        Assert.Equal($"TURN 2 of {project.projectDuration}", Text("Turn"));
        Assert.Equal("1 TURNS UNTIL EVENT", Text("UntilEvent"));
    }

    [Fact]
    public void AnEventComesOnTurnThreeAndPlaysBeforeTheSlots()
    {
        Pick();
        Do("click Submit");
        // No event on turn 2; the second Submit brings turn 3 and an event from
        // TurnManager.eventCards.
        Assert.Null(Player.Find("EventSlot"));
        Do("click Submit");
        CardUI eventSlot = Find<CardUI>("EventSlot");
        Assert.Contains(eventSlot.card, Object.FindObjectOfType<TurnManager>().eventCards);
        Assert.Equal(eventSlot.card.Name, Text("EventSlot/1"));
        Assert.Equal("3 TURNS UNTIL EVENT", Text("UntilEvent"));
        // Rainy Day reads the slots, so it counts this card only when it plays first.
        eventSlot.card = Event<RainyEvent>();
        Slot(1, (Art, 1));
        Do("click Submit");
        // Art 1 from the slot plus 1 from Rainy Day gives 2, and the event slot is emptied
        // afterwards.
        Assert.Equal(2, Card.bars[Art].completeTiers);
        Assert.Null(Player.Find("EventSlot"));
    }

    [Fact]
    public void RecycleDealsTwiceThenIsDisabled()
    {
        Pick();
        GameObject dealt = Player.Find("Hand/1");
        Do("click RecycleCards");
        // Each recycle replaces the hand and lowers the count shown on the button.
        Assert.True(dealt == null);
        Assert.Equal("1", Text("RecycleCards/1"));
        Do("click RecycleCards");
        Assert.Equal("0", Text("RecycleCards/1"));
        Assert.False(Find<Button>("RecycleCards").interactable);
        dealt = Player.Find("Hand/1");
        Do("click RecycleCards");
        // At 0 the button is disabled, and a further click leaves the same Hand/1 object in place.
        Assert.Same(dealt, Player.Find("Hand/1"));
    }

    [Fact]
    public void TheDeckDealsWithoutRepeatsThenRefills()
    {
        Pick();
        List<Card> drawn = Hand();
        Do("click RecycleCards");
        drawn.AddRange(Hand());
        // The two hands together equal the deck, so its ten cards are dealt without repeats; the
        // later Submit still deals five distinct cards, so the deck has been refilled.
        Assert.Equal(Program.deck.OrderBy(card => card.Name), drawn.OrderBy(card => card.Name));
        Do("click Submit");
        Assert.Equal(5, Hand().Distinct().Count());
    }

    [Fact]
    public void FullBarsWinAndTheDeadlineLoses()
    {
        Pick();
        // Nine of each fills every bar of the seeded project in one Submit.
        Slot(1, (Art, 9), (Design, 9), (Programming, 9));
        Do("click Submit");
        Assert.Equal("YOU WIN: THE GAME SHIPPED", Text("Message"));
        Do("click Menu");
        Project project = Pick();
        // Submitting duration minus one times reaches the last turn; the next Submit passes the
        // deadline.
        for (int turn = 1; turn < project.projectDuration; turn++)
        {
            Do("click Submit");
        }
        Assert.Equal($"TURN {project.projectDuration} of {project.projectDuration}", Text("Turn"));
        Do("click Submit");
        Assert.Equal("YOU LOSE: THE DEADLINE PASSED", Text("Message"));
        Do("click Menu");
        Assert.NotNull(Player.Find("Play"));
    }

    [Fact]
    public void EscapeGoesToTheMenuAndPlayStartsAfresh()
    {
        Pick();
        Slot(1, (Art, 1));
        Do("click Submit", "key Escape");
        Assert.NotNull(Player.Find("Play"));
        Project project = Pick();
        Assert.Equal($"TURN 1 of {project.projectDuration}", Text("Turn"));
        // The new Art bar is the same object that is found in the scene, and it starts empty.
        Assert.Same(Find<ProgressBar>("Art"), Card.bars[Art]);
        Assert.Equal(0, Card.bars[Art].completeTiers);
    }

    // The rules that the jobs rest on.

    [Fact]
    public void ApplyEffectsFillsFromTheBottomBugsFromTheTopAndEmptiesBelow()
    {
        Pick();
        ProgressBar bar = Card.bars[Art];
        bar.ResetBar(3);
        // A bugged tier is cleared before the next one fills; the count stops at tiers.
        bar.totalBugsToAdd = 1;
        // On 3 tiers, 3 progress and one pending bug leave two green and the third grey, with no
        // bugged tier left.
        bar.AddProgress(3);
        bar.ApplyEffects();
        Assert.Equal(new[] { "green", "green", "grey" }, Colours(bar));
        Assert.Equal(0, bar.buggedTiers);
        // Adding 5 to a bar with 2 of 3 tiers complete fills it.
        bar.AddProgress(5);
        bar.ApplyEffects();
        Assert.True(bar.CheckCompletion());
        // A bug on a filled tier loses that tier's progress, and no more.
        bar.totalBugsToAdd = 1;
        bar.ApplyEffects();
        Assert.Equal(new[] { "green", "green", "red" }, Colours(bar));
        Assert.Equal(2, bar.completeTiers);
        // A negative total empties the tiers below completeTiers, and the count stops at 0.
        bar.ResetBar(5);
        // On 5 tiers, 4 filled, then -2 leaves 2 green.
        bar.AddProgress(4);
        bar.ApplyEffects();
        bar.AddProgress(-2);
        bar.ApplyEffects();
        Assert.Equal(new[] { "green", "green", "grey", "grey", "grey" }, Colours(bar));
        bar.AddProgress(-5);
        bar.ApplyEffects();
        Assert.Equal(0, bar.completeTiers);
        Assert.DoesNotContain("green", Colours(bar));
    }

    [Fact]
    public void ABugsEffectLandsOnOneBar()
    {
        Pick();
        // The bar the bugs land on isn't fixed by the test, so it is found by its buggedTiers
        // count; its top two tiers turn red.
        Slot(1, (Bugs, 2));
        Do("click Submit");
        Assert.Equal(new[] { 0, 0, 2 }, Card.bars.Values.Select(bar => bar.buggedTiers).OrderBy(n => n));
        Assert.Equal(new[] { "red", "red" }, Colours(Card.bars.Values.Single(bar => bar.buggedTiers == 2)).TakeLast(2));
    }

    [Fact]
    public void RainyDayAndBurnoutAddForEachNonBugEffectInTheSlots()
    {
        Pick();
        Card.bars.Values.ToList().ForEach(bar => bar.ResetBar(10));
        Slot(1, (Art, 1), (Bugs, 1));
        Slot(2, (Art, 1), (Design, 1));
        Event<RainyEvent>().PlayCard();
        Event<BurnoutEvent>().PlayCard();
        Card.bars.Values.ToList().ForEach(bar => bar.ApplyEffects());
        // Without a Submit only the events count: Rainy Day adds one per Art or Design effect (2
        // Art, 1 Design) and Burnout two per effect (4 and 2); the Bugs effect adds nothing, and
        // Programming has no effect at all.
        Assert.Equal(new[] { 2 + 4, 1 + 2, 0 }, Complete());
        // Burnout's next hand has three cards.
        Do("click Submit");
        Assert.NotNull(Player.Find("Hand/3"));
        Assert.Null(Player.Find("Hand/4"));
    }

    [Fact]
    public void CrunchPlaysTheSlotCardsTwice()
    {
        Pick();
        Slot(1, (Art, 1));
        Event<CrunchEvent>().PlayCard();
        Do("click Submit");
        // Crunch played before Submit makes the Art 1 card count twice, giving 2 tiers.
        Assert.Equal(2, Card.bars[Art].completeTiers);
    }

    [Fact]
    public void CrossDisciplineCancelsOnePendingBugElseClearsTheLowestBug()
    {
        Pick();
        ProgressBar art = Card.bars[Art];
        ProgressBar design = Card.bars[Design];
        design.ResetBar(5);
        design.totalBugsToAdd = 2;
        design.ApplyEffects();
        art.totalBugsToAdd = 2;
        // Art has pending bugs, so one is cancelled (2 to 1); Design's bugs are already applied,
        // so its lowest red tier, the fourth, turns grey and only the fifth stays red.
        Event<CrossDisciplineEvent>().PlayCard();
        Assert.Equal(1, art.totalBugsToAdd);
        Assert.Equal(new[] { "grey", "grey", "grey", "grey", "red" }, Colours(design));
        Assert.Equal(1, design.buggedTiers);
    }

    [Fact]
    public void RecreationalDayRefundsNegativeEffects()
    {
        Pick();
        Card.bars[Art].AddProgress(2);
        Card.bars[Art].ApplyEffects();
        Slot(1, (Art, -2), (Design, 1), (Bugs, -1));
        Event<RecreationalDay>().PlayCard();
        Do("click Submit");
        // Art starts with 2 done; with Recreational Day the slot's -2 Art takes nothing off,
        // Design gains its 1, and Programming stays at 0.
        Assert.Equal(new[] { 2, 1, 0 }, Complete());
    }
}
