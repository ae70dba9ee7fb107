using System.Collections.Generic;
using System.Collections.ObjectModel;
using SimpleJSON;

namespace tutorial
{
	/// <summary>
	/// The icons of the tutorial's messages, from a JSON object of arrays keyed by message number,
	/// each icon as Icon reads it; saved back to the same shape.
	/// </summary>
	public class IconsConfig
	{
		private Dictionary<int, List<Icon>> mIcons = new Dictionary<int, List<Icon>>();

		public IconsConfig(string a_json)
		{
			JSONClass json = JSON.Parse(a_json) as JSONClass;
			if (json == null)
			{
				return;
			}
			foreach (KeyValuePair<string, JSONNode> message in json)
			{
				List<Icon> icons = new List<Icon>();
				for (int i = 0; i < message.Value.Count; i++)
				{
					Icon icon = new Icon();
					icon.LoadFrom(message.Value[i]);
					icons.Add(icon);
				}
				mIcons[int.Parse(message.Key)] = icons;
			}
		}

		/// <summary>
		/// Null when the message has no icons.
		/// </summary>
		public IList<Icon> GetIcons(int a_message)
		{
			List<Icon> icons;
			return mIcons.TryGetValue(a_message, out icons) ? icons : null;
		}

		/// <summary>
		/// Takes the sprites' names, places and visibility as the message's icons for one sex.
		/// </summary>
		public void Save(int a_message, ReadOnlyCollection<UISprite> a_sprites, bool a_male)
		{
			List<Icon> icons;
			if (!mIcons.TryGetValue(a_message, out icons))
			{
				icons = new List<Icon>();
				mIcons[a_message] = icons;
			}
			for (int i = 0; i < a_sprites.Count; i++)
			{
				if (i == icons.Count)
				{
					icons.Add(new Icon());
				}
				icons[i].LoadFrom(a_sprites[i], a_male);
			}
		}

		public string ToJson()
		{
			JSONClass json = new JSONClass();
			foreach (KeyValuePair<int, List<Icon>> message in mIcons)
			{
				JSONArray icons = new JSONArray();
				foreach (Icon icon in message.Value)
				{
					icon.AddTo(icons);
				}
				if (icons.Count > 0)
				{
					json.Add(message.Key.ToString(), icons);
				}
			}
			return json.ToString();
		}
	}
}
