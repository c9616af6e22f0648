/*
 * Holds the dealt CardUI objects and raises whichever CardUI the mouse is over. Deck.DealNewCards
 * drives DiscardHand and AddCard. Each frame Update puts the previously hovered card back and
 * moves the new one upward, unless a card is being dragged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Hand : MonoBehaviour
{
    List<CardUI> cardsInHand = new List<CardUI>();

    [SerializeField] GameObject defaultCard;

    private CardUI selectedCard;

    private Vector3 previousSelectedCardPosition;

    public void DiscardHand()
    {
        foreach (var card in cardsInHand)
        {
            if (card != null)
            {
                // Entries may already have been destroyed by CardUI.SwapCards, and the Unity null
                // check skips them.
                Destroy(card.gameObject);
            }
        }
        cardsInHand.Clear();
    }

    public void AddCard(Card cardToAdd)
    {
        GameObject newCardObject = Instantiate(defaultCard, transform);
        CardUI cardUI = newCardObject.GetComponent<CardUI>();
        cardUI.card = cardToAdd;
        cardUI.cardLocation = CardLocation.Hand;
        cardUI.UpdateText();
        cardsInHand.Add(cardUI);
    }

    public void Update()
    {
        if (selectedCard != null && selectedCard.dragging) return;

        PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
        pointerEventData.position = Input.mousePosition;
        List<RaycastResult> raycastResults = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointerEventData, raycastResults);
        foreach(var raycastHit in raycastResults)
        {
            CardUI card = raycastHit.gameObject.GetComponent<CardUI>();
            // The last CardUI under the mouse becomes selected, and the previous one goes back to
            // its recorded position first.
            if(card != null && card != selectedCard)
            {
                if(selectedCard != null)
                {
                    selectedCard.transform.position = previousSelectedCardPosition;
                }
                previousSelectedCardPosition = card.transform.position;
                selectedCard = card;
                // A zero vector marks an unset resting position, which CardUI uses to snap back
                // after a drag.
                if(selectedCard.originalPosition == Vector3.zero)
                {
                    selectedCard.originalPosition = selectedCard.transform.position;
                }
            }
        }

        // The card rises at 750 units per second until its y reaches five times its resting y;
        // with a resting y of 100 it stops at 500.
        if(selectedCard != null && selectedCard.transform.position.y < previousSelectedCardPosition.y * 5 && !selectedCard.dragging && selectedCard.cardLocation == CardLocation.Hand)
        {
            selectedCard.transform.position += Vector3.up * 750 * Time.deltaTime;
            if(selectedCard.transform.position.y > previousSelectedCardPosition.y * 5)
            {
                selectedCard.transform.position = previousSelectedCardPosition + Vector3.up * previousSelectedCardPosition.y * 4;
            }
        }
    }
}
