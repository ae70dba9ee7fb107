using UnityEngine;

/// <summary>
/// Shows the user's tickets in the top panel and can show a localized tickets hint under its hint
/// container.
/// </summary>
public class TopPanelTicketsComponent : TopPanelOneValueComponent
{
    public GameObject hintContainer;

    protected override UserResource.EType getType()
    {
        return UserResource.EType.Tickets;
    }

    protected override int getRealValue()
    {
        return Singleton<User>.instance.tickets;
    }

    protected void ShowHint()
    {
        TopPanel.instance.ShowHint(hintContainer, Singleton<FCLocalization>.instance.GetStr("ET_HINT_TICKETS"));
    }
}
