/*
 * Holds a tutorial icon's placement for each gender, index 0 male and 1 female, as sprite name,
 * local x and y, and an active flag. It is filled from a JSON object keyed "m" and "f" or captured
 * from a live UISprite, applied back to a sprite, and written into a JSON array with only the
 * active genders included.
 */
using SimpleJSON;
using UnityEngine;

namespace tutorial
{
	public class Icon
	{
		private const string KEY_MALE = "m";
		private const string KEY_FEMALE = "f";
		private const string KEY_NAME = "name";
		private const string KEY_X = "x";
		private const string KEY_Y = "y";

		private GenderData[] m_Data;

		public Icon()
		{
			m_Data = new GenderData[2];
			m_Data[0] = new GenderData();
			m_Data[1] = new GenderData();
		}

		public void LoadFrom(JSONNode json)
		{
			m_Data[0].LoadFrom(json[KEY_MALE]);
			m_Data[1].LoadFrom(json[KEY_FEMALE]);
		}

		public void LoadFrom(UISprite sprite, bool male)
		{
			getData(male).LoadFrom(sprite);
		}

		public void SetTo(UISprite sprite, bool male)
		{
			getData(male).SetTo(sprite);
		}

		public void Deactivate()
		{
			m_Data[0].Deactivate();
			m_Data[1].Deactivate();
		}

		public void AddTo(JSONArray json)
		{
			JSONNode item = JsonUtils.CreateObject();
			m_Data[0].AddTo(item, KEY_MALE);
			m_Data[1].AddTo(item, KEY_FEMALE);

			// An icon with neither gender active adds nothing to the array.
			if (item.Count > 0) {
				json.Add(item);
			}
		}

		private GenderData getData(bool male)
		{
			return male ? m_Data[0] : m_Data[1];
		}

		private class GenderData
		{
			private string m_Sprite;
			private Vector2 m_Pos;
			private bool m_IsActive;

			public GenderData()
			{
				m_Pos = new Vector2();
			}

			public void LoadFrom(UISprite sprite)
			{
				m_IsActive = sprite.gameObject.activeSelf;
				m_Sprite = sprite.spriteName;
				m_Pos.x = sprite.transform.localPosition.x;
				m_Pos.y = sprite.transform.localPosition.y;
			}

			public void LoadFrom(JSONNode json)
			{
				// Without a name key the gender is marked inactive and any x or y is ignored.
				if (JsonUtils.HasKey(json, KEY_NAME)) {
					m_Sprite = (string)json[KEY_NAME];
					m_Pos.x = json[KEY_X].AsFloat;
					m_Pos.y = json[KEY_Y].AsFloat;
					m_IsActive = true;
				}
				else {
					m_IsActive = false;
				}
			}

			public void SetTo(UISprite sprite)
			{
				// Only x and y are overwritten, so the sprite keeps its z; an inactive gender just
				// hides the sprite.
				if (m_IsActive) {
					sprite.gameObject.SetActive(true);
					sprite.spriteName = m_Sprite;
					Vector3 pos = sprite.transform.localPosition;
					pos.x = m_Pos.x;
					pos.y = m_Pos.y;
					sprite.transform.localPosition = pos;
					//Rounding position keeping aspect ration
					sprite.MakePixelPerfect();
				}
				else {
					sprite.gameObject.SetActive(false);
				}
			}

			public void Deactivate()
			{
				m_IsActive = false;
			}

			public void AddTo(JSONNode iconJson, string key)
			{
				if (!m_IsActive) {
					return;
				}

				JSONNode genderData = JsonUtils.CreateObject();
				genderData[KEY_NAME] = m_Sprite;
				// Positions are rounded on save, e.g. 12.6 is stored as 13.
				genderData[KEY_X].AsInt = Mathf.RoundToInt(m_Pos.x);
				genderData[KEY_Y].AsInt = Mathf.RoundToInt(m_Pos.y);

				iconJson[key] = genderData;
			}
		}
	}
}
