/*
 * Project data asset; the three required amounts become bar tier counts and the duration becomes
 * the turn limit.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Project", menuName = "Projects/New Project")]
public class Project : ScriptableObject
{
    public string projectName;
    public string subtitle;
    public Sprite image;
    public int artRequired;
    public int designRequired;
    public int programmingRequired;
    public int projectDuration;
}
