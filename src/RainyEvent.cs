/*
 * Builds its effects at play time, adding one point to Art, Design or Programming for each
 * matching non-Bugs effect on the filled turn slots, then applies them.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Rainy Day", menuName = "Events/Rainy Day Event Card")]
public class RainyEvent : Card
{
    private CardUI[] otherCards;

    public override void PlayCard()
    {
        effects = new Effect[3];
        for(int i = 0; i < 3; i++)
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
                        // Counts effects, not their values: a slot card with Art +3 and Art -1
                        // adds 2 to Art here.
                        effects[(int)effect.barToAffect].effectValue++;
                    } 
                }
            }
        }

        base.PlayCard();
    }
}
