/*
 * Shows one animated hint at a time under a top-panel component. A request for a different
 * component first hides the current hint. Once hiding ends, it destroys that hint and shows the
 * new text. A repeat request for the component that already has a hint is ignored.
 */
using UnityEngine;

public class TopPanelHintController : MonoBehaviour
{
    public HintSystem.AnimatedHint hintPrefab;

    private GameObject mCurrentComponent;
    private string mCurrentTextToShow;
    private HintSystem.AnimatedHint mHintInstance;

    public void ShowHint(GameObject component, string textToShow)
    {
        if (mHintInstance == null)
        {
            mCurrentComponent = component;
            ShowHint(textToShow);
            return;
        }

        if (component != mCurrentComponent)
        {
            mCurrentComponent = component;
            mCurrentTextToShow = textToShow;

            // The hide-end handler is swapped so that destroying the old hint is followed by
            // showing the stored new text.
            mHintInstance.OnHideEnd -= ClearHint;
            mHintInstance.OnHideEnd += EarlyClearHint;
            mHintInstance.Hide();
        }
    }

    private void EarlyClearHint()
    {
        ClearHint();
        ShowHint(mCurrentTextToShow);
    }

    private void ClearHint()
    {
        Destroy(mHintInstance.gameObject);
        mHintInstance = null;
    }

    private void ShowHint(string textToShow)
    {
        // The hint is created as a child of the current component and destroys itself via
        // ClearHint once it finishes hiding. It shows for 2 seconds.
        mHintInstance = GameObjectUtils.AddChild<HintSystem.AnimatedHint>(mCurrentComponent, hintPrefab, true, true);
        mHintInstance.OnHideEnd += ClearHint;

        mHintInstance.Show(new HintSystem.StringHintInfo(textToShow, 2f));
    }
}
