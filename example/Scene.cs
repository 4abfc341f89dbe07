// The host's part of the Unity scene: builds in code the objects that the scripts use, wired as the scene would be,
// and registers the placeholder art (blank modules and pictures) in Resources.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
	/// <summary>
	/// Base address shared by the save script and the screenshot uploaders; it has to end with a
	/// slash, because file names are appended straight after it, as with "upload_file.php" below.
	/// </summary>
	public static string url = "http://127.0.0.1:5080/";
	/// <summary>
	/// Every object made through Objet, keyed by its name. Bouton and Bascule find their targets
	/// here, so a name has to be registered before it is wired. A later object with the same name
	/// replaces the earlier entry.
	/// </summary>
	public static Dictionary<string, GameObject> objets = new Dictionary<string, GameObject>();

	/// <summary>
	/// Module references; Construire registers one placeholder module and one blank picture for
	/// each, under "3D/Modules/" and "3D/Pictos/" followed by the reference.
	/// </summary>
	static readonly string[] refs = { "95373.05", "95373.20", "95373.30", "95392.05", "95374.15", "95374.20", "95374.30", "95491.10", "95360.05",
		"95350.15", "95394.06", "95376.50", "95376.55", "95376.25", "95350.20", "95354.25", "95354.30", "95361.05", "95361.10", "95363.05",
		"95342.05", "95365.15", "95368.10", "95369.15", "95393.15", "95394.25", "95373.15" };

	/// <summary>
	/// Creates a named object, optionally under parent with its local position, rotation and scale
	/// kept as set (SetParent with false), sets it active or not, and records it in objets,
	/// overwriting any entry of the same name: "TextCode" is made twice below, so only the one
	/// under InputCodeSecret stays reachable by name.
	/// </summary>
	static GameObject Objet(string nom, Transform parent = null, bool actif = true)
	{
		GameObject g = new GameObject(nom);
		if (parent != null)
			g.transform.SetParent(parent, false);
		g.SetActive(actif);
		objets[nom] = g;
		return g;
	}

	/// <summary>
	/// Makes a registered object through Objet and returns the component T added to it, so callers
	/// hold the component and reach the object through gameObject.
	/// </summary>
	static T Ajouter<T>(string nom, Transform parent, bool actif = true) where T : Component, new() => Objet(nom, parent, actif).AddComponent<T>();

	static Text Texte(string nom, Transform parent, string texte = "")
	{
		Text t = Ajouter<Text>(nom, parent);
		t.text = texte;
		return t;
	}

	/// <summary>
	/// Image pieces also get a CanvasRenderer, added after the Image on the same object.
	/// </summary>
	static Image Img(string nom, Transform parent)
	{
		Image i = Ajouter<Image>(nom, parent);
		i.gameObject.AddComponent<CanvasRenderer>();
		return i;
	}

	static InputField Champ(string nom, Transform parent, string texte = "")
	{
		InputField champ = Ajouter<InputField>(nom, parent);
		champ.text = texte;
		return champ;
	}

	/// <summary>
	/// Builds the scene in a fixed order: resources first, then each group of objects with its
	/// references set as it is created, and all button and toggle listeners last. Bouton and
	/// Bascule look names up in objets, so every object has to exist before they run. The registry
	/// is cleared first, so a second call starts from an empty name table.
	/// </summary>
	public static void Construire()
	{
		objets.Clear();
		foreach (string reference in refs)
		{
			PlayerLoop.RegisterResource("3D/Modules/" + reference, Module(reference));
			// Each reference gets its own 64 by 64 blank texture; the sprite covers all of it,
			// with a centred pivot and 100 pixels per unit.
			Texture2D blanc = new Texture2D(64, 64);
			PlayerLoop.RegisterResource("3D/Pictos/" + reference, Sprite.Create(blanc, new Rect(0f, 0f, 64f, 64f), new Vector2(0.5f, 0.5f), 100f));
		}

		// Scripts
		Global global = Ajouter<Global>("Global", null);
		// FPSDisplay shares the Global object. The same ObjetsScene container is handed to Global,
		// both as Transform and as GameObject, and later to Sol, savePHP, Modules and
		// selectionRectangle.
		global.gameObject.AddComponent<FPSDisplay>();
		GameObject conteneur = Objet("ObjetsScene");
		global.conteneurObjets3D = conteneur.transform;
		global.conteneurObjets = conteneur;
		accueil scriptAccueil = Ajouter<accueil>("Accueil", null);
		savePHP save = Ajouter<savePHP>("SavePHP", null);
		Modules modules = Ajouter<Modules>("Modules", null);
		switchDifficulteNewBehaviourScript difficultes = Ajouter<switchDifficulteNewBehaviourScript>("Difficulte", null);
		screenshot capture = Ajouter<screenshot>("Screenshot", null);
		// The capture library component sits on the screenshot script's own object and is stored
		// in gestionScreenshot.
		capture.gestionScreenshot = capture.gameObject.AddComponent<CaptureAndSaveLib.CaptureAndSave>();
		aides scriptAides = Ajouter<aides>("Aides", null);
		importTexture import = Ajouter<importTexture>("ImportTexture", null);
		selectionRectangle rectangle = Ajouter<selectionRectangle>("SelectionRectangle", null);
		save.url = url;
		global.scriptVectrosity = rectangle;
		global.scriptImportTexture = import;

		// Caméras
		Camera camera2D = Ajouter<Camera>("Camera2D", null);
		// Both cameras carry the MainCamera tag, but only the 2D camera starts enabled, so it is
		// the one a main-camera lookup finds until the cameras are switched.
		camera2D.gameObject.tag = "MainCamera";
		// Top view: 150 units above the origin, pitched 90 degrees so it looks straight down at
		// the floor.
		camera2D.transform.position = new Vector3(0f, 150f, 0f);
		camera2D.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		// The background colour is given as 0 to 255 components, divided by 255 into the 0 to 1
		// range that Color expects.
		camera2D.backgroundColor = new Color(115f / 255f, 175f / 255f, 213f / 255f);
		global.ScriptCamera2D = camera2D.gameObject.AddComponent<topCamera>();
		// The 3D camera's object starts inactive and the camera itself disabled; it sits 150 units
		// back and 80 up, pitched 30 degrees down toward the origin.
		Camera camera3D = Ajouter<Camera>("Camera3D", null, false);
		camera3D.gameObject.tag = "MainCamera";
		camera3D.enabled = false;
		camera3D.transform.position = new Vector3(0f, 80f, -150f);
		camera3D.transform.rotation = Quaternion.Euler(30f, 0f, 0f);
		global.Camera2D = camera2D;
		global.Camera3D = camera3D;
		// Each camera gets its own takeScreenshot, wired to the same screenshot script and upload
		// address. Their alert canvas and wait panel are set in a second loop further down, once
		// those objects exist.
		foreach (Camera cam in new[] { camera2D, camera3D })
		{
			takeScreenshot prise = cam.gameObject.AddComponent<takeScreenshot>();
			prise.scriptScreenshot = capture;
			prise.screenShotURL = url + "upload_file.php";
		}
		import.cameraMain = camera3D;
		import.cibleCamera = Objet("CibleCamera");

		// Sol, grille, flèches
		Sol sol = Ajouter<Sol>("Sol", null);
		// Floor: a scale of 10 applied to local bounds and a collider of 10 by 0 by 10 gives a
		// flat 100 by 100 area centred on the origin, from -50 to 50 on x and z. At 10 units per
		// metre, as in the placeholder modules, that is the 10 m by 10 m shown in the cartouche
		// and in the dimension inputs.
		sol.transform.localScale = new Vector3(10f, 1f, 10f);
		sol.gameObject.AddComponent<MeshRenderer>().localBounds = new Bounds(Vector3.zero, new Vector3(10f, 0f, 10f));
		sol.gameObject.AddComponent<BoxCollider>().size = new Vector3(10f, 0f, 10f);
		selecSol selection = sol.gameObject.AddComponent<selecSol>();
		GameObject outline = Objet("OutlineSol", null, false);
		// The outline is scaled 10.2 against the floor's 10, so it is 2 percent wider on each axis
		// and shows around the floor's edge.
		outline.transform.localScale = new Vector3(10.2f, 1f, 10.2f);
		MeshRenderer planGrille = Ajouter<MeshRenderer>("Grille", null);
		planGrille.transform.localScale = new Vector3(10f, 1f, 10f);
		planGrille.gameObject.AddComponent<grille>();
		Transform cote = Objet("Cote1m").transform;
		cote.position = new Vector3(44.3f, 0f, 44.3f);
		sol.sol = sol.transform;
		sol.grille = planGrille;
		sol.outlineSol = outline.transform;
		sol.scriptGlobal = global;
		sol.conteneurModules3D = conteneur.transform;
		sol.tCote1m = cote;
		selection.scriptSol = sol;
		selection.outlineSol = outline;
		selection.scriptGlobal = global;
		global.scriptSelecSol = selection;
		global.planGrille = planGrille.gameObject;
		// The array order matters: index 0 is the width arrow and index 1 the length arrow. They
		// sit at x 70 and z -70, 20 units beyond the floor edge at 50. Only the length arrow sets
		// bLargeur to false; the width arrow keeps the field's default.
		fleches[] deuxFleches = { Ajouter<fleches>("FlecheLargeur", null), Ajouter<fleches>("FlecheLongueur", null) };
		deuxFleches[0].transform.position = new Vector3(70f, 0f, 0f);
		deuxFleches[1].transform.position = new Vector3(0f, 0f, -70f);
		deuxFleches[1].bLargeur = false;
		foreach (fleches f in deuxFleches)
		{
			// Each arrow gets a 10 by 1 by 10 collider so rays can hit it, plus references to the
			// floor and to Global.
			f.gameObject.AddComponent<BoxCollider>().size = new Vector3(10f, 1f, 10f);
			f.scriptSol = sol;
			f.scriptGlobal = global;
		}
		sol.flecheLargeur = deuxFleches[0].transform;
		sol.flecheLongueur = deuxFleches[1].transform;
		global.flecheLargeur = deuxFleches[0];
		global.flecheLongueur = deuxFleches[1];

		// Accueil
		Transform canvasAccueil = Objet("CanvasAccueil").transform;
		GameObject panneauAccueil = Objet("PanneauAccueil", canvasAccueil);
		Objet("BoutonNouveauProjet", panneauAccueil.transform).AddComponent<Button>();
		Objet("BoutonOuvrirProjet", panneauAccueil.transform).AddComponent<Button>();
		Transform infos = Objet("PanneauInfos", canvasAccueil, false).transform;
		// Both international prefix fields start with the text "33"; the other contact fields
		// start empty.
		scriptAccueil.inputTelephoneInternational = Champ("InputTelephoneInternational", infos, "33");
		scriptAccueil.inputTelephone = Champ("InputTelephone", infos);
		scriptAccueil.inputCP = Champ("InputCP", infos);
		scriptAccueil.inputVille = Champ("InputVille", infos);
		Button valider = Ajouter<Button>("BoutonValiderInfos", infos);
		// The validate button starts non-interactable.
		valider.interactable = false;
		Transform sms = Objet("PanneauSMS", canvasAccueil, false).transform;
		Texte("TextCode", Champ("InputCodeSMS", sms).transform);
		Objet("BoutonValiderCode", sms).AddComponent<Button>();
		GameObject renvoi = Objet("BoutonRenvoiCode", sms);
		renvoi.AddComponent<Button>();
		Transform ouvrir = Objet("PanneauOuvrir", canvasAccueil, false).transform;
		scriptAccueil.inputCodeSecret = Champ("InputCodeSecret", ouvrir);
		Texte("TextCode", scriptAccueil.inputCodeSecret.transform);
		Objet("BoutonOuvrir", ouvrir).AddComponent<Button>();
		Objet("BoutonOubliCode", ouvrir).AddComponent<Button>();
		Transform rappel = Objet("PanneauRappel", canvasAccueil, false).transform;
		scriptAccueil.imputRappelTelInternational = Champ("InputRappelTelephoneInternational", rappel, "33");
		scriptAccueil.imputRappelTel = Champ("InputRappelTel", rappel);
		scriptAccueil.imputRappelCP = Champ("InputRappelCP", rappel);
		Objet("BoutonRappel", rappel).AddComponent<Button>();
		Toggle nouveau = Ajouter<Toggle>("ToggleNouveau", canvasAccueil);
		scriptAccueil.scriptGlobal = global;
		scriptAccueil.panneauAccueil = panneauAccueil;
		scriptAccueil.panneauInfos = infos.gameObject;
		scriptAccueil.panneauSMS = sms.gameObject;
		scriptAccueil.panneauOuvrir = ouvrir.gameObject;
		scriptAccueil.panneauRappel = rappel.gameObject;
		scriptAccueil.boutonValiderInfos = valider.gameObject;
		scriptAccueil.scriptSave = save;

		// Alertes
		CanvasGroup alertes = Ajouter<CanvasGroup>("CanvasAlertes", null);
		// The alert canvas starts fully transparent, not interactive and not blocking raycasts;
		// its panels are children created inactive.
		alertes.alpha = 0f;
		alertes.interactable = alertes.blocksRaycasts = false;
		GameObject alerteScreenWeb = Objet("AlerteScreenWebPlayer", alertes.transform, false);
		InputField email = Champ("InputEmail", alerteScreenWeb.transform);
		Objet("BoutonEnvoyerMail", alerteScreenWeb.transform).AddComponent<Button>();
		Objet("BoutonVoirImage", alerteScreenWeb.transform).AddComponent<Button>();
		GameObject wait = Objet("PanneauWait", alertes.transform, false);
		Scrollbar scroll = Ajouter<Scrollbar>("ScrollWait", wait.transform);
		scriptAccueil.conteneurAlerte = alertes;
		scriptAccueil.panneauWait = wait;
		scriptAccueil.scrollWait = scroll;
		save.PanneauAlertes = alertes;
		save.AlerteSave = Objet("AlerteSave", alertes.transform, false);
		save.AlerteSaveEtQuit = Objet("AlerteSaveEtQuit", alertes.transform, false);
		save.panelMailOK = Objet("PanelMailOK", alertes.transform, false);
		save.panelMailERROR = Objet("PanelMailERROR", alertes.transform, false);
		save.paneauMercidePatienter = Objet("PaneauMercidePatienter", alertes.transform, false);
		save.inputScreenEmail = email;
		save.scrollWait = scroll;
		save.btnRenvoiCode = renvoi;
		save.toggleBNouveau = nouveau;
		save.scriptGlobal = global;
		save.scriptAccueil = scriptAccueil;
		save.conteneurObjets3D = conteneur.transform;
		save.scriptSol = sol;
		capture.PanneauAlertes = alertes;
		capture.AlerteScreen = Objet("AlerteScreen", alertes.transform, false);
		capture.AlerteScreenWebPlayer = alerteScreenWeb;
		capture.inputEmail = email;
		capture.scriptGlobal = global;
		// Second pass over the cameras: the alert canvas and wait panel did not exist when
		// takeScreenshot was added, so they are set here. GetComponent finds the component added
		// in the first loop.
		foreach (Camera cam in new[] { camera2D, camera3D })
		{
			cam.GetComponent<takeScreenshot>().conteneurAlerte = alertes;
			cam.GetComponent<takeScreenshot>().panneauWait = wait;
		}
		import.canvaAlertes = alertes;
		import.panneauAlerte = Objet("PanneauAlerteFond", alertes.transform, false);

		// En-tête et cartouche
		GameObject header = Objet("CanvasHeader");
		Transform infosHeader = Objet("InfosHeader", header.transform).transform;
		global.inputCP = Champ("InputFieldCPHeader", infosHeader);
		global.inputVille = Champ("InputFieldVilleHeader", infosHeader);
		Transform boutons = Objet("BoutonsHeader", header.transform, false).transform;
		// Header buttons are only created and registered here; Bouton adds their click actions at
		// the end.
		foreach (string nom in new[] { "BoutonSauvegarder", "BoutonSauvegarderQuitter", "BoutonQuitter", "BoutonRecommencer", "BoutonImageFond", "BoutonMasquerGrille" })
			Objet(nom, boutons).AddComponent<Button>();
		capture.boutonScreen = Objet("BoutonScreenshot", boutons);
		capture.boutonScreen.AddComponent<Button>();
		capture.boutonFull = Objet("BoutonPleinEcran", boutons);
		capture.boutonFull.AddComponent<Button>();
		Ajouter<Toggle>("Toggle3D", boutons);
		Transform deroulants = Objet("DeroulantsHeader", header.transform, false).transform;
		GameObject menuAffichage = Objet("MenuAffichage", deroulants);
		menuAffichage.AddComponent<OpenCloseMenus>();
		menuAffichage.AddComponent<Animation>();
		menuAffichage.AddComponent<CanvasGroup>();
		foreach (string nom in new[] { "ToggleMenuAffichage", "ToggleZoneSecu", "ToggleZoneElan", "ToggleZoneRecep", "ToggleGabaritsGlobal", "ToggleFlechesGlobal" })
			Ajouter<Toggle>(nom, menuAffichage.transform).isOn = nom != "ToggleFlechesGlobal" && nom != "ToggleMenuAffichage";
		scriptAccueil.boutonsHeader = boutons.gameObject;
		scriptAccueil.infosHeader = infosHeader.gameObject;
		scriptAccueil.deroulantsHeader = deroulants.gameObject;
		capture.canvaHeader = header;
		capture.canvaFooter = Objet("CanvasFooter");
		capture.canvaPanneaux = Ajouter<CanvasGroup>("CanvasPanneaux", null);
		Canvas canvasCartouche = Ajouter<Canvas>("CanvasCartouche", null);
		capture.canvaCartouche = Ajouter<CanvasGroup>("Cartouche", canvasCartouche.transform);
		// The cartouche starts hidden (alpha 0). Its length and width texts read "10 m", matching
		// the floor's starting size and the "10" dimension inputs.
		capture.canvaCartouche.alpha = 0f;
		Texte("CartoucheVilleCP", capture.canvaCartouche.transform);
		Texte("CartoucheCodeProjet", capture.canvaCartouche.transform);
		Texte("CartoucheLongueurPF", capture.canvaCartouche.transform, "10 m");
		Texte("CartoucheLargeurPF", capture.canvaCartouche.transform, "10 m");

		// Menu rond et catalogue
		CanvasGroup canvasMenuRond = Ajouter<CanvasGroup>("CanvasMenuRond", null);
		global.canvasMenuRond = canvasMenuRond;
		Transform menuRond = Objet("MenuRond", canvasMenuRond.transform).transform;
		Animation animRond = menuRond.gameObject.AddComponent<Animation>();
		// Final scales for the round menu's two clips: AnimationMasquer shrinks it to a quarter in
		// x and y, and AnimationAfficher restores full size.
		animRond.echellesFinales["AnimationMasquer"] = new Vector3(0.25f, 0.25f, 1f);
		animRond.echellesFinales["AnimationAfficher"] = Vector3.one;
		dragRond poignee = Ajouter<dragRond>("PoigneeMenuRond", menuRond);
		poignee.scriptSelection = rectangle;
		poignee.gameObject.AddComponent<doubleClickRondNewBehaviourScript>().animMasquer = animRond;
		// The close button starts inactive and is shared by the four menu buttons.
		Button fermer = Ajouter<Button>("BtnFermerMenu", menuRond, false);
		global.btnFermerMenu = fermer;
		Transform panelSelection = Objet("PanelSelection", canvasMenuRond.transform).transform;
		string[] scrolls = { "ScrollN", "ScrollE", "ScrollS", "ScrollW" };
		string[] menus = { "BoutonRampes", "BoutonGlisse", "BoutonSauts", "BoutonLanceurs" };
		MenuRond[] ronds = new MenuRond[4];
		GameObject[] listes = new GameObject[4];
		// Each pass pairs scrolls[k] with menus[k] (ScrollN with BoutonRampes, ScrollE with
		// BoutonGlisse, and so on) and sets indiceMenu to 1 through 4. Each list gets the chain
		// ScrollX, ViewportScrollX, ContenuScrollX, with a grid layout on the content, then
		// GroupeTogglesScrollX holding a toggle group and a difficulte with diff 3.
		for (int k = 0; k < 4; k++)
		{
			listes[k] = Objet(scrolls[k], panelSelection);
			Transform contenu = Objet("Contenu" + scrolls[k], Objet("Viewport" + scrolls[k], listes[k].transform).transform).transform;
			contenu.gameObject.AddComponent<GridLayoutGroup>();
			GameObject groupe = Objet("GroupeToggles" + scrolls[k], contenu);
			groupe.AddComponent<ToggleGroup>();
			groupe.AddComponent<difficulte>().diff = 3;
			ronds[k] = Ajouter<MenuRond>(menus[k], menuRond);
			ronds[k].indiceMenu = k + 1;
			ronds[k].imgBoutonOn = Img("ImageOn" + menus[k], ronds[k].transform);
			ronds[k].conteneurMotion = listes[k].AddComponent<EMOpenCloseMotion>();
			ronds[k].listeScript = difficultes;
			ronds[k].btnFermer = fermer.gameObject;
			ronds[k].ceBtn = ronds[k];
			MenuRond rond = ronds[k];
			// The menu button's own Toggle calls changeEtatDirect on every change of value.
			rond.gameObject.AddComponent<Toggle>().onValueChanged.AddListener(rond.changeEtatDirect);
		}
		// Links each menu button to the other three in ring order, which needs all four to exist
		// first; for k = 1 they are ronds[2], ronds[3] and ronds[0].
		for (int k = 0; k < 4; k++)
		{
			ronds[k].autreBtn1 = ronds[(k + 1) % 4];
			ronds[k].autreBtn2 = ronds[(k + 2) % 4];
			ronds[k].autreBtn3 = ronds[(k + 3) % 4];
		}
		// Closing turns off the Toggle of every open menu button, which fires its changeEtatDirect
		// listener, then hides the close button itself.
		fermer.onClick.AddListener(() =>
		{
			foreach (MenuRond rond in ronds)
				if (rond.Etat)
					rond.GetComponent<Toggle>().isOn = false;
			fermer.gameObject.SetActive(false);
		});
		difficultes.ScrollN = listes[0];
		difficultes.ScrollE = listes[1];
		difficultes.ScrollS = listes[2];
		difficultes.ScrollW = listes[3];
		foreach (string nom in new[] { "ToggleFacile", "ToggleMoyen", "ToggleDifficile" })
			Ajouter<Toggle>(nom, canvasMenuRond.transform).isOn = true;
		// The catalogue button template is made with new GameObject rather than Objet, so it has
		// no parent and is not in objets. It is reached only as the Prefabs/ToggleChoix resource
		// and through modules.prefabBouton. Its child carries imageTraitSelec and an Image.
		GameObject icone = new GameObject("ToggleChoix");
		icone.AddComponent<Toggle>();
		icone.AddComponent<difficulte>();
		icone.AddComponent<Image>();
		GameObject trait = new GameObject("imageTraitSelec");
		trait.transform.SetParent(icone.transform, false);
		trait.AddComponent<imageTraitSelec>();
		trait.AddComponent<Image>();
		PlayerLoop.RegisterResource("Prefabs/ToggleChoix", icone);
		modules.conteneurObjets = conteneur;
		modules.panelSelection = panelSelection;
		modules.prefabBouton = icone;
		modules.scriptGlobal = global;

		// Démo 3D
		GameObject demo = Objet("Demo3D", null, false);
		// The 3D demo starts inactive, 5000 units along x, far from the floor around the origin.
		demo.transform.position = new Vector3(5000f, 0f, 0f);
		Transform pivot = Objet("PivotDemo3D", demo.transform).transform;
		Objet("LumiereDemo3D", pivot);
		Objet("ModeleDemo3D", pivot);
		dragObjetDemo3D drag = Ajouter<dragObjetDemo3D>("ZoneDragDemo3D", demo.transform);
		drag.conteneurDemo3D = demo;
		global.Demo3D = demo;
		global.dragObjDemo3D = drag.gameObject;
		global.scriptObjetDemo3D = drag;
		global.nomCatDemo3D = Texte("NomCatDemo3D", demo.transform);
		global.nomNiveauDemo3D = Texte("NomNiveauDemo3D", demo.transform);
		global.nomModuleDemo3D = Texte("NomModuleDemo3D", demo.transform);
		global.refModuleDemo3D = Texte("RefModuleDemo3D", demo.transform);
		global.descriptionModuleDemo3D = Texte("DescriptionModuleDemo3D", demo.transform);
		global.boutonDemo3DInserer = Ajouter<Button>("BoutonInserer", demo.transform);
		global.boutonDemo3DRemplacer = Ajouter<Button>("BoutonRemplacer", demo.transform);
		Objet("BoutonFermerDemo3D", demo.transform).AddComponent<Button>();
		rectangle.Demo3D = demo;
		rectangle.conteneurObjets = conteneur;
		rectangle.scriptglobal = global;
		rectangle.lineMaterial = new Material();

		// Menu contextuel
		GameObject contextuel = Objet("MenuContextuel", null, false);
		contextuel.AddComponent<mouvementContextuel>();
		global.menuContextuel = contextuel;
		global.textRefContextuel = Texte("TextRefContextuel", contextuel.transform);
		global.toggleCarrenage = Ajouter<Toggle>("ToggleCarrenage", contextuel.transform);
		global.toggleGabarit = Ajouter<Toggle>("ToggleGabarit", contextuel.transform);
		global.toggleFleche = Ajouter<Toggle>("ToggleFleche", contextuel.transform);
		global.toggleRemplacerModule = Ajouter<Toggle>("ToggleRemplacerModule", contextuel.transform);
		// Each context toggle passes its new value to its Global handler; aides receives the same
		// four toggles.
		global.toggleCarrenage.onValueChanged.AddListener(global.majCarrenage);
		global.toggleGabarit.onValueChanged.AddListener(global.majGabarit);
		global.toggleFleche.onValueChanged.AddListener(global.majFleche);
		global.toggleRemplacerModule.onValueChanged.AddListener(global.activerBRemplacer);
		global.btnInfoProduit = Ajouter<Button>("BoutonInfoProduit", contextuel.transform);
		foreach (string nom in new[] { "BoutonSupprimer", "BoutonDupliquer", "BoutonDeplacement", "BoutonRotation" })
			Objet(nom, contextuel.transform).AddComponent<Button>();
		scriptAides.texteAide = Texte("TexteAide", contextuel.transform);
		scriptAides.toggleCarrenage = global.toggleCarrenage;
		scriptAides.toggleRemplacer = global.toggleRemplacerModule;
		scriptAides.toggleFleches = global.toggleFleche;
		scriptAides.toggleGabarits = global.toggleGabarit;
		Transform infoProduit = Objet("ConteneurInfoProduit").transform;
		Transform fiche = Objet("InfoProduit", infoProduit).transform;
		Texte("RefInfoProduit", fiche);
		Texte("DescriptionInfoProduit", fiche);
		Img("ImageInfoProduit", Objet("CadreImageInfoProduit", fiche).transform);
		Texte("NomInfoProduit", Objet("TitreInfoProduit", infoProduit).transform);
		global.conteneurInfoProduit = infoProduit;
		Transform pictos = Objet("ParentPictos").transform;
		global.parentPictos = pictos;
		global.pictoRotation = Objet("PictoRotation", pictos, false);
		global.pictoTranslation = Objet("PictoTranslation", pictos, false);

		// Dimensions du sol
		GameObject dimensions = Objet("ConteneurDimensions", null, false);
		// The width and length inputs start at "10", the floor's starting size in metres.
		sol.inputLargeur = Champ("InputLargeurPF", dimensions.transform, "10");
		sol.inputLongueur = Champ("InputLongueurPF", dimensions.transform, "10");
		Toggle terrainLibre = Ajouter<Toggle>("ToggleTerrainLibre", dimensions.transform);
		terrainLibre.onValueChanged.AddListener(sol.switchBTerrainLibre);
		save.toggleTerrainLibre = terrainLibre;
		selection.conteneurDimensions = dimensions;

		// Fond (vue 3D)
		Canvas fond = Ajouter<Canvas>("CanvasBackground", null, false);
		// The background canvas starts inactive and its image disabled; a 1 by 1 sprite waits in
		// pixelBleu, and the focal slider starts at 45.
		global.CanvasBackground = fond;
		import.monImageFond = Img("ImageFond", fond.transform);
		import.monImageFond.enabled = false;
		import.pixelBleu = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f), 100f);
		import.texteImporter = Objet("TexteImporter", fond.transform);
		import.texteEffacer = Objet("TexteEffacer", fond.transform, false);
		// The sliders panel is handed to both importTexture and Global.
		GameObject sliders = Objet("PanneauSliders", fond.transform, false);
		import.sliderHauteur = Ajouter<Slider>("SliderHauteur", sliders.transform);
		import.sliderFocale = Ajouter<Slider>("SliderFocale", sliders.transform);
		import.sliderFocale.value = 45f;
		import.panneauSliders = sliders;
		import.scriptglobal = global;
		global.panneauSliders = sliders;

		// Les listeners persistants que la scène Unity donne aux boutons et aux toggles
		Bouton("BoutonNouveauProjet", scriptAccueil.nouveauProjet);
		Bouton("BoutonOuvrirProjet", scriptAccueil.ouvrirProjet);
		Bouton("BoutonOubliCode", scriptAccueil.oubliCode);
		Bouton("BoutonValiderInfos", save.saveProject);
		// Lambdas supply fixed arguments: BoutonValiderCode calls testCode(true) and BoutonOuvrir
		// testCode(false); BoutonDeplacement and BoutonRotation pass true and false to
		// switchModeDeplacement.
		Bouton("BoutonValiderCode", () => save.testCode(true));
		Bouton("BoutonRenvoiCode", save.renvoiCodeProject);
		Bouton("BoutonOuvrir", () => save.testCode(false));
		Bouton("BoutonRappel", save.recoverCode);
		Bouton("BoutonSauvegarder", save.sauvegardeProjet);
		// Listeners run in the order they were added, so each click runs switchSaveAndQuit before
		// sauvegardeProjet.
		Bouton("BoutonSauvegarderQuitter", global.switchSaveAndQuit, save.sauvegardeProjet);
		Bouton("BoutonScreenshot", capture.takeScreenshot);
		Bouton("BoutonPleinEcran", global.swithGlobal);
		Bouton("BoutonQuitter", global.QuitterAppli);
		Bouton("BoutonRecommencer", global.restartGame);
		Bouton("BoutonImageFond", import.openBrowser);
		// The grid handler comes from the grille component added to the Grille object.
		Bouton("BoutonMasquerGrille", planGrille.GetComponent<grille>().hideGrid);
		Bouton("BoutonFermerDemo3D", modules.fermerMenu3D);
		Bouton("BoutonSupprimer", global.supprimerSelection);
		Bouton("BoutonDupliquer", global.dupliquerSelection);
		Bouton("BoutonDeplacement", () => global.switchModeDeplacement(true));
		Bouton("BoutonRotation", () => global.switchModeDeplacement(false));
		Bouton("BoutonInfoProduit", global.afficheInfoProduit);
		Bouton("BoutonEnvoyerMail", save.sendEmail);
		Bouton("BoutonVoirImage", capture.popUpImage);
		Bascule("Toggle3D", global.switchCamera);
		Bascule("ToggleMenuAffichage", menuAffichage.GetComponent<OpenCloseMenus>().lancerAnim);
		Bascule("ToggleZoneSecu", global.majZoneSecuGlobal);
		Bascule("ToggleZoneElan", global.majZoneElanGlobal);
		Bascule("ToggleZoneRecep", global.majZoneRecepGlobal);
		Bascule("ToggleGabaritsGlobal", global.majGabaritGlobal);
		Bascule("ToggleFlechesGlobal", global.majFlecheGlobal);
		Bascule("ToggleFacile", difficultes.switchEasy);
		Bascule("ToggleMoyen", difficultes.switchMedium);
		Bascule("ToggleDifficile", difficultes.switchHard);
	}

	/// <summary>
	/// Adds each action, in the given order, to the click event of the Button on the object
	/// registered as nom. A name missing from objets throws KeyNotFoundException.
	/// </summary>
	static void Bouton(string nom, params Action[] actions)
	{
		foreach (Action action in actions)
			objets[nom].GetComponent<Button>().onClick.AddListener(action);
	}

	/// <summary>
	/// Same lookup for a Toggle, whose handler receives the new isOn value.
	/// </summary>
	static void Bascule(string nom, Action<bool> action) => objets[nom].GetComponent<Toggle>().onValueChanged.AddListener(action);

	// Module de remplacement : 3 m x 2 m x 1 m, tourné (-90, 0, 0) comme les modèles importés (l'axe y local est sa longueur)
	static GameObject Module(string reference)
	{
		// Built once per reference and registered as a resource; neither the module nor its
		// children go into objets.
		GameObject module = new GameObject(reference);
		// With this rotation, local z points up and local y runs along world z, reversed.
		module.transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
		objet script = module.AddComponent<objet>();
		script.bAfficheGabarit = true;
		// The body collider is 20 by 30 by 10, which is 2 m by 3 m by 1 m at 10 units per metre.
		// Its centre at z 5 spans local z 0 to 10, which the rotation turns into heights 0 to 10,
		// so the box stands on the module's base instead of straddling it.
		BoxCollider boite = module.AddComponent<BoxCollider>();
		boite.size = new Vector3(20f, 30f, 10f);
		boite.center = new Vector3(0f, 0f, 5f);
		// Creation order matters: planSelection, zoneSecu, zoneElan and zoneRecep become children
		// 0 to 3, which the GetChild calls below rely on.
		Enfant(module, "planSelection", false).AddComponent<planSelection>();
		Enfant(module, "zoneSecu", true).AddComponent<zoneSecu>();
		Enfant(module, "zoneElan", true).AddComponent<zoneElan>();
		Enfant(module, "zoneRecep", true).AddComponent<zoneRecep>();
		// All four bounds are flat (zero depth in z). The selection plane matches the 20 by 30
		// footprint, and the safety zone adds 10 on each side (40 by 50). The run-up and landing
		// zones are 20 by 20 squares centred at y 25 and -25, spanning 15 to 35 and -35 to -15,
		// just past each end of the 30-long module.
		module.transform.GetChild(0).GetComponent<MeshRenderer>().localBounds = new Bounds(new Vector3(0f, 0f, 0f), new Vector3(20f, 30f, 0f));
		module.transform.GetChild(1).GetComponent<MeshRenderer>().localBounds = new Bounds(new Vector3(0f, 0f, 0f), new Vector3(40f, 50f, 0f));
		module.transform.GetChild(2).GetComponent<MeshRenderer>().localBounds = new Bounds(new Vector3(0f, 25f, 0f), new Vector3(20f, 20f, 0f));
		module.transform.GetChild(3).GetComponent<MeshRenderer>().localBounds = new Bounds(new Vector3(0f, -25f, 0f), new Vector3(20f, 20f, 0f));
		Enfant(module, "fleche", false).AddComponent<fleche>();
		Enfant(module, "carrenage", false).AddComponent<carrenage>();
		GameObject capteur = Enfant(module, "capteurSnap", false);
		// The snap sensor sits at local y -20. With its 10-deep collider it covers y -25 to -15 in
		// module space, just beyond the module's -15 end, and z 0 to 12, slightly above the
		// 10-high body.
		capteur.transform.localPosition = new Vector3(0f, -20f, 0f);
		capteur.AddComponent<capteurSnap>().ModuleParent = script;
		BoxCollider zoneCapteur = capteur.AddComponent<BoxCollider>();
		zoneCapteur.size = new Vector3(20f, 10f, 12f);
		zoneCapteur.center = new Vector3(0f, 0f, 6f);
		Enfant(module, "modele", true).AddComponent<bDemo3D>();
		return module;
	}

	/// <summary>
	/// Makes a child with an empty MeshRenderer, parented with its local transform kept, then set
	/// active or not.
	/// </summary>
	static GameObject Enfant(GameObject module, string nom, bool actif)
	{
		GameObject enfant = new GameObject(nom);
		enfant.transform.SetParent(module.transform, false);
		enfant.AddComponent<MeshRenderer>();
		enfant.SetActive(actif);
		return enfant;
	}
}
