/*
 * One signed change to one bar; Bugs values go to a random bar as bugs.
 */
using UnityEngine;

[System.Serializable]
public struct Effect
{
    [Tooltip("Which bar (Art, Design, Programming) to apply this affect to.")]
    public Criteria barToAffect;
    [Tooltip("What value to add to this bar. Set to negative to decrease the value.")]
    public int effectValue;
}
