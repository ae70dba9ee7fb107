/*
 * Button handlers for the city screen. Most pass a fixed scene shortcut to the teleporter, others
 * open windows through the window helper or the wheel data, and one forwards to the scene logic.
 * None of them reads its GameObject parameter.
 */
using UnityEngine;

public class CityButtonsBehavier : MonoBehaviour
{
    public CitySceneLogic sceneLogic;

    public void ShowShop (GameObject go)
    {
        Singleton<SceneTeleporter>.instance.GoByShortcut ("ChooseShop");
    }

    public void ShowBank (GameObject go)
    {
        Singleton<SceneTeleporter>.instance.GoByShortcut ("ShowRoom");
    }

    public void StartTVShow (GameObject go)
    {
        Singleton<SceneTeleporter>.instance.GoByShortcut ("ShowTypeSelect");
    }

    public void ShowCityCenter (GameObject go)
    {
        Singleton<SceneTeleporter>.instance.GoByShortcut ("TrainingRoom");
    }

    public void ShowOffice (GameObject go)
    {
        Singleton<SceneTeleporter>.instance.GoByShortcut ("OfficeScene");
    }

    public void OpenStorage (GameObject go)
    {
        winSystem.WinHelper.ShowStorage ();
    }

    public void ShowVipShop (GameObject go)
    {
        Singleton<SceneTeleporter>.instance.GoByShortcut ("BuffShop");
    }

    public void ShowHouse (GameObject go)
    {
        Singleton<SceneTeleporter>.instance.GoByShortcut ("House");
    }

    public void ShowBeautyShop (GameObject go)
    {
        // Unlike the other shortcuts, this one names a sub-path after the slash.
        string shortcut = "BeautyShop/salon";
        Singleton<SceneTeleporter>.instance.GoByShortcut (shortcut);
    }

    /// <summary>
    /// Takes no GameObject, unlike most handlers, and only opens the coming soon window.
    /// </summary>
    public void ShowDummyTop ()
    {
        OpenComingSoonWindow ();
    }

    public void ShowTop (GameObject go)
    {
        Singleton<SceneTeleporter>.instance.GoByShortcut ("Tops");
    }

    public void ShowThisWeekTop (GameObject go)
    {
        Singleton<SceneTeleporter>.instance.GoByShortcut ("TopsThisWeek");
    }

    public void ShowLastWeekTop (GameObject go)
    {
        Singleton<SceneTeleporter>.instance.GoByShortcut ("TopsLastWeek");
    }

    /// <summary>
    /// This and the other private handlers can be reached only by name-based messaging such as
    /// SendMessage, not by direct calls from other classes.
    /// </summary>
    void ShowCloseTopsPanel (GameObject go)
    {
        sceneLogic.ShowCloseTopsPanel ();
    }

    void ShowAchivementsWindow (GameObject go)
    {
        winSystem.WinHelper.ShowAchievements (Singleton<User>.instance.playerData, true);
    }

    void OpenHelpWindow (GameObject go)
    {
        winSystem.WinHelper.ShowHelpWindow ();
    }

    public void OpenWheelOfFortune ()
    {
        // The wheel window is opened through the wheel data singleton rather than through
        // WinHelper.
        Singleton<WheelData>.instance.OpenWheelWindow ();
    }

    public void OpenInbox()
    {
        winSystem.WinHelper.OpenInbox();
    }

    void OpenSupportWindow ()
    {
        winSystem.WinHelper.ShowSupportWindow ();
    }

    void OpenComingSoonWindow ()
    {
        winSystem.WinHelper.ShowComingSoonWindow ();
    }
}
