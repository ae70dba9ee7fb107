/*
 * Disposes a WWW request, and does nothing when it is null.
 */
using UnityEngine;

public static class WWWDispose
{
	public static void SafeDispose(WWW a_www)
	{
		if (a_www != null)
		{
			a_www.Dispose();
		}
	}
}
