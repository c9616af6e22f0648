/*
 * Displays a Project's name, requirements and deadline; ChangeProject also starts a new round on
 * the TurnManager.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[SelectionBase]
public class ProjectUI : MonoBehaviour
{
    public Project project;

    [SerializeField] TextMeshProUGUI titleTextField;
    [SerializeField] TextMeshProUGUI subtitleTextField;
    [SerializeField] TextMeshProUGUI codingTextField;
    [SerializeField] TextMeshProUGUI artTextField;
    [SerializeField] TextMeshProUGUI designTextField;
    [SerializeField] TextMeshProUGUI deadlineTextField;
    [SerializeField] Image image;

    // Start is called before the first frame update
    public void Start()
    {
        UpdateText();
    }

    public void UpdateText()
    {
        titleTextField.text = project.projectName;
        subtitleTextField.text = project.subtitle;
        codingTextField.text = project.programmingRequired.ToString();
        artTextField.text = project.artRequired.ToString();
        designTextField.text = project.designRequired.ToString();
        // A duration of 10 shows "DEADLINE 10 TURNS".
        deadlineTextField.text = $"DEADLINE {project.projectDuration.ToString()} TURNS";
        image.sprite = project.image;
    }

    public void ChangeProject(Project ProjectSwap)
    {
        project = ProjectSwap;
        UpdateText();
        // TurnManager.PickNewProject reads activeProjectUI.project, so this must be called on that
        // UI and after the assignment above for the chosen project to set the bars.
        FindObjectOfType<TurnManager>().PickNewProject();

    }
}
