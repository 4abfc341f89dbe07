/*
 * Handles selection, dragging and step rotation of a placed module in 2D mode, and shows or hides
 * its optional 3D parts. Mouse down records the drag origin and, for each entry of
 * Global.listeObjetsSelectionnes, its offset from the cursor's point on the ground plane. Mouse
 * drag then moves the selection, snapping a lone object to sensors, or rotates it around its
 * centre when Global.bRotation is set. Mouse up settles the selection and refreshes the buttons.
 * Selection state lives in bSelec, bSelecPrec and the shared list, kept in step by afficheSelec
 * and the raz methods. Module data is read from Modules' lists at indiceObjet, and the option
 * flags decide which child zones, arrow and fairing are active.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Vectrosity;

public class objet : MonoBehaviour
{

    /// <summary>
    /// Found by name in Start; razTousObjets walks only the objet components under it.
    /// </summary>
    GameObject conteneurObjets;
    public bool bObjetDeplace=true;
    public bool bSelec;
    /// <summary>
    /// Index into the parallel Modules lists read by updateInfos; it stays -1 until remplaceModele
    /// or another caller sets it.
    /// </summary>
    public int indiceObjet = -1;
    public string nom;
    public string reference=string.Empty;
    public string description;
    public int niveau;
    public bool bCarrenagepossible;
    public bool bCarrenage;
    public bool bFlechePossible;
	public bool bAfficheFleche;
	Toggle toggleFleche;
    public bool bGabaritPossible;
    public bool bAfficheGabarit;
	Toggle toggleGabarit;

	// Script
	Global scriptglobal;

	// Rotation et déplacement à la souris
	Vector2 dragOrigine;
	/// <summary>
	/// Becomes true once the cursor has moved more than 10 pixels; from then on the drag goes on
	/// even if the cursor comes back closer.
	/// </summary>
	bool bDragStart = false;
	/// <summary>
	/// Rotation already applied in the current drag, in degrees, kept as a whole multiple of
	/// pasRotation and reset to 0 on mouse up.
	/// </summary>
	float anglePrec=0;
	public bool bDuplique;

	// Pour déplacement
	Plane planSol;
	float dist;
	/// <summary>
	/// Offsets from the cursor's ground point, index-aligned with Global.listeObjetsSelectionnes:
	/// entry i moves to the cursor point plus v3Offset[i], so both lists must be rebuilt together.
	/// </summary>
	List<Vector3> v3Offset;
	public bool bControlOnClick = false;
	/// <summary>
	/// True when the object was already selected before the current click, so a Shift drag keeps
	/// the existing multi-selection.
	/// </summary>
	public bool bSelecPrec=false;

    /// <summary>
    /// Rotation step in degrees; a drag turns the selection only in whole steps of this size.
    /// </summary>
    public int pasRotation = 15;

    // Verrouille dans le cadre de l'interface
    bool bDragPossible=true;

	// Use this for initialization
	void Start ()
    {
		conteneurObjets = GameObject.Find("ObjetsScene");
		scriptglobal = GameObject.Find("Global").GetComponent<Global>();

		// Duplicates keep the arrow setting they were given; other objects that allow arrows take
		// the global default.
		if(!bDuplique && bFlechePossible){
			bAfficheFleche = Global.bAfficheFleches;
		}
	}

    void OnMouseDown()
    {
		if (Global.bMode2D){
            // Presses over UI elements are ignored for selection and block the drag.
            if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {

                scriptglobal.switchSelecSol(false);
                Global.bSelecPossible = false;
                bDragStart = false;
                dragOrigine = Input.mousePosition;

                // Shift held at press time marks the click as additive selection.
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    bControlOnClick = true;
                }
                else
                {
                    bControlOnClick = false;
                }

                // Pour déplacement
                planSol.SetNormalAndPosition(Vector3.up, Vector3.zero);
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                planSol.Raycast(ray, out dist);

                v3Offset = new List<Vector3>();
                // Offsets are first taken for the selection as it stands at the press; the drag
                // start may rebuild them.
                for (int i = 0; i < Global.listeObjetsSelectionnes.Count; i++)
                {
                    v3Offset.Insert(i, Global.listeObjetsSelectionnes[i].transform.position - ray.GetPoint(dist));
                }
            }
            else
            {
                bDragPossible = false;
            }
		}
    }

    void OnMouseDrag()
    {
        if (Global.bMode2D && bDragPossible)
        {
			Vector2 dragFin = Input.mousePosition;
			Vector2 dragDif = dragFin - dragOrigine;
			float dragDist = Vector2.Distance (dragFin, dragOrigine);

			// A 10-pixel dead zone keeps a plain click from being read as a drag.
			if (dragDist > 10 || bDragStart) {

				// Debut du drag
				if (!bDragStart) {
					bObjetDeplace = true;
					// Déselectionner tous les objets non selectionnés
					if (!bControlOnClick && !bSelecPrec) {
                        Debug.Log("CAS 1");
                        razTousObjets();
                        scriptglobal.majBoutons(false);

                        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                        planSol.Raycast(ray, out dist);
                        v3Offset = new List<Vector3>();
                        v3Offset.Insert(0, Global.listeObjetsSelectionnes[0].transform.position - ray.GetPoint(dist));
					}

					// Runs unless Shift was held on an already selected object. This object is
					// re-added at the end of the list, and every offset is rebuilt against the
					// current cursor point so the whole selection moves together.
					if (!bControlOnClick || !bSelecPrec) {
                        Debug.Log("CAS 2 "+v3Offset.Count);
						afficheSelec (true);

						// Pour déplacement
						Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
						planSol.Raycast(ray, out dist);

						v3Offset = new List<Vector3> ();
						// Garder en mémoire les écarts de déplacement par rapport à la position initiale, pour tous les objets sélectionnés
						for (int i = 0; i < Global.listeObjetsSelectionnes.Count; i++) {
							v3Offset.Insert(i, Global.listeObjetsSelectionnes[i].transform.position - ray.GetPoint(dist));
						}
					}

				}

				bDragStart = true;


				// Profondeur en Z de l'objet
				float z = Camera.main.WorldToScreenPoint(transform.position).z;

				// Pas de rotation : déplacement
				if (!Global.bRotation) {
					
					// Tous les capteurs sont à la même distance de leur module parent (on n'en a qu'un par module)
					// Si on a plus d'un capteur par module, il faudrait calculer les distances pour chacun de ces capteurs et choisir le plus petit
					if(Global.listeObjetsSelectionnes.Count==1){
						scriptglobal.activerCapteursSnap(true);
					}
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					planSol.Raycast(ray, out dist);
					Vector3 posMouse=ray.GetPoint(dist);
					
					
					// The snap is used only for a single object and only when a sensor was hit,
					// shown by a non-zero result. Its x and z come from the snap point while y is
					// kept.
					Vector3[] castEtDecal=CastRayAndDecal();
					if(Global.listeObjetsSelectionnes.Count==1&&(castEtDecal[0]!=Vector3.zero || castEtDecal[1]!=Vector3.zero)){
						Vector3 posModule=Global.listeObjetsSelectionnes[0].transform.position;
						posModule.x=castEtDecal[0].x;
						posModule.z=castEtDecal[0].z;
						Global.listeObjetsSelectionnes[0].transform.position=posModule;
					}
					else{
						// Otherwise each selected object follows the cursor with its own offset.
						for (int i = 0; i < Global.listeObjetsSelectionnes.Count; i++) {
							Debug.Log( Global.listeObjetsSelectionnes[i].transform.position);
							Global.listeObjetsSelectionnes[i].transform.position = posMouse + v3Offset[i];
						}
					}
					
				}
				// Rotation
				else{

					// Calculer le point central de tous les objets sélectionnés
					Vector3 v3CentreObjets = Vector3.zero;
					// Mean position of the selection; the division is skipped when the list is
					// empty.
					for (int i = 0; i < Global.listeObjetsSelectionnes.Count; i++) {
						v3CentreObjets += Global.listeObjetsSelectionnes[i].transform.position;
					}
					if(Global.listeObjetsSelectionnes.Count>0)v3CentreObjets /= Global.listeObjetsSelectionnes.Count;

					// Vectors from the selection centre to the start and current cursor positions
					// in screen space. The y difference is moved into z so that the signed angle
					// is measured about the up axis.
					Vector3 vecteurCentreSelecEtDragDebut = Global.centreGraviteSelection - dragOrigine;
					Vector3 vecteurCentreSelecEtDragFin = Global.centreGraviteSelection - dragFin;
					// Repere x,y changé en x,z		
					vecteurCentreSelecEtDragDebut.z = vecteurCentreSelecEtDragDebut.y;
					vecteurCentreSelecEtDragDebut.y = 0;
					vecteurCentreSelecEtDragFin.z = vecteurCentreSelecEtDragFin.y;
					vecteurCentreSelecEtDragFin.y = 0;
					float angle = Mathf.Round(AngleSigned(vecteurCentreSelecEtDragDebut, vecteurCentreSelecEtDragFin, Vector3.up));
					float pasReel = angle - anglePrec;

					// With pasRotation 15, a total angle of 37 gives pasReel 37, reste 7, a
					// 30-degree turn and anglePrec 30; at 44 the step is 14, so nothing turns. C#
					// % keeps the sign, so -20 gives reste -5 and a -15 turn.
					if(Mathf.Abs(pasReel)>= pasRotation){
						float reste = pasReel % pasRotation;
						// Garder l'angle en mémoire
						anglePrec = angle - reste;

						for (int i = 0; i < Global.listeObjetsSelectionnes.Count; i++) {

							// Rotation autour du centre de la sélection
							Global.listeObjetsSelectionnes[i].transform.RotateAround(v3CentreObjets, Vector3.up, pasReel-reste);
						}
					}
				}
			}
        }

    }
      
	// Pour déplacement avec snappe dimensionnel
	public Vector3[] CastRayAndDecal(){
		
		// Returns {snap position, snap euler rotation} from the first hit in the RaycastAll array
		// whose object has capteurSnap. The position lies on the line from the module parent
		// through the sensor, at the hit point's distance from the parent. Two zero vectors mean
		// that no sensor was hit.
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hits = Physics.RaycastAll(ray.origin, ray.direction, Mathf.Infinity);
		
		if(hits.Length>0){
			Debug.Log (hits[0].collider.gameObject.name);
			foreach (RaycastHit hit in hits) {
				capteurSnap scriptCapteur=hit.collider.gameObject.GetComponent<capteurSnap>();
				if(scriptCapteur){
					
					float distance=Vector3.Distance(hit.point,scriptCapteur.ModuleParent.transform.position);
					Vector3 direction=Vector3.Normalize(scriptCapteur.transform.position - scriptCapteur.ModuleParent.transform.position);
					Vector3[] resultat = new Vector3[]{scriptCapteur.ModuleParent.transform.position+distance*direction,scriptCapteur.ModuleParent.transform.rotation.eulerAngles} ;
					// When the sensor has a child, that first child replaces the parent as the
					// line's origin and as the rotation source.
					if(scriptCapteur.transform.childCount>0){
						distance=Vector3.Distance(hit.point,scriptCapteur.transform.GetChild(0).position);
						direction=Vector3.Normalize(scriptCapteur.transform.position - scriptCapteur.transform.GetChild(0).position);
						resultat = new Vector3[]{scriptCapteur.transform.GetChild(0).position+distance*direction,scriptCapteur.transform.GetChild(0).rotation.eulerAngles} ;
					}
					return resultat;
					
				}
				
			}
		}
		
		
		
		
		return new Vector3[2] {Vector3.zero, Vector3.zero};
	}
    
    /// <summary>
    /// Signed angle from v1 to v2 in degrees, between -180 and 180, positive when v1×v2 points
    /// along n. For example v1 = (1,0,0), v2 = (0,0,1) and n = up give atan2(-1, 0) = -90.
    /// </summary>
    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
    {
        return Mathf.Atan2(
            Vector3.Dot(n, Vector3.Cross(v1, v2)),
            Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
    }

    void OnMouseUp()
    {
        if (Global.bMode2D)
        {
            bDragPossible = true;
            // Acts only when no UI element is selected in the EventSystem, so releases on
            // interface controls leave the selection alone.
            if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null)
            {
                if (!bDragStart)
                {
                    // A Shift click without a drag toggles this object in the selection.
                    if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                    {
                        if (bSelec)
                        {
                            bSelec = false;
                            bSelecPrec = false;
                            afficheSelec(false);

                        }
                        else
                        {
                            bSelec = true;
                            bSelecPrec = true;
                            afficheSelec(true);
                            // Pour tous les autres objets selectionnés avant cet objet, enregistrer la sélection au moment du clic
                            for (int i = 0; i < Global.listeObjetsSelectionnes.Count; i++)
                            {
                                if (this != Global.listeObjetsSelectionnes[i])
                                {
                                    Global.listeObjetsSelectionnes[i].bSelecPrec = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // A plain click leaves this object as the only one selected.
                        razTousObjets();
                    }
                }
                // Si on était en train de déplacer quand on relâche le bouton, on désactive la sélection
                else
                {
                    scriptglobal.activerCapteursSnap(false);
                    // After a drag of an unselected object, that object becomes the only one
                    // selected.
                    if (!bSelec) {
                        razTousObjets();
                    }
                }

                bDragStart = false;
                anglePrec = 0;

                // The buttons are enabled only when something is selected.
                if (Global.listeObjetsSelectionnes.Count > 0)
                {
                    scriptglobal.majBoutons(true);
                }
                else
                {
                    scriptglobal.majBoutons(false);
                }

                Global.bSelecPossible = true;
            }
        }

    }

	/// <summary>
	/// Deselects every objet under conteneurObjets except this one, which razCetObjet(false)
	/// selects.
	/// </summary>
	void razTousObjets(){
        objet[] objs= conteneurObjets.GetComponentsInChildren<objet>();
        foreach (objet o in objs)
        {
            o.razCetObjet(!(o == this));

        }
	}

	/// <summary>
	/// true clears the selection and bSelecPrec; false selects the object but leaves bSelecPrec
	/// unchanged.
	/// </summary>
	public void razCetObjet(bool bRaz){
		if(bRaz){
			bSelec = false;
			afficheSelec (false);
			bSelecPrec = false;
		}else{
			bSelec = true;
			afficheSelec (true);
		}
	}

    /// <summary>
    /// Marquee test: projects the object's position to screen space and checks that it lies in the
    /// box spanned by the two corners, borders included. With Shift the result toggles the current
    /// state, so an object that is selected and inside becomes unselected; otherwise it replaces
    /// the state. The new state is stored in bSelec and bSelecPrec and returned.
    /// </summary>
    public bool checkIfDansCadre(Vector2 coordRectOrigine, Vector2 coordRectMouse)
    {
        
        //Border
        bool bResult = false;
        Vector3 v3posThis = Camera.main.WorldToScreenPoint(transform.position);
        Vector2 v2posThis = new Vector2(v3posThis.x, v3posThis.y);

        Vector2 v2border0;
        Vector2 v2border1;

        if (coordRectOrigine.x > coordRectMouse.x)
        {
            v2border0.x = coordRectMouse.x;
            v2border1.x = coordRectOrigine.x;
            v2border0.y = coordRectMouse.y;
            v2border1.y = coordRectOrigine.y;
        }
        else
        {
            v2border0.x = coordRectOrigine.x;
            v2border1.x = coordRectMouse.x;
            v2border0.y = coordRectOrigine.y;
            v2border1.y = coordRectMouse.y;
        }
        Rect borders = new Rect(v2border0, v2border1 - v2border0);
       
        

        if (v2posThis.x >= Mathf.Min(coordRectMouse.x, coordRectOrigine.x) && v2posThis.x <= Mathf.Max(coordRectMouse.x, coordRectOrigine.x)
            && v2posThis.y >= Mathf.Min(coordRectMouse.y, coordRectOrigine.y) && v2posThis.y <= Mathf.Max(coordRectMouse.y, coordRectOrigine.y))
        {
            bResult = true;
        }
        else
        {
            bResult = false;
        }
        
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            bSelec = (bResult && !bSelec) || (bSelec && !bResult);
        }
        else
        {
            bSelec = bResult;
        }

        if (bSelec)
        {
			// Bug quand on survole l'objet et qu'on referme le cadre de sélection, le cadre de sélection apparait mais l'objet n'est pas sélectionné
			bool bProtectionBug=Global.listeObjetsSelectionnes.Contains(this);
				// afficheSelec(true) would move an object already in the list to the end, so it is
				// skipped in that case.
				if(!bProtectionBug){
					afficheSelec(true);
				}
        }
        else
        {
            afficheSelec(false);

        }
		bSelecPrec = bSelec;
        return bSelec;
	}


    /// <summary>
    /// indiceObjet must be a valid index into every one of these Modules lists.
    /// </summary>
    public void updateInfos()
    {
        nom = Modules.listeNoms[indiceObjet];
        description = Modules.listeDescriptions[indiceObjet];
        niveau = Modules.listeNiveaux[indiceObjet];
        bCarrenagepossible = Modules.listeBCarrenagePossible[indiceObjet];
        bFlechePossible = Modules.listeBFlechesPossible[indiceObjet];
        bGabaritPossible = Modules.listeBGabaritsPossible[indiceObjet];
        updateOption3D();

    }

    /// <summary>
    /// Forces off any option the module does not allow, then refreshes the child objects.
    /// </summary>
    void updateOption3D()
    {
        if (bCarrenagepossible)
        {
            bCarrenage = bCarrenage;
        }
        else
        {
            bCarrenage = false;
        }

        if (bFlechePossible)
        {
            bAfficheFleche = bAfficheFleche;
        }
        else
        {
            bAfficheFleche = false;
        }
        if (bGabaritPossible)
        {
            bAfficheGabarit = bAfficheGabarit;
        }
        else
        {
            bAfficheGabarit = false;
        }

        majAffichageOptions();
    }

    public void majAffichageZones()
    {
        majAffichageOptions();
    }


    /// <summary>
    /// Looks up each optional child, inactive ones included, and sets its active state from the
    /// flags. The three zones need both bAfficheGabarit and their own global switch, and a missing
    /// child is skipped.
    /// </summary>
    void majAffichageOptions()
    {
        zoneSecu zS = this.gameObject.GetComponentInChildren<zoneSecu>(true);
        if (zS != null)
        {
            zS.gameObject.SetActive(bAfficheGabarit && Global.bAfficheZoneSecu);
        }
        zoneElan zE = this.gameObject.GetComponentInChildren<zoneElan>(true);
        if (zE != null)
        {
            zE.gameObject.SetActive(bAfficheGabarit && Global.bAfficheZoneElan);
        }
        zoneRecep zR = this.gameObject.GetComponentInChildren<zoneRecep>(true);
        if (zR != null)
        {
            zR.gameObject.SetActive(bAfficheGabarit && Global.bAfficheZoneRecep);
        }

        fleche f = this.gameObject.GetComponentInChildren<fleche>(true);
        if (f != null)
        {
            f.gameObject.SetActive(bAfficheFleche);
        }

        carrenage c = this.gameObject.GetComponentInChildren<carrenage>(true);
        if( c != null)
        {
            c.gameObject.SetActive(bCarrenage);
        }

    }

    /// <summary>
    /// Switches to another module index and reloads its data and options.
    /// </summary>
    public void remplaceModele(int indiceModule)
    {
        indiceObjet = indiceModule;

        updateInfos();
    }

	/// <summary>
	/// The parameter shadows the field, so only the shared list and the highlight change, not this
	/// object's bSelec. Remove then Add keeps a single entry and moves it to the end. A
	/// planSelection child is expected, and it is found even when inactive.
	/// </summary>
	public void afficheSelec(bool bSelec){

		if (bSelec) {

			Global.listeObjetsSelectionnes.Remove(this);
			Global.listeObjetsSelectionnes.Add(this);

		    GetComponentInChildren<planSelection> (true).gameObject.SetActive (true);
		} else {
			Debug.Log ("objet effacé");
			Global.listeObjetsSelectionnes.Remove(this);
			GetComponentInChildren<planSelection> (true).gameObject.SetActive (false);
		}
		
        
	}


    /// <summary>
    /// In these switches the flag is set first, and updateOption3D may force it back to false when
    /// the module lacks the option.
    /// </summary>
    public void switchCarrenage(bool bAffiche)
    {
        bCarrenage = bAffiche;
        updateOption3D();        
    }

    public void switchGabarit(bool bAffiche)
    {
        bAfficheGabarit = bAffiche;
        updateOption3D();       
    }

    public void switchFleche(bool bAffiche)
    {
        bAfficheFleche = bAffiche;
        updateOption3D();        
    }
}
