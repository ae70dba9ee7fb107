/*
 * Shows the loading_car texture as a Sprite in a UI2DSprite widget sized 306 by 178, and hides the
 * default widget.
 */
using UnityEngine;

namespace CalendarEvent
{
	public class LoadingCarEventManager : CarEventManager
	{
		public TK2DSpriteWidget defaultCarView;
		public UI2DSprite eventCarView;

		/// <summary>
		/// The rect is one pixel narrower than the widget: 305 by 178 from the texture origin.
		/// Pivot Vector2.one is the top-right corner.
		/// </summary>
		private static readonly Rect TEXTURE_RECT = new Rect(Vector2.zero, new Vector2( WIDTH-1f, HEIGHT ) );
		private const int WIDTH = 306;
		private const int HEIGHT = 178;

		protected override void ApplyEventCarView ()
		{
			Sprite sprite = Sprite.Create( carEventTexture, TEXTURE_RECT, Vector2.one );

			SetCarEventViewState(true);
			eventCarView.sprite2D = sprite;
			eventCarView.width = WIDTH;
			eventCarView.height = HEIGHT;
		}

		protected override void SetCarEventViewState (bool eventEnabled)
		{
			defaultCarView.enabled = ! eventEnabled;
			eventCarView.gameObject.SetActive( eventEnabled );
		}
	}

}
