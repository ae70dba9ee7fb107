using UnityEngine;

/// <summary>
/// The spot of a view where a notification hint about it is shown.
/// </summary>
public class NotificationHintController : MonoBehaviour
{
}
