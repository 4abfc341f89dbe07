using UnityEngine;


public class dragRond : MonoBehaviour {
	
	Transform tParent;
	
	//si le curseur est sur le menu ou non (pour pas toucher avec les modules des a cote)
	public bool bCurseurOn;
	
	
	
	// Use this for initialization
	void Start () {
		
		tParent = transform.parent;
		
	}
	
	public selectionRectangle scriptSelection;
	
	//drag menurond
	public void OnDrag(){
		
		
		// Moves the parent, so the whole round menu follows the pointer in screen coordinates.
		tParent.position  = Input.mousePosition;
	
	}
	
	//fonction on pointer in/out
	public void OnPointerEnter(){
		// Read by the double-click detector so clicks count only over this menu.
		bCurseurOn = true;
		
	}
	
	public void OnPointerExit(){
		bCurseurOn = false;
		
	}
}
