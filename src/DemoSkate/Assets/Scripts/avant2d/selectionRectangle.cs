using Vectrosity;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Rubber-band selection of modules on the 2D scene, drawn with Vectrosity.
/// </summary>
public class selectionRectangle : MonoBehaviour {
	public Material lineMaterial;
	
	private VectorLine selectionLine;
	private Vector2 originalPos;
	public Vector2[] selectionVector;
	
	//le parent des modules a la base le boutonSecond --> celui que l'on peut glisser déposer
	public GameObject conteneurObjets;
	public Global scriptglobal;
	
	//controle des actions quand selection --> pas d'actions en cas de demo 3d
	public GameObject Demo3D;
	
	/// <summary>
	/// Far off-screen marker. An originalPos within 0.5 of it means the release must not select.
	/// </summary>
	public Vector2 posSureExterieur =  new Vector2(-1000f,-1000f);
	public bool bloqueSelec;
	
	public float textureScale =4.0f;
	
	void Start () {
		initLine();
	}
	
	void Update () {
		
		//conditions (sur scene 2D)
		if(Global.bMode2D && !bloqueSelec ){
			
			//condition que la souris n'est pas sur un element à éviter
			if( !EventSystem.current.IsPointerOverGameObject()){
				
				
				//possibilité de selection entre les differentes valeur
				if(Global.bSelecPossible == false){
					
					
					//pas de selection
					if(Input.GetMouseButtonDown(0)){
						originalPos = posSureExterieur;
						
					}
					
					
					
				}
				else if(Global.bSelecPossible){
					//selection rectangle standard
					if(Input.GetMouseButtonDown(0)) {
						//On ESSAYE d'eviter la double selection sol + module
						scriptglobal.switchSelecSol(false);
						
						
						// finaliseSelection destroys the line, so it is rebuilt on the next press.
						if(selectionLine == null){
							initLine();
						}
						
						originalPos = Input.mousePosition;
					}
					
					
					if(Input.GetMouseButtonUp(0)){
						finaliseSelection();
						
					}
					
					
					//effet selection
					if(selectionLine!=null){
						// C# % keeps the sign, so the offset stays in (-1, 0]; the dashes scroll
						// two repeats per second.
						selectionLine.textureOffset = -Time.time * 2.0f % 1;
						
					}
					
				}
				
			}
			//si on clique sur le menu rond
			else{
				// A press over UI disables selection until release. On release it is re-enabled
				// unless Demo3D is active.
				if(Input.GetMouseButtonDown(0)) {
					
					Global.bSelecPossible = false;
					
				}
				
				if(Input.GetMouseButtonUp(0)){
					Debug.Log ("bselec possible " + Global.bSelecPossible);
					
					// A release during a replacement skips finalising once and clears the flag.
					if(!Demo3D.activeSelf && Global.bRemplacementEnCours){
						Debug.Log ("ON FINALISE PAS");
						Debug.Log ("compte : " + Global.listeObjetsSelectionnes.Count);
						Global.bRemplacementEnCours = false;
					}
					else{
						Debug.Log("ON FINALISE !!!");
						finaliseSelection();
						
					}
					
					
					
					
					if(!Demo3D.activeSelf){
						Global.bSelecPossible = true;
						
					}
					
					
				}
			}
			
			
			
			//condition que je sois sur la scene 2D et que la selec est possible
			if(Input.GetMouseButton(0) && Global.bSelecPossible ){
				
				selectionLine.MakeRect((Vector3)originalPos, Input.mousePosition);
				
				selectionLine.Draw();
			}
			
		}
	}
	

	void finaliseSelection() {
		
		Debug.Log ("finalise " + Global.bSelecPossible);
		
		//selection only si il est possible de le faire
		if(Global.bSelecPossible ){
			

			
			//don't select on simple click
			if((originalPos - posSureExterieur).magnitude > 0.5f){
				
				//recupere tous les objets parent
				objet[] tousObjets = conteneurObjets.GetComponentsInChildren<objet>();
				
				//si l'un des elements est dans le cadre de sélection
				bool bObjetSelectionne = false;
				
				//check for all objets selec if items had been selected
				foreach(objet c in tousObjets){
					bool resultCheckifdans = c.checkIfDansCadre(originalPos,Input.mousePosition);
					
					// The check is made before the OR, so every objet is tested even after a
					// match.
					bObjetSelectionne = bObjetSelectionne?true:resultCheckifdans;
				}
				
				
				//refait le point
				scriptglobal.majBoutons(bObjetSelectionne);
				
				//finish rectangle selection
				VectorLine.Destroy(ref selectionLine);
			}
			
			
			
		}
		
		
		
	}
	
	private void initLine(){
		
		
		// Five points let the continuous line close back on its first corner.
		selectionVector = new Vector2[5];
		selectionLine =  new VectorLine("Selection", selectionVector, lineMaterial, 8.0f, LineType.Continuous, Joins.Fill);
		
		selectionLine.SetWidth(8.0f);
		selectionLine.textureScale = textureScale;
		
		
	}
	
	//Refrech de la camera
	public void majCamera(){
		
		// Call after the main camera changes so the lines draw on the right canvas camera.
		VectorLine.SetCanvasCamera(Camera.main);
	}
	
}
