/*
 * Copies the current popup's value into this label's text, localized if flagged, and does nothing
 * when no popup is current.
 */
using UnityEngine;

public class UIPopupListControlledContentLabel : UILabel {
	public void SetCurrentSelection() {
		if( UIPopupListControlledContent.current != null )
			text = UIPopupListControlledContent.current.isLocalized ? Localization.Get( UIPopupListControlledContent.current.value ) : UIPopupListControlledContent.current.value;
	}
}
