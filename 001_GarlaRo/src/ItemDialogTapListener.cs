/*
 * Raises OnOtherClicked for clicks and drags while the pressed object is not this one.
 */
using System;
using UnityEngine;


public class ItemDialogTapListener : MonoBehaviour
{
    private bool firstClick = true;

    public event Action OnOtherClicked;

	public void Reset()
	{
		firstClick = true;
	}

    void OnEnable()
    {
        // The first click or drag after enabling or Reset is swallowed and raises nothing.
        firstClick = true;

        UICamera.onClick += OnClickHandler;
        UICamera.onDrag += OnDragHandler;
    }

    void OnDisable()
    {
        UICamera.onClick -= OnClickHandler;
        UICamera.onDrag -= OnDragHandler;
    }

    private void OnClickHandler(GameObject go)
    {
        if (firstClick)
        {
            firstClick = false;
            return;
        }

        if (UICamera.currentTouch.pressed != gameObject)
        {
            SaveCalls.Call(OnOtherClicked);
        }
    }

    /// <summary>
    /// Drags are handled as clicks, so the first drag also uses up the skipped event.
    /// </summary>
    private void OnDragHandler(GameObject go, Vector2 delta)
    {
        OnClickHandler(go);
    }
}
