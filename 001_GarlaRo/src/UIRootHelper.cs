/*
 * On enable, raises UIRoot.manualHeight when the screen is taller than maxAcceptAspectRatio, so
 * the UI scale follows manualWidth.
 */
using UnityEngine;

[RequireComponent(typeof(UIRoot))]
public class UIRootHelper : MonoBehaviour {
	private UIRoot uiRoot;
	
	public int manualWidth;				//水平固定大小（决定UI缩放）
	public float maxAcceptAspectRatio = 1.67f;
	
	void Awake() {
		uiRoot = GetComponent<UIRoot>();
	}
	
	void OnEnable() {
		UpdateHeight();
	}
	
	private void UpdateHeight() {
		float r = (float)Screen.height / Screen.width;		//纵/横
		if( r > maxAcceptAspectRatio ) {							//超比例，主动调整manualHeight
			// For example, with manualWidth 640 on a 1080x2400 screen, r≈2.22 and the height
			// becomes 1422.
			int maxAcceptedHeigth = (int)(manualWidth * r);
			if( uiRoot.manualHeight != maxAcceptedHeigth ) {
				uiRoot.manualHeight = maxAcceptedHeigth;
			}
		}
	}
}
