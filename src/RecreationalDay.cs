/*
 * Builds its effects at play time to cancel the penalties on the filled turn slots, then applies
 * them.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Recreational Day", menuName = "Events/Recreational Day")]
public class RecreationalDay : Card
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


        otherCards = FindObjectOfType<TurnManager>().cardSlots;

        foreach (CardUI slot in otherCards)
        {
            if (slot.card != null)
            {
                foreach (var effect in slot.card.effects)
                {
                    if(effect.effectValue < 0 && effect.barToAffect != Criteria.Bugs)
                    {
                        // Subtracting a negative value adds its size: a slot card with Design -2
                        // gives Design +2 here, and since SubmitTurn adds both before
                        // ApplyEffects, the net change is zero.
                        effects[(int)effect.barToAffect].effectValue -= effect.effectValue;
                    }
                }
            }
        }

        base.PlayCard();
    }
}
