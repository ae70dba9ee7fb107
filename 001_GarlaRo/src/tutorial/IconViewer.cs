/*
 * Shows a message's tutorial icons on the UISprite children of this object, using the IconsConfig
 * passed to SetConfig, which must be set before ShowMessage or SaveToConfig.
 */
using System.Collections.Generic;
using UnityEngine;

namespace tutorial
{
	public class IconViewer : MonoBehaviour
	{
		public UISprite IconPrefab;

		private IconsConfig	m_Config;
		private List<UISprite> m_Sprites;

		private void Awake()
		{
			m_Sprites = new List<UISprite>();
			updateSprites();
		}

		public void SetConfig(IconsConfig config)
		{
			m_Config = config;
		}

		public void ShowMessage(int message, bool male)
		{
			updateSprites();
			IList<Icon> icons = m_Config.GetIcons(message);
			int activeCount = 0;
			if (icons != null)
			{
				activeCount = icons.Count;
				for(int i = 0; i < icons.Count; i++)
				{
					// When a message has more icons than there are sprites, a new child is made
					// from IconPrefab.
					if (i >= m_Sprites.Count)
					{
						addNewSprite();
					}
					icons[i].SetTo(m_Sprites[i], male);
				}
			}

			// Sprites beyond the message's icon count are hidden, all of them when it has no
			// icons.
			for(int i = activeCount; i < m_Sprites.Count; i++)
			{
				m_Sprites[i].gameObject.SetActive(false);
			}
		}

		public void SaveToConfig(int message, bool male)
		{
			updateSprites();
			m_Config.Save(message, m_Sprites.AsReadOnly(), male);
		}

		private void updateSprites()
		{
			// The cached list is rebuilt only when its size differs from the child count.
			if (m_Sprites.Count == transform.childCount)
				return;

			m_Sprites.Clear();
			foreach(Transform t in transform)
			{
				UISprite sprite = t.GetComponent<UISprite>();
				if (sprite != null)
				{
					m_Sprites.Add(sprite);
				}
			}
		}

		private void addNewSprite()
		{
			UISprite sprite = GameObjectUtils.AddChild( gameObject, IconPrefab, true, false );
			m_Sprites.Add(sprite);
		}
	}
}
