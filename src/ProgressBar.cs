/*
 * Tracks one criterion as a row of coloured tier images. Cards only add to pending totals through
 * AddProgress and AddBugs. ApplyEffects then colours the tiers, with bugs growing down from the
 * top and progress filling up from the bottom, and clears the totals. ResetBar must run first to
 * build the tiers for a project.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public enum Criteria
{
    Art, Design, Programming, Bugs
}
public class ProgressBar : MonoBehaviour
{
    public Criteria barType;
    public int tiers;
    public int completeTiers;
    public TextMeshProUGUI text;
    public Color baseColor;
    public Color fillColor;
    public Color bugColor;
    public Image[] barTiers;


    public GameObject lineFillerPrefab;

    public int buggedTiers;

    public int totalBugsToAdd;
    private int totalProgressToAdd;
    public void Start()
    {
        // A one-slot array holding null, so ResetBar's cleanup loop has nothing to destroy before
        // the first project.
        barTiers = new Image[1];
        if(Card.bars.ContainsKey(barType))
        {
            Debug.LogError($"Two bars have the same type defined: {barType}. Please correct this.");
            return;
        }
        Card.bars.Add(barType, this);
    }
    public void AddProgress(int progressToAdd)
    {
        totalProgressToAdd += progressToAdd;
    }

    internal void AddBugs(int numBugs)
    {
        totalBugsToAdd += numBugs;
    }

    public void ResetBar(int newTierNum)
    {
        foreach(var tier in barTiers)
        {
            if (tier != null)
            {
                Destroy(tier.gameObject);
            }
        }
        tiers = newTierNum;

        barTiers = new Image[tiers];

        for(int i = 0; i < tiers; i++)
        {
            Image newTier = Instantiate(lineFillerPrefab, transform).GetComponent<Image>();
            newTier.color = baseColor;
            barTiers[i] = newTier;
        }
        completeTiers = 0;
        text.text = completeTiers.ToString();
        buggedTiers = 0;
    }

    public bool CheckCompletion()
    {
        return completeTiers == tiers;
    }
    public void ApplyEffects()
    {
        // Each bug takes the highest tier not yet bugged; turning a filled tier into a bug lowers
        // completeTiers, and extra bugs stop once every tier is bugged.
        for(int i = 0; i < totalBugsToAdd; i++)
        {
            int currentTier = tiers - 1 - buggedTiers;
            if(currentTier < 0)
            {
                break;
            }
            if (barTiers[currentTier].color == fillColor)
            {
                
                completeTiers--;
            }
            barTiers[currentTier].color = bugColor;
            buggedTiers++;
        }

        if(totalProgressToAdd > 0)
        {
            for (int i = 0; i < totalProgressToAdd; i++)
            {
                if (completeTiers >= barTiers.Length)
                {
                    break;
                }
                // A bugged tier at the fill point uses up one point and returns to base colour
                // without counting: with 4 of 5 complete and index 4 bugged, +2 clears the bug and
                // then fills it, giving 5.
                if (barTiers[completeTiers].color == bugColor)
                {
                    barTiers[completeTiers].color = baseColor;
                    buggedTiers--;
                }
                else
                {
                    barTiers[completeTiers].color = fillColor;
                    completeTiers++;
                }
            }
        }
        else
        {
            // Negative totals reset tiers downward from the top filled one: with completeTiers 3
            // and a total of -2, indices 2 and 1 return to base and the count becomes 1.
            for (int i = 0; i > totalProgressToAdd; i--)
            {
                if(completeTiers + i - 1 < 0)
                {
                    break;
                }
                barTiers[completeTiers + i - 1].color = baseColor;               
            }
            completeTiers += totalProgressToAdd;

        }
        // Keeps the count between 0 and tiers after negative totals.
        completeTiers = Mathf.Clamp(completeTiers, 0, tiers);

        text.text = completeTiers.ToString();

        totalBugsToAdd = 0;
        totalProgressToAdd = 0;
    }
}
