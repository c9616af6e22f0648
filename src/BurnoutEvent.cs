/*
 * Builds this event's effects at play time, adding two points to Art, Design or Programming for
 * each matching non-Bugs effect on the cards in the turn slots, then applies them and shrinks the
 * next hand.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "Burnout", menuName = "Events/Burnout Event")]
public class BurnoutEvent : Card
{
    private CardUI[] otherCards;

    public override void PlayCard()
    {
        effects = new Effect[3];
        for (int i = 0; i < 3; i++)
        {
            effects[i].barToAffect = (Criteria)i;
            effects[i].effectValue = 0;
        }

        Debug.Log("RAINY DAY");

        otherCards = FindObjectOfType<TurnManager>().cardSlots;

        foreach(CardUI slot in otherCards)
        {
            if(slot.card != null)
            {
                foreach(var effect in slot.card.effects)
                {
                    if(effect.barToAffect != Criteria.Bugs)
                    {
                        effects[(int)effect.barToAffect].effectValue += 2;
                    } 
                }
            }
        }

        base.PlayCard();

        // Deck.DealNewCards uses this for the deal later in the same submitted turn and then
        // restores 5, so only one hand has three cards.
        FindObjectOfType<Deck>().handSize = 3;
    }
}
