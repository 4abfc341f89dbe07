using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Spins the 3D object while active and not dragged; a drag turns it in fixed steps.
/// </summary>
public class dragObjetDemo3D : MonoBehaviour {
	
	public Transform Objet3D;
	
	//parent
	public GameObject conteneurDemo3D;
	
	public bool bActif;
	public bool isDrag = false;
	private Vector2 posBouton3D;
	
	// Use this for initialization
	void Start () {
		posBouton3D = this.transform.position;
		
	}
	
	void Update(){
		if(bActif){
			if(!isDrag){
				// 20 degrees per second around world Z, independent of frame rate.
				Objet3D.Rotate (0f,0f,20f * Time.deltaTime,Space.World);
			}
			
			
		}
		
	}
	
	
	
	/// <summary>
	/// Active/desactive le drag
	/// </summary>
	/// <param name="bActiver">activation/desactivation</param>
	
	public void activerDemo3D(bool bActiver){
		
		// Activation also switches the automatic spin on or off.
		this.gameObject.SetActive (bActiver);
		
		bActif = bActiver;
	}
	

	
	/// <summary>
	/// onDown button : debut du drag.
	/// </summary>
	
	public void onButtonDown(){
		isDrag = true;
		// The reference position is refreshed at each drag start.
		posBouton3D = this.transform.position;
	}
	
	public void onButtonUp(){
		isDrag = false;
	}
	
	
	private Vector2 precPosSouris = Vector2.zero;
	
	private Vector2 angleInit;
	
	public void onDrag(){
		
		Vector2 posSouris = Input.mousePosition;
		
		

		// Moves of 5 pixels or less leave precPosSouris unchanged, so slow drags add up until they
		// pass 5.
		if( Vector2.Distance(precPosSouris,posSouris) > 5){
			
			
			angleInit.x = Objet3D.localEulerAngles.x;
			angleInit.y = Objet3D.localEulerAngles.z;
			
			
			
			float width = Screen.width;
			float height = Screen.height;
			
			//Coté gauche/droit
			
			//calcule avec le plus proche des umites terrain pour plus de precision
			float resultCote = Mathf.Min(Mathf.Abs(width - posBouton3D.x),Mathf.Abs(Vector2.zero.x - posBouton3D.x));
			
			float limiteHaut = (height - 155) / 2;
			
			
			float diffX = posSouris.x - posBouton3D.x;
			
			
			float diffY = posSouris.y - posBouton3D.y;
			float maxY = 0f;
			float maxX = 0f;
			
			//le mouvement en rotation aleatoire cause de l'angle initial : resolu
			

			if(Mathf.Abs (posSouris.x - precPosSouris.x) > 5){
				// Only the sign of the move counts. For example, moving 12 px left gives -5, so
				// each step turns 5 degrees whatever the speed.
				maxX = ((5*Mathf.Abs (posSouris.x - precPosSouris.x))/(posSouris.x - precPosSouris.x));
			}
			

			
			// Rotation is only around world Z, with the sign flipped: a move to the right turns by
			// -5.
			Objet3D.Rotate(0f,maxY,-maxX,Space.World);
			
			
			precPosSouris = posSouris;
		}
		
		
		
	}
}
