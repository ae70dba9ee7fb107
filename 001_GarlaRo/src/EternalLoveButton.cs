/*
 * Sets the petal particles' render queue ten above the panel's starting queue, so they draw after
 * it.
 */
using UnityEngine;

public class EternalLoveButton : MonoBehaviour 
{
	public ParticleSystem petalsParticles;
	public UIPanel panel;
	
	void Start () 
	{
		petalsParticles.GetComponent<Renderer>().material.renderQueue = panel.startingRenderQueue + 10;
	}
}
