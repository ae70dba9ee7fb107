/*
 * Turns off the UIButton on this object once, at Start.
 */
using UnityEngine;
[RequireComponent(typeof(UIButton))]
public class DisableUIButton : MonoBehaviour
{
    private void Start()
    {
        base.gameObject.GetComponent<UIButton>().isEnabled = false;
    }
}
