/*
 * Plays the drop-down menu animation forward or in reverse, and makes the object's CanvasGroup, if
 * present, block clicks only while open.
 */
using UnityEngine;

public class OpenCloseMenus : MonoBehaviour {

	CanvasGroup canvasRaycast;

	void Start () 
	{
		canvasRaycast = transform.gameObject.GetComponent<CanvasGroup>();
	}
	
	public void lancerAnim(bool bOuvrir)
	{
		if (bOuvrir)
        	GetComponent<Animation>().Play("AnimMenusDeroulants");
		else
			GetComponent<Animation>().Play("AnimMenusDeroulantsReverse");
        if(canvasRaycast!=null)
            canvasRaycast.blocksRaycasts=bOuvrir; 
	}
}
