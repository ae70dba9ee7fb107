/*
 * Finishes loading the Tops scene and saves and restores its view through scene history. The state
 * is a string "tab/player/firstTab", for example "2/42/False". ApplyState stores its parts in
 * fields, and OnSceneLoadFinish hands those fields to the main window.
 */
using UnityEngine;
using System;
using Scene.History;

namespace GarlaRo.Tops.Game
{
public	class TGSceneLogic : ObjectsLoadingManager, ISHObject
	{
		public	GarlaRo.Tops.Interface.TIMainWindow	mainWindow;

		string									_savedTabNameOrTabIndex;
		string									_savedSelectedPlayerID;
		bool									_savedFirstTab;
			
		#region scene history interface
		
		protected override void OnSceneLoadFinish()
		{
			mainPartFinished = true;
			// The toggle defaults to the first category before the teleporter is told the object
			// has loaded. The window is built afterwards from whatever values the fields hold.
			_savedFirstTab = true; //by default first category is selected
			
			Singleton<SceneTeleporter>.instance.OnSceneHistoryObjectLoaded(this);
 	        
			mainWindow.Init(Singleton<TGDataManager>.instance.allData,
			                new TGCategoryPresenter(),
			                _savedTabNameOrTabIndex, _savedSelectedPlayerID, _savedFirstTab);
		}
		
		public SHData GetCurrentState()
		{
			string data = string.Format("{0}/{1}/{2}", mainWindow.activeTabIndex, mainWindow.selectedPlayerID, mainWindow.isFirstTab);
			return new SHData(data);
		}

		public void ApplyState(SHData a_state, bool a_sceneStart)
		{
	        try
	        {                
				_savedFirstTab = true;
				string[] datas = a_state.data.Split('/');
				_savedTabNameOrTabIndex = datas[0];
				// Only a three-part state carries the player and the toggle, and a single part
				// sets just the tab name or index. A bad bool is logged, and the parts already set
				// are kept.
				if(datas.Length == 3)
				{
					_savedSelectedPlayerID = datas[1];
					_savedFirstTab =  bool.Parse(datas[2]);
				}
	        }
	        catch (Exception exc)
	        {
	            Debug.LogException(exc);
	        }
		}
		
		#endregion
	}
}
