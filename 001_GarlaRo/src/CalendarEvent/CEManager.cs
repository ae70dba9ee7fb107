/*
 * Runs the single calendar decor event. ParsePromoJSON picks the "DecorAction" entry, the end time
 * is kept as a realtimeSinceStartup mark, and the named bundle is loaded through CEBundleLoader
 * into CEConfig. SetStateVariables makes every state change: it reschedules the expiry timer,
 * saves or clears the PlayerPrefs copy and raises OnStateChanged. Only a fully loaded event is
 * saved, as remaining seconds plus a Unix timestamp, and the constructor restores it with the
 * elapsed wall time subtracted.
 */
using UnityEngine;
using SimpleJSON;
using System;

namespace CalendarEvent
{
	public class CEManager : Singleton<CEManager>, IDataContainer
	{

		/*/////////////////////////////////////////////////////*/
		// const
		/*/////////////////////////////////////////////////////*/

		private const string KEY_BUNDLE_NAME = "name";
		private const string KEY_PARAMS = "params";
		/// <summary>
		/// This holds remaining seconds, read with AsInt, not a calendar date.
		/// </summary>
		private const string KEY_END_ID = "date_finish";
		private const string KEY_SAVE_TIME = "save_time";
		
		private const string VALUE_DECOR_ACTION = "DecorAction";

		private const string KEY_SAVE_TO_PREF = "CEManager.event";
		
		/*/////////////////////////////////////////////////////*/
		// vars
		/*/////////////////////////////////////////////////////*/
		private CEConfig mConfig;
		private CEBundleLoader mLoader;
		
		private float mEventFinishTimeMark = 0.0f;
		private bool mGraphicIsReady = false;
	
		/// <summary>
		/// In seconds; an event must have more than this left to start, to be restored or to be
		/// saved.
		/// </summary>
		private const int MIN_VALUABLE_EVENT_TIME = 60;

		/*/////////////////////////////////////////////////////*/
		// constructor, destructor
		/*/////////////////////////////////////////////////////*/
		public CEManager()
		{
			mConfig = new CEConfig();
			mLoader = new CEBundleLoader();
			
			mLoader.OnComplete += OnLoadingComplete;
			mLoader.OnError += OnLoadingError;

			// Because this runs in the constructor, a saved event starts loading when the
			// singleton is first created.
			TryRestoreEventFromPreferences();
		}

		/*/////////////////////////////////////////////////////*/
		// events
		/*/////////////////////////////////////////////////////*/
		public event Action OnStateChanged;
		public event Action OnLoadingGraphicComplete;

		/*/////////////////////////////////////////////////////*/
		// interface
		/*/////////////////////////////////////////////////////*/
		public void Reset()
		{
			mEventFinishTimeMark = 0.0f;
			Timer.instance.Remove( EventTimeIsOver );
			
			mGraphicIsReady = false;
			mConfig.Reset();
			
			mLoader.Reset();
		}
		


		/*/////////////////////////////////////////////////////*/
		// properties
		/*/////////////////////////////////////////////////////*/

		public bool hasActiveEvent
		{
			// The mark is relative to the current app run, which is why saving converts it to
			// remaining seconds.
			get{ return mEventFinishTimeMark > Time.realtimeSinceStartup; }
		}

		public bool graphicIsReady
		{
			get{ return mGraphicIsReady && hasActiveEvent; }
		}

		public bool isLoadingGraphic
		{
			get{ return mLoader.inProgress;}
		}

		public CEConfig config
		{
			get{ return mConfig; }
		}

		public void ParsePromoJSON( SimpleJSON.JSONNode json )
		{
			bool foundEvent = false;
			// Only the first matching entry is used; if none matches, the current event and its
			// save are dropped.
			for( int i = 0; i < json.Count; ++i )
			{
				if ( json[i]["type"].Value == VALUE_DECOR_ACTION )
				{
					ParseInternal( json[i] );
					foundEvent = true;
					break;
				}
			}
			if ( !foundEvent )
				ResetInGame();
		}

		private void ResetInGame()
		{
			Reset();
			ClearPreferencesSave();
		}

		private void ParseInternal( SimpleJSON.JSONNode json )
		{
			int endInSeconds = json[KEY_END_ID].AsInt;
			// Example: a value of 3600 starts an event that ends 3600 seconds from now, with
			// graphics not yet ready. A value of 60 or less, or a first-session state other than
			// the two below, drops the event.
			if ( endInSeconds > MIN_VALUABLE_EVENT_TIME && canStartEvent )
			{
				// Graphics are marked not ready here, so the save stays cleared until the bundle
				// has loaded.
				SetStateVariables( Time.realtimeSinceStartup + endInSeconds, false );
				mLoader.Load( json[KEY_PARAMS][KEY_BUNDLE_NAME].Value );
			}
			else
			{
				ResetInGame();
			}
		}


		private bool canStartEvent
		{
			get
			{
				FirstSessionData.EState state = FirstSessionData.GetCurrentState();
				return state == FirstSessionData.EState.JoinedToSocialNetwork
				    || state == FirstSessionData.EState.HermitWay;
			}
		}

	
		private void OnLoadingComplete( CEAssets assets )
		{
			mConfig.Load( assets );

			// The same end mark with graphics now ready is the change that writes the save.
			SetStateVariables( mEventFinishTimeMark, true );
			SaveCalls.Call( OnLoadingGraphicComplete );
		}
		

		private void OnLoadingError()
		{
			// After an error the event stays active but graphicIsReady stays false, and scene
			// managers are still notified.
			SetStateVariables( mEventFinishTimeMark, false );
			SaveCalls.Call( OnLoadingGraphicComplete );
		}

		/*/////////////////////////////////////////////////////*/
		// Saving
		/*/////////////////////////////////////////////////////*/
		private void SaveCurrentEventToPreferences()
		{
			int endIn = Mathf.RoundToInt(mEventFinishTimeMark - Time.realtimeSinceStartup);
			// Example: a mark of 500 at realtime 100 gives endIn 400, which is saved; under 60
			// seconds, or with graphics not ready, the save is cleared.
			if( mGraphicIsReady == false || endIn < MIN_VALUABLE_EVENT_TIME )
			{
				ClearPreferencesSave();
			}
			else
			{
				JSONClass json = CreateJsonForParsing( mLoader.bundleName, endIn, true);
				PlayerPrefs.SetString(KEY_SAVE_TO_PREF, json.ToString());
				PlayerPrefs.Save();
			}
		}
	
		private void TryRestoreEventFromPreferences()
		{
			string json = PlayerPrefs.GetString(KEY_SAVE_TO_PREF, null);
			if ( string.IsNullOrEmpty(json) )
				return;

			try
			{
				JSONNode jsonObject = JSON.Parse( json );

				int endIn = jsonObject[KEY_END_ID].AsInt;

				long saveTimeStamp;
				// A missing or unparsable stamp leaves 0, and the adjustment is skipped.
				long.TryParse( jsonObject[KEY_SAVE_TIME].Value, out saveTimeStamp );
				if( saveTimeStamp > 0 )
				{
					DateTime saveTime = TimeUtils.FromUnixTimestamp( saveTimeStamp );
					// Example: 3600 seconds saved and 600 seconds passed since then gives 3000; a
					// negative difference, from a clock set back, is ignored.
					int timeDif = (int)TimeUtils.GetTimeDifference( saveTime );
					if( timeDif > 0)
						endIn -= timeDif;
				}

				if( endIn > MIN_VALUABLE_EVENT_TIME)
				{
					// The value is written back so that ParseInternal counts from the adjusted
					// time.
					jsonObject[KEY_END_ID] = endIn.ToString();
					ParseInternal( jsonObject );
				}
			}
			catch( System.Exception ex )
			{
				Debug.LogException( ex );
			}
			finally
			{
				// The save is cleared even after a successful restore; it is written again once
				// the bundle loads.
				ClearPreferencesSave();
			}
		}

		private void ClearPreferencesSave()
		{
			if ( PlayerPrefs.HasKey( KEY_SAVE_TO_PREF ) )
			{
				PlayerPrefs.DeleteKey( KEY_SAVE_TO_PREF );
				PlayerPrefs.Save();
			}
		}

		private void SetStateVariables( float eventFinishTimeMark, bool graphicIsReady )
		{
			// An unchanged state returns early, with no timer reset, no save and no
			// OnStateChanged.
			if ( Mathf.Approximately( eventFinishTimeMark, mEventFinishTimeMark) && mGraphicIsReady == graphicIsReady )
				return;

			mEventFinishTimeMark = eventFinishTimeMark;
			Timer.instance.Remove( EventTimeIsOver );

			float delta = mEventFinishTimeMark - Time.realtimeSinceStartup;
			// A mark that has already passed schedules nothing; delta is clamped to 0 only for the
			// log line.
			if ( delta > 0 )
			{
				Timer.instance.AddDelayCall( EventTimeIsOver, delta );
			}
			else
			{
				delta = 0;
			}

			mGraphicIsReady = graphicIsReady;
			SaveCurrentEventToPreferences();

			SaveCalls.Call( OnStateChanged );

			Debug.LogFormat("[CEManager] OnStateChange {0}, {1}", delta, mGraphicIsReady );
		}


		private void EventTimeIsOver()
		{
			// A zero mark makes hasActiveEvent false, clears the save and notifies listeners.
			SetStateVariables( 0, false );
		}


		/*/////////////////////////////////////////////////////*/

		public static JSONClass CreateJsonForParsing( string bundleName, int endIn, bool addTimeStamp )
		{
			// Builds the shape that ParseInternal reads: params.name, date_finish as a string, and
			// save_time when asked, so a saved event round-trips.
			JSONClass jsonClass = new JSONClass();
			
			jsonClass[KEY_PARAMS][KEY_BUNDLE_NAME] = bundleName;
			jsonClass.Add(KEY_END_ID, endIn.ToString());
			
			if ( addTimeStamp )
				jsonClass.Add(KEY_SAVE_TIME, TimeUtils.GetTimeStamp());
			
			return jsonClass;
		}


	}

}
