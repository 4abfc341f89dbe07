/*
 * Builds a fixed catalogue of 27 placeable modules as parallel static lists, where index i in
 * every list describes the same module, then creates one toggle icon per module in the selection
 * panel. Start fills all the lists and the name, level and colour tables first, because the icon
 * loop at its end reads them by index. Each icon is placed in one of four panels by its category,
 * tagged with its level, given a picto from Resources by its reference, and wired so that toggling
 * it calls afficherDemo3DInserer with its index. That method forwards the choice to Global and
 * tracks the toggle that is currently on in toggleSelecActu, which fermerMenu3D uses to close the
 * selection.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Modules : MonoBehaviour {

	/// <summary>
	/// These are parallel lists: entry i of listeNoms, listeRefs, listeDescriptions,
	/// listeCategories, listeNiveaux, the three listeB flag lists and listeDistance all refer to
	/// one module. A module added to one list must be added at the same position in every other
	/// list.
	/// </summary>
	public static List<string> listeNoms = new List<string>();
    public static List<string> listeRefs = new List<string>();
    public static List<string> listeDescriptions = new List<string>();
	/// <summary>
	/// Each value is a category index, used both into tabNomsCategories and into the children of
	/// panelSelection: 0 Rampes, 1 Modules de glisse, 2 Modules de saut, 3 Lanceurs.
	/// </summary>
	public static List<int> listeCategories = new List<int>();
	/// <summary>
	/// Each value is a level from 0 to 2, used as an index into tabNomsNiveaux and
	/// tabCouleurNiveaux and stored as the diff value that the difficulty filter reads.
	/// </summary>
	public static List<int> listeNiveaux = new List<int>();
	public static List<bool> listeBCarrenagePossible = new List<bool>();
	public static List<bool> listeBFlechesPossible = new List<bool>();
	public static List<bool> listeBGabaritsPossible = new List<bool>();
	public static List<int> listeDistance = new List<int>();
	/// <summary>
	/// Holds the toggle of the module currently selected, or null when none is selected;
	/// afficherDemo3DInserer sets and clears it, and fermerMenu3D reads it.
	/// </summary>
	public static Toggle toggleSelecActu = null;
	public static bool bInserer = true;

	public static string[] tabNomsCategories = new string[4];
	public static string[] tabNomsNiveaux = new string[3];
	public static Color[] tabCouleurNiveaux = new Color[3];

	private Color32 couleurExpert = new Color(0.933f, 0.3137f, 0.1843f);

    public GameObject conteneurObjets;
    /// <summary>
    /// Its first four children, in order, hold the panels for categories 0 to 3, and each must
    /// contain a GridLayoutGroup, which becomes the parent of that category's icons.
    /// </summary>
    public Transform panelSelection;
    /// <summary>
    /// Instantiated once per module; it must carry a Toggle, a difficulte component and at least
    /// one Image, and may carry imageTraitSelec children.
    /// </summary>
    public GameObject prefabBouton;
    /// <summary>
    /// Receives every selection change through its afficherDemo3DInserer(index, on).
    /// </summary>
    public Global scriptGlobal;

    /// <summary>
    /// Expects the static lists to be empty on entry: it only appends to them, and the icon loop
    /// runs over listeNoms.Count, so any entries already present would each get an icon too.
    /// </summary>
    void Start(){

    //Rampes
	listeNoms.Add("Lanceur Droit Initiation");
	listeNoms.Add("Lanceur Droit");
	listeNoms.Add("Lanceur Droit");
	
	listeNoms.Add("Lanceur Courbe Initiation");
	listeNoms.Add("Lanceur Courbe");
	listeNoms.Add("Lanceur Courbe");
	listeNoms.Add("Lanceur Courbe");

	listeNoms.Add("Lanceur Courbe et Droit à 90°");

	listeNoms.Add("Double Vague");
	
	listeNoms.Add("Slide 4.00 m");
	
	listeNoms.Add("Chin Courbe");
	
	listeNoms.Add("Mini Rampe");
	listeNoms.Add("Mini Rampe");
	listeNoms.Add("Mini Rampe");
	
	listeNoms.Add("Slide 6.00 m");
	
	listeNoms.Add("Slide Horizontal 6.00 m");
	listeNoms.Add("Slide Horizontal 2 Hauteurs");

	//Modules saut
	listeNoms.Add("Trottoir Simple");
	listeNoms.Add("Trottoir Simple Avec Coping");
	listeNoms.Add("Trottoir Double");
	listeNoms.Add("Tremplin Bas");
	listeNoms.Add("Muret Long à positionner contre un Chin bank");
	listeNoms.Add("1/2 Pyramide");
	listeNoms.Add("Spine");
	listeNoms.Add("Chin Droit");
	
	listeNoms.Add("Chin Bank Initiation");
	
	listeNoms.Add("Lanceur Droit");

	//Refs

	//Rampes1
	listeRefs.Add("95373.05");	//ref lanceur droit local Iniciation
	listeRefs.Add("95373.20");	//ref lanceur droit local 2m
	listeRefs.Add("95373.30");	//ref lanceur droit local 3m
	
	listeRefs.Add("95392.05");	//ref lanceur courbe local Iniciation
	listeRefs.Add("95374.15");	//ref lanceur courbe local 2m
	listeRefs.Add("95374.20");	//ref lanceur courbe local 2m
	listeRefs.Add("95374.30");	//ref lanceur courbe local 3m
	
	listeRefs.Add("95491.10");	//ref lanceur courbe et droit 90° local
	
	listeRefs.Add("95360.05");	//ref double vague local
	
	listeRefs.Add("95350.15");	//ref slide 4m
	
	listeRefs.Add("95394.06");	//ref chin courbe 2m
	
	//ref mini rampe local droite
	listeRefs.Add("95376.50");
	listeRefs.Add("95376.55");
	listeRefs.Add("95376.25");
	
	listeRefs.Add("95350.20");	//ref slide 6m
	
	listeRefs.Add("95354.25");	//ref slide horizontal 6m
	listeRefs.Add("95354.30");	//ref slide horizontal 3m 2 hauteurs
	
	//Modules de sauts
	listeRefs.Add("95361.05");	//ref plateforme basse simple
	listeRefs.Add("95361.10");	//ref plateforme basse avec coping
	listeRefs.Add("95363.05");	//ref marche 1 marche 0.6 x 0.3 et 1 0.3 x 0.3
	listeRefs.Add("95342.05");	//ref tremplin bas
	listeRefs.Add("95365.15");	//ref dropper chin 2hx2w0.8x0.8
	listeRefs.Add("95368.10");	//ref pyramide 1/2
	listeRefs.Add("95369.15");	//ref spine parisienne
	listeRefs.Add("95393.15");	//ref chin droit 1m
	
	listeRefs.Add("95394.25");	//ref chin bank initiation 2m
	
	listeRefs.Add("95373.15");	//ref lanceur droit local 2m

    //Description
	listeDescriptions.Add("Longueur : 3.20 m\nLargeur : 2.07 m\nLargeur plateforme : 1.20 m\nHauteur plateforme : 0.90 m\nHauteur rambarde partie arrière uniquement : 1.20 m\nHauteur totale : 2.10 m");
	listeDescriptions.Add("Longueur totale : 3.31 m\nLargeur : 3.00 m\nProfondeur plateforme : 1.20 m\nHauteur plateforme : 1.20 m\nHauteur rambarde : 1.20 m\nHauteur totale : 2.40 m");
	listeDescriptions.Add("Longueur totale : 3.96 m\nLargeur : 3.00 m\nProfondeur plateforme : 1.20 m\nHauteur plateforme : 1.50 m\nHauteur rambarde : 1.20 m\nHauteur totale : 2.70 m");
	
	listeDescriptions.Add("Longueur : 3.24 m\nLargeur : 2.07 m\nLargeur plateforme : 1.20 m\nHauteur plateforme : 0.90 m\nHauteur rambarde partie arrière uniquement : 1.20 m\nHauteur totale : 2.10 m");
	listeDescriptions.Add("Longueur totale : 3.47 m\nLargeur : 2.40 m\nProfondeur plateforme : 1.20 m\nHauteur plateforme : 1.20 m\nHauteur rambarde : 1.20 m\nHauteur totale : 2.40 m");
	listeDescriptions.Add("Longueur totale : 3.47 m\nLargeur : 3.00 m\nProfondeur plateforme : 1.20 m\nHauteur plateforme : 1.20 m\nHauteur rambarde : 1.20 m\nHauteur totale : 2.40 m");
	listeDescriptions.Add("Longueur totale : 3.62 m\nLargeur : 3.00 m\nProfondeur plateforme : 1.20 m\nHauteur plateforme : 1.50 m\nHauteur rambarde : 1.20 m\nHauteur totale : 2.70 m");

	listeDescriptions.Add("Longueur totale : 4.30 m\nLargeur : 4.30 m\nPlateforme : 2.40 x 2.40 m\nHauteur plateforme : 1.20 m\nHauteur rambarde : 1.20 m\nHauteur totale : 2.40 m");

	listeDescriptions.Add("Hauteur : 0.60 m\nLongueur totale : 8.00 m\nLargeur : 1.50 m");
	
	listeDescriptions.Add("Longueur totale : 4.00 m\nSection : 80 x 40 mm\nHauteur : 0.40 m");

	listeDescriptions.Add("Longueur totale : 4.90 m\nLargeur : 2.07 m\nHauteur table haute : 0.80 m\nDimensions table haute : 2.07 x 1.07 m\n1 INCLINE / 1 COURBE");
	
	listeDescriptions.Add("Longueur : 9.70 m\nLargeur : 3.00 m\nLargeur plateforme : 1.20 m\nHauteur plateforme : 1.20 m\nHauteur rambarde : 1.20 m\nHauteur totale : 2.40 m");
	listeDescriptions.Add("Longueur : 10.00 m\nLargeur : 3.00 m\nLargeur plateforme : 1.20 m\nHauteur plateforme : 1.50 m\nHauteur rambarde : 1.20 m\nHauteur totale : 2.70 m");
	listeDescriptions.Add("Longueur : 10.50 m\nLargeur : 6.00 m\nLargeur plateforme : 1.20 m\nHauteur plateforme : 1.80 m\nHauteur rambarde : 1.20 m\nHauteur totale : 3.00 m");
	
	listeDescriptions.Add("Longueur totale : 6.00 m\nSection : 80 x 40 mm\nHauteur : 0.40 m\n2 pieds intermédiaires");
	listeDescriptions.Add("Longueur : 6.00 m\nHauteur : 0.40 m\nØ tube : 60 mm\n2 pieds intermédiaires\nExtrémités bouchées et scellées dans le sol");
	
	listeDescriptions.Add("Longueur : 4.00 m\nHauteur : 0.20 à 0.40 m\nØ tube : 60 mm\n2 pieds intermédiaires\nExtrémités bouchées et scellées dans le sol");
	
	//modules sauts
	listeDescriptions.Add("Longueur : 3.00 m\nLargeur : 0.60 m\nHauteur : 0.30 m");
	listeDescriptions.Add("Longueur : 3.00 m\nLargeur : 0.60 m\nHauteur : 0.30 m\n2 coping : D.60 mm");
	listeDescriptions.Add("Longueur : 3.00 m\nLargeur : 0.90 m (0.60 + 0.30)\nHauteur : 0.30 et 0.60 m");
	listeDescriptions.Add("Longueur totale : 1.92 m\nLargeur : 1.20 m\nHauteur : 0.30 m");
	listeDescriptions.Add("Longueur : 5.80 m\nLargeur : 0.30 m\nHauteur totale : 1.10 m");
	
	listeDescriptions.Add("Longueur totale : 5.10 m\nLargeur : 4.10 m\nHauteur table haute : 0.80 m\nDimensions table haute : 2.07 x 1.07 m");
	
	listeDescriptions.Add("Longueur totale : 3.89 m\nLargeur totale : 2.00 m\nHauteur : 0.80 m");
	
	listeDescriptions.Add("Longueur totale : 5.10 m\nLargeur : 2.07 m\nHauteur table haute : 0.80 m\nDimensions table haute : 2.07 x 1.07 m\n2 INCLINES");
	
	listeDescriptions.Add("Longueur totale : 3.92 m\nLargeur : 2.07 m\nHauteur table : 0.50 m\nDimensions : 2.07 x 1.07 m\n1 INCLINE / 1 COURBE");

	listeDescriptions.Add("Longueur totale : 3.30 m\nLargeur : 2.40 m\nProfondeur plateforme : 1.20 m\nHauteur plateforme : 1.20 m\nHauteur rambarde : 1.20 m\nHauteur totale : 2.40 m");

	listeNiveaux.Add(0);
	listeNiveaux.Add(1);
	listeNiveaux.Add(2);

	listeNiveaux.Add(0);
	listeNiveaux.Add(1);
	listeNiveaux.Add(1);
	listeNiveaux.Add(2);

	listeNiveaux.Add(1);

	listeNiveaux.Add(1);

	listeNiveaux.Add(0);

	listeNiveaux.Add(1);

	listeNiveaux.Add(0);
	listeNiveaux.Add(1);
	listeNiveaux.Add(2);

	listeNiveaux.Add(0);

	listeNiveaux.Add(1);
	listeNiveaux.Add(2);

	//suite... modules sauts
	listeNiveaux.Add(0);
	listeNiveaux.Add(1);
	listeNiveaux.Add(2);
	listeNiveaux.Add(0);
	listeNiveaux.Add(2);
	listeNiveaux.Add(1);
	listeNiveaux.Add(2);
	listeNiveaux.Add(1);
	listeNiveaux.Add(0);
	listeNiveaux.Add(1);

	//Carrenage Possible
	listeBCarrenagePossible.Add(true);
	listeBCarrenagePossible.Add(true);
	listeBCarrenagePossible.Add(true);

	listeBCarrenagePossible.Add(true);
	listeBCarrenagePossible.Add(true);
	listeBCarrenagePossible.Add(true);
	listeBCarrenagePossible.Add(true);

	listeBCarrenagePossible.Add(true);

	listeBCarrenagePossible.Add(false);

	listeBCarrenagePossible.Add(false);

	listeBCarrenagePossible.Add(true);

	listeBCarrenagePossible.Add(true);
	listeBCarrenagePossible.Add(true);
	listeBCarrenagePossible.Add(true);

	listeBCarrenagePossible.Add(false);

	listeBCarrenagePossible.Add(false);
	listeBCarrenagePossible.Add(false);

	//suite... modules de sauts
	listeBCarrenagePossible.Add(false);
	listeBCarrenagePossible.Add(false);
	listeBCarrenagePossible.Add(false);
	listeBCarrenagePossible.Add(false);
	listeBCarrenagePossible.Add(false);
	listeBCarrenagePossible.Add(false);

	listeBCarrenagePossible.Add(true);
	listeBCarrenagePossible.Add(true);
	listeBCarrenagePossible.Add(true);
	listeBCarrenagePossible.Add(true);

	//Flèches Possible
	listeBFlechesPossible.Add(true);
	listeBFlechesPossible.Add(true);
	listeBFlechesPossible.Add(true);

	listeBFlechesPossible.Add(true);
	listeBFlechesPossible.Add(true);
	listeBFlechesPossible.Add(true);
	listeBFlechesPossible.Add(true);

	listeBFlechesPossible.Add(true);

	listeBFlechesPossible.Add(true);

	listeBFlechesPossible.Add(true);

	listeBFlechesPossible.Add(true);

	listeBFlechesPossible.Add(true);
	listeBFlechesPossible.Add(true);
	listeBFlechesPossible.Add(true);

	listeBFlechesPossible.Add(true);

	listeBFlechesPossible.Add(true);
	listeBFlechesPossible.Add(true);

	//suite... modules sauts
	listeBFlechesPossible.Add(true);
	listeBFlechesPossible.Add(true);
	listeBFlechesPossible.Add(true);
	listeBFlechesPossible.Add(true);
	listeBFlechesPossible.Add(true);
	listeBFlechesPossible.Add(true);
	listeBFlechesPossible.Add(true);
	listeBFlechesPossible.Add(true);
	listeBFlechesPossible.Add(true);
	listeBFlechesPossible.Add(true);

	//Gabarits Possible
	listeBGabaritsPossible.Add(true);
	listeBGabaritsPossible.Add(true);
	listeBGabaritsPossible.Add(true);
	
	listeBGabaritsPossible.Add(true);
	listeBGabaritsPossible.Add(true);
	listeBGabaritsPossible.Add(true);
	listeBGabaritsPossible.Add(true);
	
	listeBGabaritsPossible.Add(true);
	
	listeBGabaritsPossible.Add(true);
	
	listeBGabaritsPossible.Add(true);
	
	listeBGabaritsPossible.Add(true);
	
	listeBGabaritsPossible.Add(true);
	listeBGabaritsPossible.Add(true);
	listeBGabaritsPossible.Add(true);
	
	listeBGabaritsPossible.Add(true);
	
	listeBGabaritsPossible.Add(true);
	listeBGabaritsPossible.Add(true);

	//suite... modules sauts
	listeBGabaritsPossible.Add(true);
	listeBGabaritsPossible.Add(true);
	listeBGabaritsPossible.Add(true);
	listeBGabaritsPossible.Add(true);
	listeBGabaritsPossible.Add(true);
	listeBGabaritsPossible.Add(true);
	listeBGabaritsPossible.Add(true);
	listeBGabaritsPossible.Add(true);
	listeBGabaritsPossible.Add(true);
	listeBGabaritsPossible.Add(true);

	//categories
	listeCategories.Add(3);
	listeCategories.Add(3);
	listeCategories.Add(3);

	listeCategories.Add(3);
	listeCategories.Add(3);
	listeCategories.Add(3);
	listeCategories.Add(3);

	listeCategories.Add(3);

	// Worked mapping: index 8 (Double Vague) and index 9 (Slide 4.00 m) are glisse, index 10 (Chin
	// Courbe) is saut, and indices 11 to 13 (Mini Rampe) are Rampes.
	listeCategories.Add(1);

	listeCategories.Add(1);

	listeCategories.Add(2);

	listeCategories.Add(0);
	listeCategories.Add(0);
	listeCategories.Add(0);

	listeCategories.Add(1);

	listeCategories.Add(1);
	listeCategories.Add(1);

	//suite... modules sauts
	listeCategories.Add(1);
	listeCategories.Add(1);
	listeCategories.Add(1);
	listeCategories.Add(2);
	listeCategories.Add(2);
	listeCategories.Add(2);
	listeCategories.Add(2);
	listeCategories.Add(2);
	listeCategories.Add(2);

	// Index 26 is added after the jump modules yet lands in the Lanceurs panel, because the panel
	// comes from this value and not from the module's position in the lists.
	listeCategories.Add(3);

	tabNomsCategories[0] = "Rampes";
	tabNomsCategories[1] = "Modules de glisse";
	tabNomsCategories[2] = "Modules de saut";
	tabNomsCategories[3] = "Lanceurs";

	//Niveaux
	tabNomsNiveaux[0] = "Débutant";
	tabNomsNiveaux[1] = "Initié";
	tabNomsNiveaux[2] = "Confirmé";
	
	// These colours are indexed by level; the icon loop paints every imageTraitSelec image of an
	// icon with tabCouleurNiveaux[listeNiveaux[i]], so all three must be set before that loop
	// runs.
	tabCouleurNiveaux[0] = new Color(0.8078f, 0.9059f, 0.1608f);
	tabCouleurNiveaux[1] = new Color(0.9059f, 0.6353f, 0.1608f);
	tabCouleurNiveaux[2] = new Color(0.9059f, 0.2863f, 0.1608f);

	//Distance Minimum
	listeDistance.Add(6); // 95373.05
	// Entry i is the minimum distance for module i; the trailing comment gives that module's
	// listeRefs entry, so the two lists can be checked against each other.
	listeDistance.Add(6); // 95373.20
	listeDistance.Add(6); // 95373.30

	listeDistance.Add(6); // 95392.05
	listeDistance.Add(6); // 95374.15 ou .20
	listeDistance.Add(6); // 95374.20
	listeDistance.Add(6); // 95374.30

	listeDistance.Add(8); // 95491.10

	listeDistance.Add(8); // 95360.05

	listeDistance.Add(6); // 95350.15

	listeDistance.Add(6); // 95394.06

	listeDistance.Add(12); // 95376.50
	listeDistance.Add(12); // 95376.55
	listeDistance.Add(14); // 95376.25

	listeDistance.Add(14); // 95350.20

	listeDistance.Add(8); // 95354.25
	listeDistance.Add(8); // 95354.30

	listeDistance.Add(6); // 95361.05
	listeDistance.Add(6); // 95361.10
	listeDistance.Add(6); // 95363.05
	listeDistance.Add(6); // 95342.05
	listeDistance.Add(6); // 95365.15
	listeDistance.Add(8); // 95368.10
	listeDistance.Add(6); // 95369.15
	listeDistance.Add(6); // 95393.15

	listeDistance.Add(6); // 95394.25

	listeDistance.Add(6); // 95373.15

    // Takes the GridLayoutGroup object under each of the first four children of panelSelection.
    // GetComponentInChildren without an argument skips inactive objects, so these grids must be
    // active when Start runs.
    GameObject panelRampes = panelSelection.GetChild(0).GetComponentInChildren<GridLayoutGroup>().gameObject;
    GameObject panelSlides = panelSelection.GetChild(1).GetComponentInChildren<GridLayoutGroup>().gameObject;
    GameObject panelSauts = panelSelection.GetChild(2).GetComponentInChildren<GridLayoutGroup>().gameObject;
    GameObject panelLanceurs = panelSelection.GetChild(3).GetComponentInChildren<GridLayoutGroup>().gameObject;

	for (int i = 0; i < listeNoms.Count; i++) {
        // Category 0, and any value other than 1, 2 or 3, falls through to panelRampes. For
        // example, index 11 (category 0) goes to Rampes and index 8 (category 1) goes to
        // panelSlides.
        GameObject panelActu = panelRampes;
		if(listeCategories[i] == 1) {
            panelActu = panelSlides;
		} else if(listeCategories[i] == 2) {
            panelActu = panelSauts;
		} else if(listeCategories[i] == 3) {
            panelActu = panelLanceurs;
		}
		//Instantiation des icones
        GameObject icone = (GameObject)Instantiate(prefabBouton);
        icone.transform.SetParent(panelActu.transform);
        // Resets the scale to 1 after reparenting: SetParent keeps the world scale by default,
        // which would otherwise rescale localScale to match the canvas.
        icone.transform.localScale = new Vector3(1, 1, 1);
        // Copies the loop counter because the lambda below captures variables, and a for loop
        // shares one i across all its iterations. Capturing i directly would give every icon the
        // final value 27; with indiceActu, the icon for module 5 receives 5.
        int indiceActu = i;
        // Drops any runtime listeners already on the new instance, so the only one added in code
        // is the listener for this index.
        icone.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        icone.GetComponent<Toggle>().onValueChanged.AddListener((on) => {
            afficherDemo3DInserer(indiceActu, on, icone.GetComponent<Toggle>());
        });
        // The name encodes level and index; for example, index 12 (Mini Rampe, level 1) is named
        // "ToggleChoix-1-12".
        icone.name = "ToggleChoix-" + listeNiveaux[i] + "-" + i;
		// diff is the value that the difficulty filter in switchDifficulteNewBehaviourScript
		// compares against 0, 1 and 2 to show or hide an icon.
		icone.GetComponent<difficulte>().diff = listeNiveaux[i];
		// Uses the ToggleGroup on the panel's first child, so the toggles of one panel share a
		// group and turning one on switches the others in that panel off.
		icone.GetComponent<Toggle>().group = panelActu.transform.GetChild(0).GetComponent<ToggleGroup>();
        
        // The picto path is built from the module's reference; for example, index 0 loads
        // 3D/Pictos/95373.05. Resources.Load returns null when no sprite exists at that path,
        // which leaves the Image without a sprite.
        Sprite spriteChoix = Resources.Load<Sprite>("3D/Pictos/" + listeRefs[i]); // Resources folder with textures of menu
        // GetComponentsInChildren includes the icon itself, so [0] is the root's own Image if it
        // has one, and otherwise the first Image among its children.
        icone.GetComponentsInChildren<Image>()[0].sprite = spriteChoix;

        // Passing true includes inactive children, so selection strokes that are currently hidden
        // are coloured too; for example, a level-2 module gets tabCouleurNiveaux[2].
        imageTraitSelec[] traits = icone.transform.GetComponentsInChildren<imageTraitSelec>(true);
        foreach(imageTraitSelec traitActu in traits) {
            Image imgTraitActu = traitActu.GetComponent<Image>();
            imgTraitActu.color = tabCouleurNiveaux[listeNiveaux[i]];
        }
    }
	}

	/// <summary>
	/// Called by every icon's toggle with that icon's module index. When the toggle turns on, it
	/// asks Global to show the module and records the toggle. When it turns off, it asks Global to
	/// hide the module and clears the record only if this toggle is the one recorded, so a late off
	/// event from an older toggle does not erase a newer selection.
	/// </summary>
	void afficherDemo3DInserer(int i, bool on, Toggle togglei) {
		if (on) {
            scriptGlobal.afficherDemo3DInserer(i, on);
            toggleSelecActu = togglei;
		} else {
            scriptGlobal.afficherDemo3DInserer(i, false);
            if(togglei == toggleSelecActu) {
                toggleSelecActu = null;
            }
		}
    }

    /// <summary>
    /// Setting isOn to false fires the toggle's onValueChanged, which routes back through
    /// afficherDemo3DInserer, so Global is told to hide the module and toggleSelecActu becomes
    /// null. Nothing happens when no toggle is recorded or the recorded one is already off.
    /// </summary>
    public void fermerMenu3D() {
        if (toggleSelecActu != null && toggleSelecActu.isOn) {
            toggleSelecActu.isOn = false;
        }
    }
}
