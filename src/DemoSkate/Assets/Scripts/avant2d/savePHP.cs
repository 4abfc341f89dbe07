using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Posts forms to the server's PHP pages and applies replies to accueil, Global and the UI. Each
/// Post coroutine copies form.data into its request before its first yield, so the next call may
/// replace the shared form.
/// </summary>
public class savePHP : MonoBehaviour {
	
	/// <summary>
	///  script Global
	/// </summary>
	public Global scriptGlobal;
	
	//// <summary>
	/// Saves the code Versions + save in serveur
	/// </summary>

	/// <summary>
	/// structures des données
	/// </summary>
	private JSONObject jModules = new JSONObject (JSONObject.Type.OBJECT);
	private JSONObject jGrilles = new JSONObject (JSONObject.Type.OBJECT);
	private JSONObject jPoteaux = new JSONObject (JSONObject.Type.OBJECT);
	
	/// <summary>
	///  variables liées a l'url
	/// </summary>

	private string urlEnvoyee;
	public string url = "http://app-server.example/";
	private WWWForm form;

	
	/// <summary>
	///  code que l'on envoie au serveur
	/// </summary>
	public string codeProjet = string.Empty;
	
	/// <summary>
	///  email que l'on envoie au serveur
	/// </summary>
	private string email = string.Empty;

	void Start () {
	}

	/// <summary>
	/// Recover infos + code par rappel telephonique
	/// </summary>
	
	public void recoverCode(){
		urlEnvoyee = url + "recoverCode2.php";
		
		form = new WWWForm ();
		// The international prefix and the number are joined with no separator.
		form.AddField ("telephone",GameObject.Find("InputRappelTelephoneInternational").GetComponent<InputField>().text + string.Empty + GameObject.Find("InputRappelTel").GetComponent<InputField>().text);
		form.AddField ("CP",GameObject.Find("InputRappelCP").GetComponent<InputField>().text);

		StartCoroutine(PostData());
	}

	/// <summary>
	/// Crée le projet, déclenche la création de code puis le charge la page des globales
	/// </summary>
	
	public void saveProject(){


		// Blocks a second creation while one is pending. PostDataNouveau clears it only when the
		// reply has fewer than three parts.
		if(!Global.bBloquerNouveau){
			Global.bBloquerNouveau = true;
			
			urlEnvoyee = url + "saveProject2.php";
			
			form = new WWWForm ();
			form.AddField ("telephone",accueil.international + string.Empty + accueil.telephone);
			form.AddField ("CP",accueil.CodePostal);
			form.AddField ("ville",accueil.ville);
			
			GameObject.Find("CartoucheVilleCP").GetComponent<Text>().text =accueil.ville + " - " + accueil.CodePostal;
			
			StartCoroutine(PostDataNouveau());
		}
		

		
	}
	
	
	/// <summary>
	/// Re envoi le code par SMS
	/// </summary>
	
	public void renvoiCodeProject(){
		urlEnvoyee = url + "renvoiCodeProject2.php";
		
		form = new WWWForm ();
		form.AddField ("telephone",accueil.international + string.Empty + accueil.telephone);
		form.AddField ("CP",accueil.CodePostal);
		form.AddField ("ville",accueil.ville);
		
		StartCoroutine(PostData());
		// Hidden as soon as the request starts, before any reply.
		btnRenvoiCode.SetActive (false);
		

	}
	
	/// <summary>
	///demande au serveur de tester si le code saisi existe pour ouvrir le projet lié
	/// </summary>
	/// <param name="bNouveau">If set to <c>true</c> b nouveau.</param>

	
	public void testCode(bool bNouveau){
		string codeTexte = GameObject.Find("TextCode").GetComponent<Text>().text;
		
		urlEnvoyee = url + "testCode.php";
		
		// Stored before the server confirms that the code exists.
		codeProjet = codeTexte;
		form = new WWWForm ();
		form.AddField ("code",codeTexte);
		form.AddField ("TEST","TESTOO");
		StartCoroutine(PostDataCode(bNouveau));
		
	}
	
	
	/// <summary>
	/// recupere les informations du projet pour les afficher dans la page d'accueil
	/// </summary>
	
	private void openProjet(){
		//RECUPERE PARAMETRES PROJET (CP)
		urlEnvoyee = url + "openProjet.php";
		form = new WWWForm();
		form.AddField("id_projet",accueil.id_projet);
		
		StartCoroutine(PostDataProjet());
	}
	
	/// <summary>
	/// sauvegarde les reglages page d'accueil pour le projet
	/// </summary>
	
	public void saveGlobales(){
		urlEnvoyee = url + "saveGlobales.php";
		
		form = new WWWForm();
		form.AddField("id_projet", accueil.id_projet);
		form.AddField("dimTerrainX", string.Empty + scriptGlobal.dimTerrainX);
		form.AddField("dimTerrainY",string.Empty + scriptGlobal.dimTerrainY);
		// Booleans are sent as 0 or 1.
		form.AddField("bTerrainLibre",boolToInt(scriptGlobal.bTerrainLibre));
		
		// City and postal code are sent only when they were modified.
		if(scriptGlobal.bCPVilleModifie){
			form.AddField ("cp",string.Empty+accueil.CodePostal);
			form.AddField ("ville", string.Empty + accueil.ville);
		}
		
		form.AddField ("nbSave",Global.nbSave);
		
		StartCoroutine(PostData());
	}
	
	/// <summary>
	/// recupere les reglages page d'accueil pour le projet
	/// </summary>
	
	private void openGlobales(){
		Debug.Log ("open globales");
		urlEnvoyee = url + "openGlobales.php";
		
		form = new WWWForm();
		form.AddField("id_projet", accueil.id_projet);
		
		StartCoroutine(PostDataGlobales());
	}
	
	/// <summary>
	/// sauvegarde les modules du terrain pour le projet
	/// </summary>

	public void saveModules(){
		// Cleared so each save sends only the modules present now.
		jModules.Clear ();
		
		
		// Inactive children are not returned, so they are not saved.
		objet[] ComposantsSkatePark = conteneurObjets3D.GetComponentsInChildren<objet>();
		
		foreach (objet composant in ComposantsSkatePark){
			
			JSONObject composantDuJson = new JSONObject(JSONObject.Type.ARRAY);
			jModules.Add (composantDuJson);
			composantDuJson.AddField ("indiceModule", composant.indiceObjet);
			composantDuJson.AddField ("positionX", composant.transform.position.x);
			// positionY carries world z, the second axis of the ground plane.
			composantDuJson.AddField ("positionY", composant.transform.position.z);
			// This is the quaternion's y component, not an angle in degrees.
			composantDuJson.AddField ("rotation", composant.transform.rotation.y);
			composantDuJson.AddField ("bCarrenage", boolToInt(composant.bCarrenage));

		}
		
		// With no modules nothing is posted.
		if(jModules.Count > 0){
			
			urlEnvoyee = url + "saveModules.php";
			
			form = new WWWForm();
			form.AddField("id_projet",accueil.id_projet);
			
			form.AddField("Acc", jModules.Print(false));
			StartCoroutine(PostData());
		}
	}
	
	/// <summary>
	/// recupere les modules du terrain pour le projet
	/// </summary>
	
	public void openModules(){
		urlEnvoyee = url + "openModules.php";
		
		form = new WWWForm();
		form.AddField("id_projet", accueil.id_projet);
		
		StartCoroutine(PostDataModules());
	}
	
	/// <summary>
	/// process ouverture projet (Modules + globales)
	/// </summary>
	
	private void ouvertureProjet(){
		toggleBNouveau.isOn = false;
		
		// Both requests start at once; globales are requested only after the modules reply has
		// been read.
		openProjet();
		openModules();
		
		
	}
	
	
	/// <summary>
	/// sauvegarde l'état de tout le projet modules + globales
	/// </summary>
	
	public void sauvegardeProjet(){
		// Incremented before saving so the sent nbSave and the label show the new revision. For
		// example, "X .rev3" becomes "X .rev4".
		Global.nbSave ++;
		string prec = GameObject.Find ("CartoucheCodeProjet").GetComponent<Text> ().text;
		string[] tab = Regex.Split (prec, " .rev");
		GameObject.Find ("CartoucheCodeProjet").GetComponent<Text> ().text = tab [0] + " .rev" + Global.nbSave;
		
		// Called back to back; this works because each request takes its form before yielding.
		saveGlobales ();
		saveModules ();
		
		// The alert appears at once, not after the server replies.
		afficheAlerte ();
	}
	
	/// <summary>
	/// declenche l'affichage d'une alerte de confirmation de sauvegarde
	/// </summary>
	
	private void afficheAlerte(){
		// In save-and-quit mode, QuitterAppli is called right after the requests start, without
		// waiting for replies.
		if(!Global.saveAndQuit){
			PanneauAlertes.alpha = 1;
			PanneauAlertes.interactable = true;
			PanneauAlertes.blocksRaycasts = true;
			
			AlerteSave.SetActive(true);
		}
		else{
			PanneauAlertes.alpha = 1;
			PanneauAlertes.interactable = true;
			PanneauAlertes.blocksRaycasts = true;
			
			AlerteSaveEtQuit.SetActive(true);
			scriptGlobal.QuitterAppli();
		}
		
		
	}
	
	public accueil scriptAccueil;
	

	/// <summary>
	/// converti un bool en int
	/// </summary>
	/// <returns>The Integer.</returns>
	/// <param name="valeur">Valeur du Bool.</param>
	
	private int boolToInt(bool valeur){
		int istrue = 0;
		if(valeur){
			istrue = 1;
		}
		return istrue;
	}
	
	/// <summary>
	/// converti un string en booleen
	/// </summary>
	/// <returns><c>true</c>, if to bool was stringed, <c>false</c> otherwise.</returns>
	/// <param name="valeur">Valeur.</param>
	
	private bool stringToBool(string valeur){
		bool test = true;
		// Only the exact string "0" gives false; every other value gives true.
		if(valeur == "0"){
			test = false;
		}
		return test;
	}
	
	/// <summary>
	/// Post Envoi les données Generic
	/// </summary>
	/// <returns>The data.</returns>
	
	
	IEnumerator PostData () {
		byte[] rawData = form.data;
		Dictionary<string, string> headers =form.headers;
		// form.headers may lack Content-Type, so the urlencoded type is set before posting the raw
		// body.
		if (!headers.ContainsKey("Content-Type")) {
			headers.Add("Content-Type", "application/x-www-form-urlencoded");
		}
		
		WWW www = new WWW(urlEnvoyee, rawData, headers);
		
		yield return www;
		
		Debug.Log (urlEnvoyee);
		Debug.Log(www.text);
		
	}
	
	/// <summary>
	/// Post envoi les données pour la creation de code
	/// </summary>
	/// <returns>The data nouveau.</returns>
	
	
	IEnumerator PostDataNouveau () {
		byte[] rawData = form.data;
		Dictionary<string, string> headers =form.headers;
		if (!headers.ContainsKey("Content-Type")) {
			headers.Add("Content-Type", "application/x-www-form-urlencoded");
		}
		
		WWW www = new WWW(urlEnvoyee, rawData, headers);
		
		yield return www;
		
		Debug.Log (urlEnvoyee);
		Debug.Log(www.text);
		// The reply reads id///flag///code. With fewer than three parts the lock is released and
		// nothing else changes.
		string[] received_data = Regex.Split(www.text,"///");
		if(received_data.Length < 3){
			Global.bBloquerNouveau = false;
			yield break;
		}
		bool  bValider = true;
		// A flag of "true" passes false to validerInfos; any other flag validates.
		if(received_data[1] == "true"){
			bValider = false;
		}
		
		if(received_data[2] != null){
			codeProjet = received_data[2];
		}
		
		// int.Parse throws on a non-numeric id, which ends the coroutine here.
		accueil.id_projet = int.Parse(received_data[0]);
		// Must follow the codeProjet assignment, because majUI(0) writes codeProjet into the
		// label.
		majUI(0);
		
		scriptAccueil.validerInfos(bValider);


		
	}
	
	
	/// <summary>
	/// Posts for ouverture projet apres test code.
	/// </summary>
	/// <returns>The data code.</returns>
	/// <param name="bNouveau">If set to <c>true</c> ouvre directement l'appli, sinon ouvre le projet correspondant au code envoyé.</param>
	
	IEnumerator PostDataCode (bool bNouveau){
		byte[] rawData = form.data;
		Dictionary<string, string> headers =form.headers;
		if (!headers.ContainsKey("Content-Type")) {
			headers.Add("Content-Type", "application/x-www-form-urlencoded");
		}
		
		WWW www = new WWW(urlEnvoyee, rawData, headers);
		
		yield return www;
		Debug.Log (www.text + " , "+urlEnvoyee);
		
		// The reply is the bare project id, or "FAIL".
		if(www.text != "FAIL" && www.error == null){
			Debug.Log(www.text);
			accueil.id_projet = int.Parse(www.text);
			if(bNouveau){
				scriptAccueil.ouvrirAppli();
			}
			else{
				ouvertureProjet();
			}

		}
		else{

			Debug.Log ("ECHEC");
		}
		
	}
	
	
	/// <summary>
	/// post data pour la recupration des info accueil pour l'ouverture du projet
	/// </summary>
	/// <returns>The data projet.</returns>
	
	
	IEnumerator PostDataProjet (){
		byte[] rawData = form.data;
		Dictionary<string, string> headers =form.headers;
		if (!headers.ContainsKey("Content-Type")) {
			headers.Add("Content-Type", "application/x-www-form-urlencoded");
		}
		
		WWW www = new WWW(urlEnvoyee, rawData, headers);
		
		yield return www;
		Debug.Log (www.text);
		
		if(www.text != "FAIL" && www.error == null){
			

			// The reply reads ville/-/CP/-/phone.
			string[] received_data = Regex.Split(www.text,"/-/");
			
			accueil.ville = received_data[0];
			accueil.CodePostal = received_data[1];

			// With 10 or more characters, the first two are the prefix. For example, "4412345678"
			// gives "44" and 12345678. Shorter values take "33" and the whole value as the number.
			// A number above 2147483647 makes int.Parse throw.
			if(received_data[2].Length >= 10){
				string str = received_data[2];
				string international = str.Substring(0, 2);
				string tel = str.Substring(2);
				
				accueil.international = international;
				accueil.telephone = int.Parse(tel);
			}
			else{
				accueil.international = "33";
				accueil.telephone = int.Parse(received_data[2]);

			}
			

			majUI(1);
		}
		else{
			
			Debug.Log ("ECHEC");
			
		}
		
		
	}
	
	/// <summary>
	/// post data pour la recupration des infos globales pour l'ouverture du projet
	/// </summary>
	/// <returns>The data globales.</returns>
	
	IEnumerator PostDataGlobales (){
		byte[] rawData = form.data;
		Dictionary<string, string> headers =form.headers;
		if (!headers.ContainsKey("Content-Type")) {
			headers.Add("Content-Type", "application/x-www-form-urlencoded");
		}
		
		WWW www = new WWW(urlEnvoyee, rawData, headers);
		
		yield return www;
		Debug.Log (www.text);
		
		if(www.text != "FAIL" && www.error == null){
			
			// Fields in order: width, length, terrain-libre flag, nbSave. Missing trailing fields
			// keep their current values, and extra fields are ignored.
			string[] received_data = Regex.Split(www.text,"/-/");
			for(int i=0; i<received_data.Length; i++){
				switch(i){
				case 0:
					scriptGlobal.dimTerrainX = float.Parse( received_data[i]);
					break;
				case 1:
					
					scriptGlobal.dimTerrainY = float.Parse( received_data[i]);
					break;
				case 2:
					
					toggleTerrainLibre.isOn = stringToBool( received_data[i]);
					break;
				case 3:
					
					Global.nbSave = int.Parse(received_data[i]);
					break;
				}//FIN SWITCH
				majUI (0);
				
				
				Vector3 vNouvelleDimSol = new Vector3(scriptGlobal.dimTerrainX,1.0f,scriptGlobal.dimTerrainY);
				scriptSol.modifCotesTerrain(vNouvelleDimSol);
				
			}
			
			scriptAccueil.ouvrirAppli();

		}
		else{
			
			Debug.Log ("ECHEC");
			
		}
		
		
	}
	
	/// <summary>
	/// maj informations page d'accueil
	/// </summary>
	
	
	private void majUIGlobales(){
		
		
	}
	
	
	/// <summary>
	/// post data pour la recupration des modules du terrain pour l'ouverture du projet
	/// </summary>
	/// <returns>The data modules.</returns>
	
	IEnumerator PostDataModules (){
		byte[] rawData = form.data;
		Dictionary<string, string> headers =form.headers;
		if (!headers.ContainsKey("Content-Type")) {
			headers.Add("Content-Type", "application/x-www-form-urlencoded");
		}
		
		WWW www = new WWW(urlEnvoyee, rawData, headers);
		
		yield return www;
		Debug.Log (www.text);
		
		if(www.text != "FAIL"){
			
			// Modules are separated by "//--//". The chunk after the last separator is skipped.
			// Each module needs five "/-/" fields or indexing throws.
			string[] received_data = Regex.Split(www.text,"//--//");
			for(int i=0;i<received_data.Length-1;i++){

				string[] monModAInserer = Regex.Split(received_data[i],"/-/");
				
				string[] tabModAInserer = new [] {monModAInserer[0],monModAInserer[1],monModAInserer[2],monModAInserer[3],monModAInserer[4]};
				scriptAccueil.modulesAInserer.Add(tabModAInserer);
				
			}
			// Globales are requested only after every module has been queued.
			openGlobales();

		}
		else{
			
			Debug.Log ("ECHEC");
			
		}

		// Runs whether or not the reply was "FAIL".
		StartCoroutine(attendreEtLancer());
	}
	
	public Transform conteneurObjets3D;

	public Sol scriptSol;
	public Toggle toggleTerrainLibre;
	
	/// <summary>
	/// attendre et lancer.
	/// </summary>
	/// <returns>The et lancer.</returns>
	
	IEnumerator attendreEtLancer(){
		yield return new WaitForSeconds(1.0f);
		
		scrollWait.size = 0.8f;
		Global.bRechargeUI = true;
		scriptAccueil.rafficherModules();
	}
	
	/// <summary>
	/// maj informations page d'accueil
	/// </summary>
	/// <param name="laquelle">Laquelle.</param>
	
	public void majUI(int laquelle){
		
		// 0 writes the code, then 2 appends date and revision, for example "- Code 1234 du
		// dd/MM/yyyy .rev2". 1 fills city and postal code.
		if(laquelle == 0){
			
			GameObject.Find("CartoucheCodeProjet").GetComponent<Text>().text = "- Code " + codeProjet;
			majUI (2 );
		}
		else if(laquelle == 1){
			string cTexte = string.Empty;

			if(accueil.ville!=null){
				GameObject.Find("InputFieldVilleHeader").GetComponent<InputField>().text = accueil.ville;
				cTexte += accueil.ville;
			}
			if (accueil.CodePostal != null){
				GameObject.Find("InputFieldCPHeader").GetComponent<InputField>().text = accueil.CodePostal;
				cTexte = cTexte + " - "+ accueil.CodePostal;
			}
			
			if(cTexte != string.Empty){
				GameObject.Find("CartoucheVilleCP").GetComponent<Text>().text = cTexte;
				
			}
			
		}
		
		else if(laquelle == 2){
			// Day/month/year from the local clock.
			string lastUpdateDate = System.DateTime.Now.ToString("dd/MM/yyyy");
			
			Text textZone = GameObject.Find("CartoucheCodeProjet").GetComponent<Text>();
			string precText =textZone.text;
			textZone.text = precText + " du " + lastUpdateDate + " .rev" + Global.nbSave;
			
		}
	}
	
	
	
	/// <summary>
	/// launch email form
	/// </summary>
	
	public void sendEmail(){
		
		// Requires a value set through majEmail that is not empty and contains '@'; otherwise the
		// error panel opens.
		if(email != string.Empty && email.Contains("@")){
			urlEnvoyee = url + "sendEmail.php";
			
			form = new WWWForm();
			form.AddField("email",inputScreenEmail.text);
			form.AddField("imgURL",lastScreenshotURL);
			form.AddField ("Ville",accueil.ville);
			
			paneauMercidePatienter.SetActive(true);
			StartCoroutine(PostDataEmail());
		}
		else{

			panelMailERROR.SetActive(true);
		}
	}
	
	/// <summary>
	/// post data pour l'envoi de l'email
	/// </summary>
	/// <returns>The data email.</returns>
	
	IEnumerator PostDataEmail (){
		byte[] rawData = form.data;
		Dictionary<string, string> headers =form.headers;
		if (!headers.ContainsKey("Content-Type")) {
			headers.Add("Content-Type", "application/x-www-form-urlencoded");
		}
		
		WWW www = new WWW(urlEnvoyee, rawData, headers);
		
		yield return www;
		
		// The waiting panel closes whatever the outcome.
		paneauMercidePatienter.SetActive(false);
		
		Debug.Log(urlEnvoyee);
		Debug.Log(www.text);
		
		// Any reply containing "ERROR" counts as a failure; every other reply, including an empty
		// one, counts as success.
		if(www.text.Contains("ERROR")){
			panelMailERROR.SetActive(true);
		}
		else{
			panelMailOK.SetActive(true);
		}
		
		
	}
	
	/// <summary>
	/// envoi du screen sur le mail fournit
	/// </summary>
	
	public static string lastScreenshotURL;
	public GameObject panelMailERROR;
	public GameObject panelMailOK;
	public InputField inputScreenEmail;
	
	public GameObject paneauMercidePatienter;
	public Scrollbar scrollWait;
	
	/// <summary>
	/// modification de l'email
	/// </summary>
	/// <param name="emailInput">Email input.</param>
	
	public void majEmail(string emailInput){
		
		email = emailInput;
	}
	
	public CanvasGroup PanneauAlertes;
	public GameObject AlerteSave;
	public GameObject AlerteSaveEtQuit;
	public GameObject btnRenvoiCode;
	public Toggle toggleBNouveau;
}
