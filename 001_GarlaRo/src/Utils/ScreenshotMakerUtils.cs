using UnityEngine;

namespace Utils
{
	/// <summary>
	/// Pictures of what a camera sees.
	/// </summary>
	public static class ScreenshotMaker
	{
		/// <summary>
		/// The camera's view at the screen's size, as PNG.
		/// </summary>
		public static byte[] ScreenCapture(Camera a_camera)
		{
			int width = Screen.width;
			int height = Screen.height;
			RenderTexture target = new RenderTexture(width, height, 24);
			a_camera.targetTexture = target;
			a_camera.Render();
			RenderTexture.active = target;
			Texture2D shot = new Texture2D(width, height, TextureFormat.RGB24, false);
			shot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
			a_camera.targetTexture = null;
			RenderTexture.active = null;
			Object.Destroy(target);
			byte[] png = shot.EncodeToPNG();
			Object.Destroy(shot);
			return png;
		}
	}
}
