using UnityEngine;

/// <summary>
/// A counter's pulse when its value rises; the additional animation plays too for a buff.
/// </summary>
public class PulseAnimation : MonoBehaviour
{
	public TweenScale pulseTweener;
	public GameObject aditionalAnimation;

	public void Pulse(bool a_useAditionalAnims)
	{
		pulseTweener.ResetToBeginning();
		pulseTweener.PlayForward();
		if (a_useAditionalAnims)
		{
			// Switching it on again restarts its effects.
			aditionalAnimation.SetActive(false);
			aditionalAnimation.SetActive(true);
		}
	}
}
