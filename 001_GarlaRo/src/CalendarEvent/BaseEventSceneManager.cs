/*
 * Base for scene components that restyle themselves with event assets. Awake applies them at once
 * when CEManager reports graphics ready; otherwise it subscribes to OnLoadingGraphicComplete
 * unless onlyOnAwake is true. OnDestroy unsubscribes in every case.
 */
using UnityEngine;

namespace CalendarEvent
{
	public abstract class BaseEventSceneManager : MonoBehaviour
	{
		
		private void Awake()
		{
			if ( CEManager.instance.graphicIsReady )
			{
				ApplyEventBundles();
			}
			else if ( !onlyOnAwake )
			{
				CEManager.instance.OnLoadingGraphicComplete += OnLoadingGraphicComplete;
			}
		}
		
		
		private void OnDestroy()
		{
			CEManager.instance.OnLoadingGraphicComplete -= OnLoadingGraphicComplete;
		}
		
		/// <summary>
		/// CEManager also raises this event after a failed load, so ApplyEventBundles must handle
		/// assets that are missing.
		/// </summary>
		private void OnLoadingGraphicComplete()
		{
			ApplyEventBundles();
		}
		
		protected abstract void ApplyEventBundles();
		
		protected virtual bool onlyOnAwake
		{
			get
			{
				return false;
			}
		}
	}

}
