/*
 * Holds the editor's shared state in static fields: the selected objects, display flags, the 2D/3D
 * mode and the session counters. It also holds the scene references that its UI callbacks act on.
 * The selection list drives a context menu whose toggles are refreshed by majBoutons, with
 * bBloquePropagation raised so the refresh is not pushed back into the objects. Update recomputes
 * the selection's screen centroid to place the move and rotate pictograms. Catalogue entries are
 * looked up by index in the Modules lists, previewed in a 3D demo view, and then either inserted
 * after the last unmoved object or swapped in for each selected object. switchCamera swaps the 2D
 * and 3D views, and restartGame resets every static by hand before reloading scene 0, because
 * static fields survive a scene load.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using CaptureAndSaveLib;

public class Global : MonoBehaviour
{
    public static bool bAdmin = false;
    public static float echelle;
    public static bool bRechargeUI = false;
    public static bool bBloquerNouveau = false;
    public static bool bNouveauProjet = false;
    public static bool saveAndQuit = false;
    public static bool bEasy = true;
    public static bool bMedium = true;
    public static bool bHard = true;
    public static int moduleSelec = 0;
    public static bool bSelecPossible = true;

    /// <summary>
    /// Shared selection read and written by other scripts; switchCamera and restartGame replace it
    /// with a new list instead of clearing it, so a reference cached elsewhere can go stale.
    /// </summary>
    public static List<objet> listeObjetsSelectionnes = new List<objet>();
    public static bool bAfficheFleches = false;
    public static bool bAfficheGabarits = true;
    public static bool bAfficheZoneElan = true;
    public static bool bAfficheZoneSecu = true;
    public static bool bAfficheZoneRecep = true;


    public Toggle toggleCarrenage;
    public Toggle toggleGabarit;
    public Toggle toggleFleche;

    public Toggle toggleRemplacerModule;

    public GameObject menuContextuel;
    public Text textRefContextuel;

    public static bool bRotation = false;
    /// <summary>
    /// Raised by majBoutons while it sets Toggle.isOn, since that setter fires onValueChanged; the
    /// majCarrenage, majGabarit and majFleche methods return without effect while it is set.
    /// </summary>
    public static bool bBloquePropagation = false;
    /// <summary>
    /// Screen-space average of the selected objects' positions, refreshed every Update while the
    /// selection is non-empty; with an empty selection it keeps its last value.
    /// </summary>
    public static Vector2 centreGraviteSelection;
    public Transform conteneurObjets3D;

    public static bool bMode2D = true;
    public Camera Camera2D;
    public Camera Camera3D;
    public GameObject dragObjDemo3D;
    public GameObject Demo3D;
    public topCamera ScriptCamera2D;
    public dragObjetDemo3D scriptObjetDemo3D;

    public Button boutonDemo3DInserer;
    public Button boutonDemo3DRemplacer;
    public Text nomCatDemo3D;
    public Text nomNiveauDemo3D;
    public Text nomModuleDemo3D;
    public Text refModuleDemo3D;
    public Text descriptionModuleDemo3D;
    public GameObject pictoRotation;
    public GameObject pictoTranslation;
    public Transform parentPictos;
    public GameObject planGrille;
    public selectionRectangle scriptVectrosity;

    public bool bTerrainLibre;
    public float dimTerrainX = 10f;
    public float dimTerrainY = 10f;

    public selecSol scriptSelecSol;

    /// <summary>
    /// Set to true by remplacerSelection; in this class only restartGame sets it back to false.
    /// </summary>
    public static bool bRemplacementEnCours = false;
    /// <summary>
    /// Cleared at the start of each Update, so a true value set elsewhere lasts at most until this
    /// component's next Update.
    /// </summary>
    public static bool bDetectionFrame = false;

    public GameObject conteneurObjets;
    public InputField inputCP;
    public InputField inputVille;
    public bool bCPVilleModifie;

    public Canvas CanvasBackground;
    public GameObject panneauSliders;
    public importTexture scriptImportTexture;

    public Transform conteneurInfoProduit;
    public Button btnInfoProduit;
    public Button btnFermerMenu;

    public static int nbSave = 0;

    public CanvasGroup canvasMenuRond;

    public fleches flecheLargeur;
    public fleches flecheLongueur;

    public static bool bBloquerCamera = false;


    void Start()
    {
        scriptVectrosity.majCamera();
    }

    void Update()
    {
        // Reset first on every frame, before any other work in Update.
        bDetectionFrame = false;
        if (listeObjetsSelectionnes.Count > 0)
        {
            // Only recomputed when something is selected; the pictograms are hidden by
            // supprimerSelection and switchCamera, not by this path.
            centreGraviteSelection = getCentreGravite();
        }
    }

    /// <summary>
    /// Destroys every selected GameObject, then empties the list and hides the context menu and
    /// both pictograms. Destroy is deferred to the end of the frame, so the objects remain in the
    /// scene until then. An empty selection does nothing.
    /// </summary>
    public void supprimerSelection()
    {
        if (listeObjetsSelectionnes.Count > 0)
        {
            for (int i = 0; i < listeObjetsSelectionnes.Count; i++)
            {
                Destroy(listeObjetsSelectionnes[i].gameObject);
            }
            listeObjetsSelectionnes.Clear();
            menuContextuel.SetActive(false);
            pictoRotation.SetActive(false);
            pictoTranslation.SetActive(false);
        }
    }


    /// <summary>
    /// Applies the carenage toggle value to each selected object only; it is ignored while
    /// majBoutons is refreshing the toggles.
    /// </summary>
    public void majCarrenage(bool bAffiche)
    {
        if (!bBloquePropagation)
        {
            if (listeObjetsSelectionnes.Count > 0)
            {
                for (int i = 0; i < listeObjetsSelectionnes.Count; i++)
                {
                    listeObjetsSelectionnes[i].switchCarrenage(bAffiche);
                }
            }
        }
    }
    /// <summary>
    /// Same pattern as majCarrenage for the gauge display of the selected objects.
    /// </summary>
    public void majGabarit(bool bAffiche)
    {
        if (!bBloquePropagation)
        {
            if (listeObjetsSelectionnes.Count > 0)
            {
                for (int i = 0; i < listeObjetsSelectionnes.Count; i++)
                {
                    listeObjetsSelectionnes[i].switchGabarit(bAffiche);
                }
            }
        }
    }
    /// <summary>
    /// Same pattern as majCarrenage for the arrow display of the selected objects.
    /// </summary>
    public void majFleche(bool bAffiche)
    {
        if (!bBloquePropagation)
        {
            if (listeObjetsSelectionnes.Count > 0)
            {
                for (int i = 0; i < listeObjetsSelectionnes.Count; i++)
                {
                    listeObjetsSelectionnes[i].switchFleche(bAffiche);
                }
            }
        }
    }
    /// <summary>
    /// Switches the gauge on every active object under conteneurObjets3D, not just the selection.
    /// It then redraws the context menu so its toggle matches the new state.
    /// GetComponentsInChildren without the includeInactive argument skips inactive objects.
    /// </summary>
    public void majGabaritGlobal(bool bAffiche)
    {
        objet[] tous_objets = conteneurObjets3D.GetComponentsInChildren<objet>();
        foreach (objet monObjet in tous_objets)
        {
            monObjet.switchGabarit(bAffiche);
        }
        if (listeObjetsSelectionnes.Count > 0)
        {
            majBoutons(true);
        }
    }
    public void majZoneSecuGlobal(bool bAffiche)
    {
        // The static is written before each object is told to refresh its zones, so the refresh
        // sees the new value.
        bAfficheZoneSecu = bAffiche;
        objet[] tous_objets = conteneurObjets3D.GetComponentsInChildren<objet>();
        foreach (objet monObjet in tous_objets)
        {
            monObjet.majAffichageZones();
        }
    }
    public void majZoneElanGlobal(bool bAffiche)
    {
        // Same order as majZoneSecuGlobal: store the flag, then refresh every object.
        bAfficheZoneElan = bAffiche;
        objet[] tous_objets = conteneurObjets3D.GetComponentsInChildren<objet>();
        foreach (objet monObjet in tous_objets)
        {
            monObjet.majAffichageZones();
        }
    }
    public void majZoneRecepGlobal(bool bAffiche)
    {
        // Same order as majZoneSecuGlobal: store the flag, then refresh every object.
        bAfficheZoneRecep = bAffiche;
        objet[] tous_objets = conteneurObjets3D.GetComponentsInChildren<objet>();
        foreach (objet monObjet in tous_objets)
        {
            monObjet.majAffichageZones();
        }
    }
    /// <summary>
    /// Same pattern as majGabaritGlobal, applied to the arrow display.
    /// </summary>
    public void majFlecheGlobal(bool bAffiche)
    {
        objet[] tous_objets = conteneurObjets3D.GetComponentsInChildren<objet>();
        foreach (objet monObjet in tous_objets)
        {
            monObjet.switchFleche(bAffiche);
        }
        if (listeObjetsSelectionnes.Count > 0)
        {
            majBoutons(true);
        }
    }

    /// <summary>
    /// With false it only hides the menu. With true it shows the menu and sets each toggle's
    /// interactable state and value from the selection. All of this runs with bBloquePropagation
    /// raised so the toggle events do not write back into the objects. With an empty selection the
    /// menu is shown but its text and toggles are left as they were.
    /// </summary>
    public void majBoutons(bool bAfficheMenu)
    {
        if (bAfficheMenu)
        {
            menuContextuel.SetActive(true);
            bBloquePropagation = true;
            int nbItems = listeObjetsSelectionnes.Count;
            Debug.Log("raffichade " + nbItems);
            // For a group, the product info button is disabled and the label reads as a group.
            // Each toggle is recomputed from scratch below.
            if (nbItems > 1)
            {
                btnInfoProduit.interactable = false;
                textRefContextuel.text = "Groupe d'objets";

                toggleCarrenage.interactable = true;
                toggleGabarit.interactable = true;
                toggleFleche.interactable = true;


                // OnAll ignores objects where the feature is impossible. Example: carenage
                // possible and on for A, possible and off for B, impossible for C gives OnAll
                // false and the toggle off. With only A possible and on, the toggle is on. With
                // none possible, the toggle is disabled and off.
                bool bCarOnAll = true;
                bool bCarPossibleOnAny = false;
                bool bGabOnAll = true;
                bool bGabPossibleOnAny = false;
                bool bFleOnAll = true;
                bool bFlePossibleOnAny = false;



                for (int i = 0; i < nbItems; i++)
                {
                    bCarPossibleOnAny = bCarPossibleOnAny || listeObjetsSelectionnes[i].bCarrenagepossible;
                    bGabPossibleOnAny = bGabPossibleOnAny || listeObjetsSelectionnes[i].bGabaritPossible;
                    bFlePossibleOnAny = bFlePossibleOnAny || listeObjetsSelectionnes[i].bFlechePossible;

                    if (!listeObjetsSelectionnes[i].bCarrenage && listeObjetsSelectionnes[i].bCarrenagepossible)
                        bCarOnAll = false;
                    if (!listeObjetsSelectionnes[i].bAfficheGabarit && listeObjetsSelectionnes[i].bGabaritPossible)
                        bGabOnAll = false;
                    if (!listeObjetsSelectionnes[i].bAfficheFleche && listeObjetsSelectionnes[i].bFlechePossible)
                        bFleOnAll = false;
                }
                if (bCarPossibleOnAny)
                {
                    if (bCarOnAll)
                    {
                        toggleCarrenage.isOn = true;
                    }
                    else
                    {
                        toggleCarrenage.isOn = false;
                    }
                }
                else
                {
                    toggleCarrenage.interactable = false;
                    toggleCarrenage.isOn = false;
                }
                if (bGabPossibleOnAny)
                {
                    if (bGabOnAll)
                    {
                        toggleGabarit.isOn = true;
                    }
                    else
                    {
                        toggleGabarit.isOn = false;
                    }
                }
                else
                {
                    toggleGabarit.interactable = false;
                    toggleGabarit.isOn = false;
                }
                if (bFlePossibleOnAny)
                {
                    if (bFleOnAll)
                    {
                        toggleFleche.isOn = true;

                    }
                    else
                    {
                        toggleFleche.isOn = false;
                    }
                }
                else
                {
                    toggleFleche.interactable = false;
                    toggleFleche.isOn = false;
                }

            }
            else if (nbItems == 1)
            {
                btnInfoProduit.interactable = true;
                textRefContextuel.text = listeObjetsSelectionnes[0].reference;

                if (!listeObjetsSelectionnes[0].bCarrenagepossible)
                {
                    toggleCarrenage.isOn = false;
                    toggleCarrenage.interactable = false;
                }
                else
                {
                    toggleCarrenage.interactable = true;
                    toggleCarrenage.isOn = listeObjetsSelectionnes[0].bCarrenage;
                }

                if (!listeObjetsSelectionnes[0].bGabaritPossible)
                {
                    toggleGabarit.isOn = false;
                    toggleGabarit.interactable = false;
                }
                else
                {
                    toggleGabarit.interactable = true;
                    toggleGabarit.isOn = listeObjetsSelectionnes[0].bAfficheGabarit;
                }

                if (!listeObjetsSelectionnes[0].bFlechePossible)
                {
                    toggleFleche.isOn = false;
                    toggleFleche.interactable = false;
                }
                else
                {
                    toggleFleche.interactable = true;
                    toggleFleche.isOn = listeObjetsSelectionnes[0].bAfficheFleche;
                }

            }

            // Lowered only after every toggle assignment, so later user clicks propagate normally.
            bBloquePropagation = false;
        }
        else
        {
            menuContextuel.SetActive(false);
        }
    }




    /// <summary>
    /// Averages the selected objects' world positions projected through Camera.main; converting to
    /// Vector2 drops the depth. Example: screen points (100,200) and (300,400) give (200,300). It
    /// also shows the rotation or translation pictogram according to bRotation and moves their
    /// parent to that point.
    /// </summary>
    Vector2 getCentreGravite()
    {
        Vector2 posResultat = Vector2.zero;
        int nbItems = listeObjetsSelectionnes.Count;
        if (nbItems > 0)
        {
            for (int i = 0; i < nbItems; i++)
            {
                if (i == 0)
                {
                    // The first item assigns instead of adding, which is equivalent to summing
                    // from zero.
                    posResultat = Camera.main.WorldToScreenPoint(listeObjetsSelectionnes[i].transform.position);
                }
                else
                {
                    posResultat += (Vector2)Camera.main.WorldToScreenPoint(listeObjetsSelectionnes[i].transform.position);
                }
            }
            posResultat /= nbItems;
            if (bRotation)
            {
                pictoRotation.SetActive(true);
                pictoTranslation.SetActive(false);
            }
            else
            {
                pictoRotation.SetActive(false);
                pictoTranslation.SetActive(true);
            }
            parentPictos.position = posResultat;
        }
        else
        {
            pictoRotation.SetActive(false);
            pictoTranslation.SetActive(false);
        }
        return posResultat;
    }



    /// <summary>
    /// Clones each selected object, offset along its own yaw by its BoxCollider size.y. Example:
    /// yaw 90° gives sin 1 and cos 0, so the clone sits taille units along +x; yaw 0 puts it taille
    /// along +z. Originals are shown as deselected and clones as selected, and bSelecPossible is
    /// turned off before the menu is refreshed. The list itself is not edited here.
    /// </summary>
    public void dupliquerSelection()
    {
        int nbItems = listeObjetsSelectionnes.Count;
        if (nbItems > 0)
        {
            for (int i = nbItems - 1; i >= 0; i--)
            {
                objet monObjet = listeObjetsSelectionnes[i];

                float A = monObjet.transform.rotation.eulerAngles.y * Mathf.Deg2Rad;
                float taille = monObjet.GetComponent<BoxCollider>().size.y;
                Vector3 off = new Vector3(0f, 0f, 0f);
                off.x = taille * Mathf.Sin(A);
                off.z = taille * Mathf.Cos(A);

                GameObject monClone = GameObject.Instantiate(monObjet.gameObject, monObjet.transform.position + off, monObjet.transform.rotation) as GameObject;
                monClone.transform.SetParent(conteneurObjets3D);
                monObjet.bSelec = false;
                monObjet.afficheSelec(false);
                objet scriptClone = monClone.GetComponent<objet>();
                scriptClone.bDuplique = true;
                scriptClone.afficheSelec(true);

                // The clone's display flags are set explicitly from the source object after
                // instantiation.
                scriptClone.bCarrenage = monObjet.bCarrenage;
                scriptClone.bAfficheFleche = monObjet.bAfficheFleche;
                scriptClone.bAfficheGabarit = monObjet.bAfficheGabarit;
            }
            bSelecPossible = false;
            majBoutons(true);
        }
    }




    /// <summary>
    /// Modules.bInserer chooses which of the two demo buttons afficherDemo3DInserer shows, so this
    /// must be set before the preview opens.
    /// </summary>
    public void activerBRemplacer(bool bRemplacer)
    {
        Modules.bInserer = !bRemplacer;
    }


    //replace le montage du catalogues

    public void remplacerSelection(int indice)
    {
        // For each selected object, spawns the catalogue module at the same position and rotation
        // and stores it in that list slot. The old object is then removed with DestroyImmediate,
        // so it is gone before the menu is refreshed. The replace toggle is unchecked even when
        // nothing was selected.
        string refModule = Modules.listeNoms[indice];
        int nbItems = listeObjetsSelectionnes.Count;
        if (nbItems > 0)
        {
            bRemplacementEnCours = true;
            for (int i = nbItems - 1; i >= 0; i--)
            {
                Debug.Log("ON TRAITE " + i);
                Transform memoT = listeObjetsSelectionnes[i].transform;
                Vector3 memoPos = memoT.position;
                Quaternion memoQua = memoT.rotation;
                // insererObjet also closes the demo preview and re-enables the 2D camera script
                // and selection.
                objet scriptClone = insererObjet(indice);
                scriptClone.transform.position = memoPos;
                scriptClone.transform.rotation = memoQua;
                listeObjetsSelectionnes[i] = scriptClone;

                DestroyImmediate(memoT.gameObject);
                scriptClone.afficheSelec(true);
            }
            majBoutons(true);
            if (Modules.toggleSelecActu != null)
            {
                Modules.toggleSelecActu.isOn = false;
            }


        }

        toggleRemplacerModule.isOn = false;
    }



    /// <summary>
    /// A single flag drives both the drag behaviour and the pictogram shown by getCentreGravite.
    /// </summary>
    public void switchModeDeplacement(bool bTranslation)
    {
        bRotation = !bTranslation;
    }

    /// <summary>
    /// Blocks rectangle selection for the rest of this frame; LateUpdate lifts the block. Going to
    /// 3D closes the open menu, turns off ground selection, resets all objects, hides the
    /// pictograms and the context menu, and drops the selection. Going to 2D hides the sliders and
    /// shows the round menu again. Then the two cameras, the background canvas and the grid
    /// renderer are swapped.
    /// </summary>
    public void switchCamera(bool b3D)
    {

        scriptVectrosity.bloqueSelec = true;
        bSelecPossible = true;
        bMode2D = !b3D;
        if (bMode2D)
        {
            panneauSliders.SetActive(false);
            affMasque3D(true);
        }
        else
        {
            // In 3D the sliders are shown only when a background image is displayed.
            if (scriptImportTexture.isImagefondAffichee())
            {
                panneauSliders.SetActive(true);
            }
            if (btnFermerMenu.gameObject.activeSelf)
            {
                btnFermerMenu.onClick.Invoke();
            }
            scriptSelecSol.switchSelecSol(false);
            razTousObjets();
            pictoRotation.SetActive(false);
            pictoTranslation.SetActive(false);
            majBoutons(false);
            affMasque3D(false);
            listeObjetsSelectionnes = new List<objet>();
        }


        Camera2D.enabled = !b3D;
        Camera2D.gameObject.SetActive(!b3D);

        Camera3D.enabled = b3D;
        Camera3D.gameObject.SetActive(b3D);


        CanvasBackground.gameObject.SetActive(b3D);

        planGrille.GetComponent<MeshRenderer>().enabled = !b3D;

        // After a switch to 3D the list is empty, so only a switch to 2D with a selection redraws
        // the menu.
        if (listeObjetsSelectionnes.Count > 0)
        {
            majBoutons(true);
        }
        scriptVectrosity.majCamera();
    }


    void LateUpdate()
    {
        // Runs after this frame's Update calls, ending the selection block set by switchCamera.
        scriptVectrosity.bloqueSelec = false;
    }



    /// <summary>
    /// Handler of the demo's insert button: creates the module and places it after the furthest
    /// unmoved object. It then marks the new object as unmoved so the next insertion stacks after
    /// it.
    /// </summary>
    void insererObjetCreation(int indice)
    {
        objet scriptClone = insererObjet(indice);
        Vector3 position = checkPositionInsertion(scriptClone);
        Debug.Log("on a checké la position " + position);
        scriptClone.transform.position = position;
        scriptClone.bObjetDeplace = false;
    }

    /// <summary>
    /// Starting from the origin, scans objects whose bObjetDeplace is false and keeps the one with
    /// the greatest z that is not below the current candidate. On an equal z the later one wins.
    /// The new position is that object's z plus half of each BoxCollider size.y. Example: a
    /// neighbour at z 2 with size 4 and a new object with size 2 give z = 2 + 2 + 1 = 5. If no
    /// object qualifies, the result is the origin. The new object is already under the container
    /// when this runs, so it is part of the scan.
    /// </summary>
    Vector3 checkPositionInsertion(objet monObjet)
    {
        Vector3 positionCalculee = new Vector3(0f, 0f, 0f);
        objet[] tous_objets = conteneurObjets3D.GetComponentsInChildren<objet>();

        Debug.Log(tous_objets.Length + " objets dans le conteneur");
        foreach (objet scriptCheck in tous_objets)
        {
            if (!scriptCheck.bObjetDeplace)
            {
                Vector3 posCheck = scriptCheck.transform.position;
                if (posCheck.z >= positionCalculee.z)
                {
                    float tailleCheck = scriptCheck.GetComponent<BoxCollider>().size.y;
                    float taillemonObjet = monObjet.GetComponent<BoxCollider>().size.y;
                    float posValide = scriptCheck.transform.position.z + tailleCheck / 2f + taillemonObjet / 2f;
                    positionCalculee = scriptCheck.transform.position;
                    positionCalculee.z = posValide;
                }
            }
        }
        return positionCalculee;
    }


    /// <summary>
    /// Closes the preview, then loads the prefab from Resources under "3D/Modules/" plus the
    /// reference at this index. It is instantiated at the origin with the prefab's rotation. The
    /// capability flags and reference are copied from the parallel Modules lists, so the index must
    /// be valid in all of them. The clone is parented to conteneurObjets3D and the catalogue's
    /// current toggle is unchecked.
    /// </summary>
    public objet insererObjet(int indice)
    {
        afficherDemo3DInserer(indice, false);
        string refModule = Modules.listeRefs[indice];

        GameObject monModule = Resources.Load("3D/Modules/" + refModule) as GameObject;
        GameObject monClone = GameObject.Instantiate(monModule, Vector3.zero, monModule.transform.rotation) as GameObject;

        objet scriptClone = monClone.GetComponent<objet>();
        scriptClone.indiceObjet = indice;
        scriptClone.bCarrenagepossible = Modules.listeBCarrenagePossible[indice];
        scriptClone.bFlechePossible = Modules.listeBFlechesPossible[indice];
        scriptClone.bGabaritPossible = Modules.listeBGabaritsPossible[indice];

        //reassignation des refs
        scriptClone.reference = Modules.listeRefs[indice];

        scriptClone.updateInfos();
        monClone.transform.SetParent(conteneurObjets3D);
        if (Modules.toggleSelecActu != null)
        {
            Modules.toggleSelecActu.isOn = false;
        }
        return scriptClone;
    }



    /// <summary>
    /// While the preview is shown, the 2D camera script and selection are disabled; hiding it
    /// re-enables both. Showing it destroys the holder's second child, then adds the module model
    /// at one tenth scale, at the catalogue distance and at a fixed angle. Children without a
    /// bDemo3D component are disabled.
    /// </summary>
    public void afficherDemo3DInserer(int indiceObjet, bool bAfficher)
    {
        ScriptCamera2D.enabled = !bAfficher;
        Demo3D.SetActive(bAfficher);
        dragObjDemo3D.SetActive(bAfficher);
        bSelecPossible = !bAfficher;
        if (bAfficher)
        {
            Destroy(Demo3D.transform.GetChild(0).GetChild(1).gameObject);
            string refModule = Modules.listeRefs[indiceObjet];
            GameObject monModule = Resources.Load("3D/Modules/" + refModule) as GameObject;
            GameObject monClone = GameObject.Instantiate(monModule, Vector3.zero, monModule.transform.rotation) as GameObject;
            monClone.transform.SetParent(Demo3D.transform.GetChild(0));
            monClone.transform.localPosition = new Vector3(0f, 0f, Modules.listeDistance[indiceObjet]);
            monClone.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            monClone.transform.localEulerAngles = new Vector3(290f, 190f, 130f);

            for (int i = 0; i < monClone.transform.childCount; i++)
            {
                if (monClone.transform.GetChild(i).GetComponent<bDemo3D>() == null)
                {
                    monClone.transform.GetChild(i).gameObject.SetActive(false);
                }
            }

            scriptObjetDemo3D.Objet3D = monClone.transform;
            scriptObjetDemo3D.activerDemo3D(bAfficher);

            // The category label takes its text from the category index but its colour from the
            // level index.
            nomCatDemo3D.text = Modules.tabNomsCategories[Modules.listeCategories[indiceObjet]];
            nomCatDemo3D.color = Modules.tabCouleurNiveaux[Modules.listeNiveaux[indiceObjet]];
            nomNiveauDemo3D.text = Modules.tabNomsNiveaux[Modules.listeNiveaux[indiceObjet]];
            nomNiveauDemo3D.color = Modules.tabCouleurNiveaux[Modules.listeNiveaux[indiceObjet]];
            nomModuleDemo3D.text = Modules.listeNoms[indiceObjet];
            refModuleDemo3D.text = Modules.listeRefs[indiceObjet];
            descriptionModuleDemo3D.text = Modules.listeDescriptions[indiceObjet];

            boutonDemo3DInserer.gameObject.SetActive(Modules.bInserer);
            boutonDemo3DRemplacer.gameObject.SetActive(!Modules.bInserer);


            // Old listeners are removed first, so repeated previews do not stack handlers. Each
            // lambda captures this call's index.
            boutonDemo3DInserer.onClick.RemoveAllListeners();
            boutonDemo3DInserer.onClick.AddListener(() =>
            {
                insererObjetCreation(indiceObjet);
            });

            boutonDemo3DRemplacer.onClick.RemoveAllListeners();
            boutonDemo3DRemplacer.onClick.AddListener(() =>
            {
                remplacerSelection(indiceObjet);
            });
        }
    }

    /// <summary>
    /// Includes inactive sensors. Deactivating turns every sensor off. Activating turns on only
    /// sensors whose ModuleParent is not selected, so the selection's own sensors stay as they
    /// were.
    /// </summary>
    public void activerCapteursSnap(bool bActiver)
    {
        capteurSnap[] tousCapteurs = conteneurObjets3D.GetComponentsInChildren<capteurSnap>(true);
        foreach (capteurSnap monCapteur in tousCapteurs)
        {
            if (!bActiver || !listeObjetsSelectionnes.Contains(monCapteur.ModuleParent))
            {
                monCapteur.gameObject.SetActive(bActiver);
            }
        }
    }

    /// <summary>
    /// Forwards only a real change of state, so the ground selection script is not switched to the
    /// state it already has.
    /// </summary>
    public void switchSelecSol(bool bSelec)
    {
        if (scriptSelecSol.bSolSelec != bSelec)
        {
            scriptSelecSol.switchSelecSol(bSelec);
        }
    }

    /// <summary>
    /// Resets every object under conteneurObjets, which is a different container field from
    /// conteneurObjets3D.
    /// </summary>
    public void razTousObjets()
    {
        objet[] listeModules = conteneurObjets.GetComponentsInChildren<objet>();

        foreach (objet monObjet in listeModules)
        {
            Debug.Log("demande d'effacement objet");
            monObjet.razCetObjet(true);
        }
    }

    /// <summary>
    /// Accepts a non-empty code longer than three characters; "75001" is stored, "750" is rejected.
    /// A rejected value restores the input from the stored code. The label is looked up by name on
    /// each call, so a GameObject named "CartoucheVilleCP" with a Text component must be active.
    /// </summary>
    public void MajCP(string cp)
    {

        if (cp != string.Empty && cp.Length > 3 )
        {
            accueil.CodePostal = cp;
            bCPVilleModifie = true;
            GameObject.Find("CartoucheVilleCP").GetComponent<Text>().text =accueil.ville+" - " + accueil.CodePostal;
        }
        else {
            inputCP.text = string.Empty+accueil.CodePostal;
        }
    }

    /// <summary>
    /// Accepts a non-empty town under 100 characters; otherwise the input shows the stored town
    /// again. It updates the same label as MajCP.
    /// </summary>
    public void MajVille(string ville)
    {
        if (ville != string.Empty && ville.Length < 100)
        {
            accueil.ville = ville;
            bCPVilleModifie = true;
            GameObject.Find("CartoucheVilleCP").GetComponent<Text>().text =accueil.ville +" - " + accueil.CodePostal;
        }
        else
        {
            inputVille.text = string.Empty+accueil.ville;
        }
    }


    /// <summary>
    /// Only raises the flag; this class itself does not act on it.
    /// </summary>
    public void switchSaveAndQuit()
    {
        saveAndQuit = true;
    }

    /// <summary>
    /// Toggles the window: from windowed to fullscreen at the monitor's current resolution, and
    /// from fullscreen to a 960 by 600 window.
    /// </summary>
    public void swithGlobal()
    {
        if (!Screen.fullScreen)
        {
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);

        }
        else
        {
            Screen.SetResolution(960, 600, false);
        }



    }

    public void QuitterAppli()
    {
        Application.Quit();
    }

    /// <summary>
    /// Statics survive Application.LoadLevel, so each shared flag, the accueil fields and the
    /// Modules lists are reset by hand before scene 0 reloads. The Modules name arrays are
    /// recreated with 4 categories and 3 levels.
    /// </summary>
    public void restartGame()
    {
        bBloquerCamera = false;
        bNouveauProjet = false;
        bBloquerNouveau = false;
        bRechargeUI = true;
        accueil.international = "33";
        accueil.telephone = 0;
        accueil.CodePostal = "0";
        accueil.id_projet = 0;
        accueil.ville = string.Empty;
        bEasy = true;
        bMedium = true;
        bHard = true;
        moduleSelec = 0;
        bSelecPossible = true;
        listeObjetsSelectionnes = new List<objet>();
        bAfficheFleches = false;
        bAfficheGabarits = true;
        bAfficheZoneElan = true;
        bAfficheZoneSecu = true;
        bAfficheZoneRecep = true;
        bRotation = false;
        bBloquePropagation = false;
        bMode2D = true;
        bRemplacementEnCours = false;
        bDetectionFrame = false;
        nbSave = 0;

        Modules.listeNoms = new List<string>();
        Modules.listeRefs = new List<string>();
        Modules.listeDescriptions = new List<string>();
        Modules.listeCategories = new List<int>();
        Modules.listeNiveaux = new List<int>();
        Modules.listeBCarrenagePossible = new List<bool>();
        Modules.listeBFlechesPossible = new List<bool>();
        Modules.listeBGabaritsPossible = new List<bool>();
        Modules.listeDistance = new List<int>();
        Modules.toggleSelecActu = null;
        Modules.bInserer = true;
        Modules.tabNomsCategories = new string[4];
        Modules.tabNomsNiveaux = new string[3];
        Modules.tabCouleurNiveaux = new Color[3];

        saveAndQuit = false;

        Application.LoadLevel(0);
    }

    /// <summary>
    /// Works only for exactly one selected object. It fills the info panel through fixed child
    /// indices and loads the picture from Resources under "3D/Pictos/" plus the reference.
    /// </summary>
    public void afficheInfoProduit()
    {
        if (listeObjetsSelectionnes.Count == 1)
        {
            objet monObjet = listeObjetsSelectionnes[0];
            conteneurInfoProduit.GetChild(0).GetChild(0).GetComponent<Text>().text = "Ref. " + monObjet.reference;
            conteneurInfoProduit.GetChild(0).GetChild(1).GetComponent<Text>().text = monObjet.description;
            Sprite mesprite = Resources.Load<Sprite>("3D/Pictos/" + monObjet.reference);
            conteneurInfoProduit.GetChild(0).GetChild(2).GetChild(0).GetComponent<Image>().sprite = mesprite;


            conteneurInfoProduit.GetChild(1).GetChild(0).GetComponent<Text>().text = "MODULE " + monObjet.nom;
        }
    }

    /// <summary>
    /// Shows or hides the round menu through its CanvasGroup, so it also stops taking clicks when
    /// hidden. Hiding always hides both dimension arrows. Showing turns them on only when
    /// bTerrainLibre is false; otherwise their state is left unchanged.
    /// </summary>
    void affMasque3D(bool bAfficher)
    {
        canvasMenuRond.alpha = bAfficher ? 1 : 0;
        canvasMenuRond.interactable = bAfficher;
        canvasMenuRond.blocksRaycasts = bAfficher;

        if (!bAfficher)
        {
            flecheLargeur.gameObject.SetActive(false);
            flecheLongueur.gameObject.SetActive(false);
        }
        else if (!bTerrainLibre)
        {
            flecheLargeur.gameObject.SetActive(true);
            flecheLongueur.gameObject.SetActive(true);
        }
    }

}
