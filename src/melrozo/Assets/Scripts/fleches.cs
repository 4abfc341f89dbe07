/*
 * Drag handle for the floor. Pressing it blocks object selection, selects the floor and starts
 * Sol's resize, along X when bLargeur is true and along Z otherwise. Releasing it re-enables
 * selection and stops that resize.
 */
using UnityEngine;

public class fleches : MonoBehaviour {

	Vector3 screenPoint;
	Vector3 offset;
	public Sol scriptSol;
	public Global scriptGlobal;
	public bool bLargeur=true;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnMouseDown() {
        Global.bSelecPossible = false;
		scriptGlobal.switchSelecSol (true);
		if(bLargeur){
			scriptSol.lanceRedimX(true);
		}else{
			scriptSol.lanceRedimZ(true);
		}
	}

	void OnMouseUp(){
        Global.bSelecPossible = true;
		if(bLargeur){
			scriptSol.lanceRedimX(false);
		}else{
			scriptSol.lanceRedimZ(false);
		}
	}

	void OnMouseDrag(){
	}
}
