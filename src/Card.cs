/*
 * Base card asset: PlayCard sends each Effect to its bar in the static bars map, which ProgressBar
 * instances fill on Start, and the bars only hold the amounts until their ApplyEffects runs.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New Card", menuName = "Cards/New Card")]
public class Card : ScriptableObject
{
    public string Name;
    public string Subtitle;

    [TextArea(3, 5)]
    public string Description;

    public Sprite image;


    public Effect[] effects;

    public static Dictionary<Criteria, ProgressBar> bars = new Dictionary<Criteria, ProgressBar>();
    public virtual void PlayCard()
    {
        foreach (Effect effect in effects)
        {
            if (effect.barToAffect == Criteria.Bugs)
            {
                ApplyBugsToBar(effect.effectValue);
            }
            else
            {
                bars[effect.barToAffect].AddProgress(effect.effectValue);
            }
        }
    }

    public void ApplyBugsToBar(int numBugs)
    {
        // Picks an index from 0 to Count-1 and casts it, so this relies on the registered keys
        // being the first Count values of Criteria.
        Criteria barToApplyTo = (Criteria)Random.Range(0, bars.Count);
        bars[barToApplyTo].AddBugs(numBugs);
    }
}
