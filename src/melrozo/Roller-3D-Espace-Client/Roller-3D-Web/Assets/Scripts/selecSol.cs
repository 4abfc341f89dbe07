/*
 * Floor selection in 2D mode: a press and release on the floor less than 1 pixel apart, neither
 * over UI, clears the objects' selection and selects the floor.
 */
using UnityEngine;

public class selecSol : MonoBehaviour {

	public Sol scriptSol;
	public GameObject outlineSol;
	public Global scriptGlobal;
	public bool bSolSelec=false;
	Color emissiveSolBase=new Color(0,0,0);
	Color emissiveSolSelec=new Color(63.0f/255.0f,200.0f/255.0f,251.0f/255.0f);
	public GameObject conteneurDimensions;
	Vector2 positionClic;


	void OnMouseDown(){
        if (Global.bMode2D && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            positionClic = Input.mousePosition;
        }	
	}

	void OnMouseUp(){
        if (Global.bMode2D && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            Vector2 positionRelachee = Input.mousePosition;
            Debug.Log(Vector2.Distance(positionRelachee, positionClic));

            // The distance under 1 pixel tells a click apart from a camera drag.
            if (Vector2.Distance(positionRelachee, positionClic) < 1)
            {
                scriptGlobal.razTousObjets();
                switchSelecSol(true);

            }
        }
	}
	
	/// <summary>
	/// Acts only when the state changes, and switches the outline, the material's emission colour
	/// and the dimensions container together.
	/// </summary>
	public void switchSelecSol(bool bSelec){
		if(bSolSelec != bSelec){
			bSolSelec=bSelec;
			outlineSol.SetActive (bSelec);
			Color colorEmissive = bSelec ? emissiveSolSelec : emissiveSolBase;
			scriptSol.GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", colorEmissive);
			conteneurDimensions.SetActive (bSelec);
		}

	}
}
