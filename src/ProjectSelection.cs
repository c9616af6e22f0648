/*
 * When enabled, fills each option with a different random project from the list and makes its
 * button start that project through selectedCard.ChangeProject.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ProjectSelection : MonoBehaviour
{
    [SerializeField] GameObject[] options;
    [SerializeField] ProjectUI selectedCard;

    [SerializeField] List<Project> gamesToChooseFrom;

    private void OnEnable()
    {
        RandomiseOptions();
    }

    private void RandomiseOptions()
    {
        foreach(var option in options)
        {
            int projectIndex = Random.Range(0, gamesToChooseFrom.Count);
            Project projectToUse = gamesToChooseFrom[projectIndex];
            // Removing the pick keeps the options distinct, so the list needs at least as many
            // projects as there are options.
            gamesToChooseFrom.RemoveAt(projectIndex);
            var project = option.GetComponentInChildren<ProjectUI>();
            project.project = projectToUse;
            project.UpdateText();
            option.GetComponent<Button>().onClick.AddListener(() => selectedCard.ChangeProject(project.project));
        }
    }
}
