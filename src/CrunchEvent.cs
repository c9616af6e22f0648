/*
 * Plays every filled turn slot's card once more without calling base.PlayCard; SubmitTurn then
 * plays those cards again, so their effects count twice.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Crunch Card", menuName = "Cards/Crunch Event Card")]
public class CrunchEvent : Card
{
    private CardUI[] otherCards;

    public override void PlayCard()
    {
        Debug.Log("CRUNCH EVENT");

        otherCards = FindObjectOfType<TurnManager>().cardSlots;

        foreach(CardUI slot in otherCards)
        {
            if(slot.card != null)
            {
                slot.PlayCard();
            }
        }
    }
}
