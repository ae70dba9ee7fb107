/*
 * Top panel for the house scene. Edit mode hides the configured objects, and click toggling also
 * switches the event camera.
 */
using UnityEngine;

public class HouseTopPanel : TopPanel
{
    public GameObject[] objectsToHide;

    public void EnterEditMode()
    {
        ShowObjects(false);
    }

    public void ExitEditMode()
    {
        ShowObjects(true);
    }

    /// <summary>
    /// Both the panel's event camera and every child component are switched, so no input reaches
    /// the panel while disabled.
    /// </summary>
    protected override void SetClickEnable(bool value)
    {
        eventCamera.enabled = value;
        foreach (var component in mComponents)
        {
            component.SetClickEnable(value);
        }
    }

    private void ShowObjects(bool value)
    {
        // Each entry in objectsToHide must be assigned, because entries are not null-checked.
        for (int i = 0; i < objectsToHide.Length; i++)
        {
            objectsToHide[i].SetActive(value);
        }
    }
}
