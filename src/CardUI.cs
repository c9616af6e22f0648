/*
 * Shows a Card on a UI object and lets a hand card be dragged onto a non-hand CardUI to swap their
 * cards. Dragging only works at the Hand location. On release the card snaps back to
 * originalPosition, which Hand.Update and OnBeginDrag keep current. The dragging flag tells
 * Hand.Update to leave the card alone.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public enum CardLocation
{
    Hand, Discard, Active
}
public class CardUI : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    [Tooltip("The card to represent using this cardUI")]
    [SerializeField] public Card card;

    [Tooltip("The text field representing the card's name.")]
    [SerializeField] TextMeshProUGUI cardName;
    [Tooltip("The text field displaying the card's description.")]
    [SerializeField] TextMeshProUGUI cardDescription;
    [SerializeField] TextMeshProUGUI cardSubtitle;
    [SerializeField] Image cardImage;

    public CardLocation cardLocation;

    public bool dragging = false;

    public Vector3 originalPosition;
    // Start is called before the first frame update
    void Start()
    {
        UpdateText();
        dragging = false;
    }

    public void UpdateText()
    {
        // An empty slot clears every field so it shows blank.
        if (card == null)
        {
            cardName.text = "";
            cardDescription.text = "";
            cardSubtitle.text = "";
            cardImage.sprite = null;
            return;
        }
        cardName.text = card.Name;
        cardDescription.text = card.Description;
        cardSubtitle.text = card.Subtitle;
        cardImage.sprite = card.image;
    }

    public void PlayCard()
    {
        card.PlayCard();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (cardLocation != CardLocation.Hand) return;

        transform.position = eventData.position;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (cardLocation != CardLocation.Hand) return;

        // Only x is refreshed; y is kept because Hand.Update raises the hovered card, and the snap
        // back should land at the resting height.
        if (transform.position.x != originalPosition.x)
        {
            originalPosition.x = transform.position.x;
        }
        dragging = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (cardLocation != CardLocation.Hand) return;

        dragging = false;

        CardUI cardToSwap = null;
        List<RaycastResult> raycastResults = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, raycastResults);
        // If several non-hand CardUIs are under the pointer, the last one in the results wins.
        foreach (var raycastHit in raycastResults)
        {
            CardUI cardSlot = raycastHit.gameObject.GetComponent<CardUI>();
            if (cardSlot != null && cardSlot.cardLocation != CardLocation.Hand)
            {
                cardToSwap = cardSlot;
            }
        }
        if (cardToSwap != null)
        {
            SwapCards(cardToSwap);
        }

        transform.position = originalPosition;
    }
    private void SwapCards(CardUI cardSlot)
    {
        Card tmp = cardSlot.card;
        cardSlot.card = card;
        card = tmp;
        cardSlot.UpdateText();

        UpdateText();

        // When the target slot was empty, this hand object now has no card and is destroyed;
        // Hand.DiscardHand skips such destroyed entries.
        if(card == null)
        {
            Destroy(gameObject);
        }
    }
}
