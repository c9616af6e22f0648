/*
 * Removes one bug from each bar, pending or already shown, then applies this card's own effects.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "Cross-discipline", menuName = "Events/Cross-Discipline")]
public class CrossDisciplineEvent : Card
{
    public override void PlayCard()
    {
        foreach (ProgressBar bar in bars.Values)
        {
            if (bar.totalBugsToAdd != 0)
            {
                bar.totalBugsToAdd--;
            }
            else if (bar.buggedTiers > 0 && bar.barTiers[bar.tiers - bar.buggedTiers].color ==  bar.bugColor)
            {
                // Bugs fill from the top, so with 5 tiers and 2 bugged the bugged indices are 3
                // and 4, and index 3 is restored.
                bar.barTiers[bar.tiers - bar.buggedTiers].color = bar.baseColor;
                bar.buggedTiers--;
            }
        }

        base.PlayCard();
    }
}
