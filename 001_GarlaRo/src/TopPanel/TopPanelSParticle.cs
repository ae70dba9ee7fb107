using UnityEngine;

/// <summary>
/// A top-panel path particle: on landing it plays its effect and stays for DISABLE_DELAY, which
/// the path animation waits for before it ends.
/// </summary>
public class TopPanelSParticle : SParticle
{
	public const float DISABLE_DELAY = 0.5f;

	public TopPanelSParticle(Transform a_transform, float a_startProgress, PathRandDiapasones a_rand)
		: base(a_transform, a_startProgress, a_rand)
	{
	}

	protected override void OnFinish()
	{
		TopPanelPathParticle particle = transform.GetComponent<TopPanelPathParticle>();
		if (particle != null)
		{
			particle.AddFX();
		}
	}
}
