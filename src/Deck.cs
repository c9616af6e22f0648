/*
 * Deals random cards from the deck list into the Hand, drawing without replacement until the pool
 * is empty and then refilling it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Deck : MonoBehaviour
{
    [SerializeField] List<Card> cardsInDeck;

    [SerializeField] List<Card> cardsRemaining;

    private Hand playerHand;
    public void Start()
    {
        cardsRemaining = new List<Card>(cardsInDeck);

        playerHand = FindObjectOfType<Hand>();

        DealNewCards();
    }

    public void DealNewCards()
    {
        playerHand.DiscardHand();

        for (int i = 0; i < handSize; i++)
        {
            if (cardsRemaining.Count == 0)
            {
                // A refill in the middle of a deal can repeat a card already dealt to this hand.
                cardsRemaining = new List<Card>(cardsInDeck);
            }
            int indexToTake = Random.Range(0, cardsRemaining.Count);
            Card selectedCard = cardsRemaining[indexToTake];
            cardsRemaining.RemoveAt(indexToTake);
            playerHand.AddCard(selectedCard);
        }

        // Resets after every deal, so a handSize set by an event lasts one deal only.
        handSize = 5;
    }

    public int handSize = 5;
}
