/*
 * Runs the turn loop. PickNewProject, called once a project is chosen, sets turn 1 and rebuilds
 * the Art, Design and Programming bars. Each SubmitTurn plays the shown event and slot cards,
 * commits bar totals, checks for a win and then a loss, sets up an event every third turn and
 * deals a new hand.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TurnManager : MonoBehaviour
{
    private int RecycleCount = 2;
    private Project project;

    [SerializeField] private ProjectUI activeProjectUI; 
    [SerializeField] private TextMeshProUGUI currentTurnField;
    [SerializeField] private TextMeshProUGUI turnsRemainingField;
    [SerializeField] private TextMeshProUGUI refreshRemainingField;
    [SerializeField] private GameObject selectionScreen;

    [SerializeField] private CardUI eventSlot;

    public CardUI[] cardSlots;

    public Card[] eventCards;

    private Deck deck;
    private int turnCounter;
    private int totalTurns;
    void Start()
    {
        deck = FindObjectOfType<Deck>();
        selectionScreen.SetActive(true);
    }

    public void SubmitTurn()
    {
        if(eventSlot.gameObject.activeSelf)
        {
            // An event set up at the end of the previous submit is played first, before the slot
            // cards.
            eventSlot.PlayCard();
        }
        foreach (CardUI slot in cardSlots)
        {
            if (slot.card != null)
            {
                slot.PlayCard();
                // Emptied so each placed card plays once and the slot shows blank for the next
                // turn.
                slot.card = null;
                slot.UpdateText();
            }
        }
        foreach (ProgressBar bar in Card.bars.Values)
        {
            bar.ApplyEffects();
        }

        if(CheckWinCondition())
        {
            // Cleared before leaving the scene so the next scene's ProgressBars start with an
            // empty map.
            Card.bars = new Dictionary<Criteria, ProgressBar>();
            // WIN
            SceneManager.LoadScene("Win");
            return;
        }
        turnCounter++;
        // turnCounter starts at 1, so a duration of 10 allows ten submits; the tenth raises it to
        // 11 and loses unless the win check above passed.
        if(turnCounter > totalTurns)
        {
            Card.bars = new Dictionary<Criteria, ProgressBar>();
            // LOSE
            SceneManager.LoadScene("Lose");
            return;
        }


        // Comes at turns 3, 6, 9 and so on; the event card is shown during that turn and played
        // when it is submitted.
        if (turnCounter % 3 == 0)
        {
            eventSlot.gameObject.SetActive(true);
            PlayEvent();
        }
        else
        {
            eventSlot.gameObject.SetActive(false);
        }


        deck.DealNewCards();

        UpdateTimer();
    }

    public void RecycleCards()
    {
        deck.DealNewCards();
        RecycleCount--;
        refreshRemainingField.text = RecycleCount.ToString();
        if(RecycleCount <= 0)
        {
            GameObject.Find("RecycleCards").GetComponent<Button>().interactable = false;
        }
    }
    public void PickNewProject()
    {
        turnCounter = 1;
        project = activeProjectUI.project;
        totalTurns = project.projectDuration;
        UpdateTimer();
        Card.bars[Criteria.Art].ResetBar(project.artRequired);
        Card.bars[Criteria.Design].ResetBar(project.designRequired);
        Card.bars[Criteria.Programming].ResetBar(project.programmingRequired);
    }

    public void UpdateTimer()
    {
        // Turn 1 shows 2, turn 2 shows 1, and turn 3 shows 3 because its event is already on
        // display.
        turnsRemainingField.text = $"{3 - (turnCounter % 3)} TURNS UNTIL EVENT";
        currentTurnField.text = $"TURN {turnCounter} of {totalTurns}";
    }

    public bool CheckWinCondition()
    {
        foreach(ProgressBar bar in Card.bars.Values)
        {
            if(!bar.CheckCompletion())
            {
                return false;
            }
        }
        // Also true when no bars are registered.
        return true;
    }

    void PlayEvent()
    {
        Card eventCard = eventCards[Random.Range(0, eventCards.Length)];
        eventSlot.card = eventCard;
        eventSlot.UpdateText();
    }
}
