/*
 * Shows the static icon when there are no items, and otherwise the animated icon, with its
 * particle renderers sorted one above the animated panel so they draw over it.
 */
using UnityEngine;

public class PacksTabIcon : MonoBehaviour {

    public GameObject baseIcon;
    public UIPanel AnimatedIconRoot;
    public ParticleSystem[] particles;
	
	public void UpdateIcon(bool hasItems){
		
			if(!hasItems){
				baseIcon.SetActive(true);
				AnimatedIconRoot.gameObject.SetActive(false);				

			}else{
				baseIcon.SetActive(false);
                AnimatedIconRoot.gameObject.SetActive(true);

				for(int i = 0; i < particles.Length; i++)
				{
					particles[i].GetComponent<Renderer>().sortingOrder = AnimatedIconRoot.sortingOrder + 1;
				} 
				

			}
		}
}
