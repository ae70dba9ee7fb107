/*
 * Holds a door's shop index and click callback from Init, which must run first, and reports that
 * index when clicked.
 */
using UnityEngine;
using House;

public class ChooseShopDoorHolder : MonoBehaviour 
{
	public DragCityCamera dragCameraObj;
	
	private System.Action<int> m_OnClick;
	private  int m_Index;
	
	public void Init(int doorIndex, System.Action<int> onClick, Camera dragCamera)
	{
		m_Index = doorIndex;
		m_OnClick = onClick;
		dragCameraObj.target = dragCamera.transform;
	}
	
	public void OnDoorClick()
	{
		SaveCalls.Call(m_OnClick, m_Index);
	}
}
