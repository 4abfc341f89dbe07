using UnityEngine;
using System.Collections;

public class doubleClickRondNewBehaviourScript : MonoBehaviour {

	
	float _threshold = 0.25f; //Threshold within which to detect the double tap. Adjust to your liking.
	
	
	
	public Animation animMasquer;
	
	dragRond scriptDragRond;
	// Use this for initialization
	void Start () {
		scriptDragRond = this.gameObject.GetComponent<dragRond>();
		StartCoroutine("DetectTouchInput");
	}
	

	
	//fonction correspondant a chercher le double click
	IEnumerator DetectTouchInput()
	{
		// Polls every frame for the object's lifetime. Clicks count only while the cursor is over
		// the round menu.
		while(true){
			if(scriptDragRond.bCurseurOn){
				float duration = 0f;
				bool doubleClicked = false;
				if (Input.GetMouseButtonDown(0))
				{
					// A second press within 0.25 s of the first toggles the menu.
					while (duration < this._threshold)
					{
						duration += Time.deltaTime;
						yield return new WaitForSeconds(0.005f);
						if (Input.GetMouseButtonDown(0))
						{
							doubleClicked = true;
							// Pushing duration to the threshold ends the wait after the first
							// second press.
							duration = this._threshold;
							
							switchMenu();
						}
					}
				}
			}
			yield return null;
		}
	}
	
	private void switchMenu(){
		
		// Only an x scale of exactly 1 counts as shown; any other value plays the show animation.
		if(animMasquer.transform.localScale.x == 1){
			animMasquer.Play("AnimationMasquer");
		}
		else{
			animMasquer.Play("AnimationAfficher");
		}
	}
}
