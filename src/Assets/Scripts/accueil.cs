/*
 * Runs the welcome screen: new-project details, opening a project by code, a code-reminder form,
 * and an SMS panel. Each input handler checks its field and stores the valid value in a static
 * field (telephone, international, CodePostal, ville), or puts the last valid value back. Each
 * then calls testerTousChamps, which enables the validate button only when all values are set and
 * the phone digit count fits the country. The country code selects the phone pattern: 33 and 41
 * take 9 digits, 32 takes 8. validerInfos copies the values into the header fields and either
 * shows the SMS panel or opens the app. rafficherModules rebuilds saved modules from
 * modulesAInserer.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using System.Linq;
using UnityEngine.UI;

public class accueil : MonoBehaviour {


	public Global			scriptGlobal;
	public GameObject		panneauAccueil;
	public GameObject		panneauInfos;
	public GameObject		panneauSMS;
	public GameObject		panneauOuvrir;
	public GameObject		panneauRappel;
	/// <summary>
	/// 0 means no valid number yet. Because the number is stored as an int, it has no leading zero.
	/// </summary>
	public static int		telephone = 0;

	private string 			phoneNumberRegex;
	/// <summary>
	/// The first digit is 1 to 7, for 9 digits in total; for example, "612345678" matches. The
	/// 8-digit pattern below works the same way.
	/// </summary>
	private string 			phoneNumberRegex9 = @"^([1-7][0-9]{8})$";
	private string 			phoneNumberRegex8 = @"^([1-7][0-9]{7})$";
	private string			CPRegex5 =	 @"^([0-9]{5})$";
	private string			CPRegex4 =	 @"^([0-9]{4})$";
	public	static string	international = "33";
	/// <summary>
	/// "0" means no valid postal code yet.
	/// </summary>
	public	static string	CodePostal = "0";
	public 	static string	ville = string.Empty;
	public static int		id_projet;
	public 	GameObject 		boutonValiderInfos;
	public 	GameObject		boutonsHeader;
	public	GameObject		infosHeader;
	public	GameObject		deroulantsHeader;
	public	savePHP			scriptSave;
	public	InputField		imputRappelTelInternational;
	public	InputField		imputRappelTel;
	public	InputField		imputRappelCP;
	public	InputField		inputTelephoneInternational;
	public	InputField		inputTelephone;
	public	InputField		inputCP;
	public	InputField		inputVille;
	public	InputField		inputCodeSecret;
	public	CanvasGroup		conteneurAlerte;
	public GameObject		panneauWait;
	public Scrollbar		scrollWait;

	public ArrayList resultat = new ArrayList();
	public ArrayList resultat2 = new ArrayList();
	/// <summary>
	/// rafficherModules reads each entry as a string array of at least five fields.
	/// </summary>
	public ArrayList modulesAInserer = new ArrayList();

	void Start () 
	{
	// The 9-digit pattern matches the default country code "33".
	phoneNumberRegex = phoneNumberRegex9;
	}
	
	void Update () 
	{
	
	}


	public void nouveauProjet()
	{
		Global.bBloquerNouveau= false;
		panneauAccueil.SetActive(false);
		panneauInfos.SetActive(true);
		inputTelephone.Select();
	}


	public void ouvrirProjet()
	{
		Global.bBloquerNouveau = true;
		panneauAccueil.SetActive(false);
		panneauOuvrir.SetActive(true);
		inputCodeSecret.Select();
	}


	public void oubliCode()
	{
		panneauOuvrir.SetActive(false);
		panneauRappel.SetActive(true);
		imputRappelTel.Select();
	}


	public void tester1ercaracRappel( string tel )
	{
		tester1erCaracterePhone( tel, true );
	}


	public void tester1ercaracInit( string tel )
	{
		tester1erCaracterePhone( tel, false );
	}




	/// <summary>
	/// If the field holds exactly one character and it parses to 0, the field is cleared, so the
	/// number is typed without its leading zero.
	/// </summary>
	private void tester1erCaracterePhone( string tel, bool bRappel )
	{
		InputField monImput	= inputTelephone;
		if( bRappel )
			monImput 		= imputRappelTel;

		if(tel.Length < 2 && tel.Length > 0){
			int ind = int.Parse(tel);
			if (ind == 0) 
			{
				monImput.text = string.Empty;
			}
		}
	}


	public void testerPhone(string tel)
	{

		// A match stores the number. Otherwise both the main and reminder fields get the last
		// valid number, or are emptied if there is none. For example, "0612345678" fails the
		// 9-digit pattern.
		Match match = Regex.Match (tel, phoneNumberRegex);
		if (match.Success)
		{
			telephone = int.Parse (tel);
		} 
		else if( telephone != 0 )
		{
			inputTelephone.text = string.Empty + telephone;
			imputRappelTel.text = string.Empty + telephone;
		}
		else
		{
			inputTelephone.text = string.Empty;
			imputRappelTel.text = string.Empty;
		}

		testerTousChamps();
		
		// Moves focus to the postal code field of whichever panel is active.
		if( inputCP.gameObject.activeInHierarchy )
			inputCP.Select();
		else if( imputRappelCP.gameObject.activeInHierarchy )
			imputRappelCP.Select();
	}

	
	public void testerInternationalTel (string numInternational)
	{
		testerInternational( numInternational, "info" );
		inputTelephone.Select();
	}


	public void testerInternationalRappel (string numInternational)
	{
		testerInternational( numInternational, "rappel" );
	}


	/// <summary>
	/// Codes 33 and 41 select the 9-digit pattern, and 32 selects the 8-digit one. The code is
	/// copied into the other panel's field so both panels match. An empty entry resets to 33. Any
	/// other value leaves the code and pattern unchanged.
	/// </summary>
	private void testerInternational(string numInternational, string from)
	{
		if (numInternational == "33" || numInternational == "41") 
		{
			international = numInternational;
			phoneNumberRegex = phoneNumberRegex9;

			if( from == "info" )
				imputRappelTelInternational.text = string.Empty + international;
			else
				inputTelephoneInternational.text = string.Empty + international;
		}
		else if (numInternational == "32")
		{
			international = numInternational;
			phoneNumberRegex = phoneNumberRegex8;

			if( from == "info" )
				imputRappelTelInternational.text = string.Empty + international;
			else
				inputTelephoneInternational.text = string.Empty + international;
		}
		else if( numInternational == string.Empty )
		{
			phoneNumberRegex = phoneNumberRegex9;
			international		= "33";
			inputTelephoneInternational.text = "33";
			imputRappelTelInternational.text = "33";
		}
		
		if( from == "info" )
			inputTelephone.Select();
		else
			imputRappelTel.Select();

		testerTousChamps();
	}


	/// <summary>
	/// For 33, exactly 5 digits are required. For other codes, 5 digits are accepted, or 4 digits
	/// padded with a leading zero ("1200" becomes "01200"). An invalid entry restores the last
	/// valid code, or empties both fields.
	/// </summary>
	public void testerCP( string cp )
	{
		Match match5 = Regex.Match (cp, CPRegex5);
		Match match4 = Regex.Match (cp, CPRegex4);
		bool bCPValid = false;

		if( international == "33" ){
			if( match5.Success )
				bCPValid = true;
		}
		else if( match5.Success ){
				bCPValid = true;
			} 
			else if( match4.Success )
			{
				bCPValid 	= true;
				cp		 	= "0" + cp;
			} 

		if( bCPValid )
		{
			CodePostal = cp;
		} 
		else if( CodePostal != "0" )
		{
					inputCP.text = string.Empty + CodePostal;
					imputRappelCP.text = string.Empty + CodePostal;
		}
		else
		{
			inputCP.text = string.Empty;
			imputRappelCP.text = string.Empty;
		}

		testerTousChamps();

		if( inputVille.gameObject.activeInHierarchy  )
			inputVille.Select();
	}


	public void entrerVille(string vil)
	{	


		// An empty entry puts the previous city back into the field named "InputVille".
		if(vil != string.Empty)
		{	
			ville = vil;
		}
		else
		{
		
			GameObject.Find("InputVille").GetComponent<InputField>().text = ville;
		}

		testerTousChamps();
	}


	public void testerTousChamps ()
	{
		if((ville != string.Empty) && (CodePostal != "0") && (telephone != 0))
		{
			// && binds tighter than ||, giving three cases: 8-digit pattern with 9 digits and code
			// 32; 9-digit pattern with 9 digits; 8-digit pattern with 8 digits. For example,
			// 612345678 stored under 33 and then switched to 32 still enables the button through
			// the first case.
			if((phoneNumberRegex == phoneNumberRegex8) && ( string.Empty + telephone ).Length == 9 && international == "32" || 
			        (phoneNumberRegex == phoneNumberRegex9) && ( string.Empty + telephone ).Length == 9 ||
			        (phoneNumberRegex == phoneNumberRegex8) && ( string.Empty + telephone ).Length == 8)
			{
				Debug.Log("OK Nb Chiffres telephone");
				boutonValiderInfos.GetComponent<Button>().interactable = true;
			}
			else
			{
				
				boutonValiderInfos.GetComponent<Button>().interactable = false;
				Debug.Log("Pas OK Nb Chiffres telephone devrait etre égal au nombre requis pour +" + phoneNumberRegex9);
			}
		}
		else
		{
			boutonValiderInfos.GetComponent<Button>().interactable = false;
		}
	}

	/// <summary>
	/// true shows the SMS panel. false marks a new project and opens the app directly. Both paths
	/// fill the header and call majUI(1) only if a city and postal code are set.
	/// </summary>
	public void validerInfos(bool bValider)
	{

		if(bValider)
		{
			if((ville != string.Empty)&&(CodePostal != "0"))
			{
			GameObject.Find("InputFieldCPHeader").GetComponent<InputField>().text = CodePostal;

		
			GameObject.Find("InputFieldVilleHeader").GetComponent<InputField>().text = ville;
			scriptSave.majUI(1);
			}

			panneauRappel.SetActive( false );
			panneauInfos.SetActive(false);
			panneauSMS.SetActive(true);
		}
		else
		{
			if((ville != string.Empty)&&(CodePostal != "0"))
			{
				GameObject.Find("InputFieldCPHeader").GetComponent<InputField>().text = CodePostal;
				
				
				GameObject.Find("InputFieldVilleHeader").GetComponent<InputField>().text = ville;
				scriptSave.majUI(1);
			}
			Global.bNouveauProjet	=  true;
			ouvrirAppli();
	
		}
	}

	/// <summary>
	/// The welcome panel is re-enabled before its parent container is hidden, so it is the one
	/// visible if the container is shown again.
	/// </summary>
	public void ouvrirAppli()
	{
		Debug.Log("OUVRIR APPLI !!!");

		Global.bRechargeUI = false;
		panneauAccueil.SetActive(true);
		panneauInfos.SetActive(false);
		panneauSMS.SetActive( false );
		panneauOuvrir.SetActive( false );
		panneauRappel.SetActive( false );
		panneauAccueil.transform.parent.gameObject.SetActive( false );
		boutonsHeader.SetActive( true );
		deroulantsHeader.SetActive(true);
	}

	public void debutChargement()
	{
	
		// Hides the alert overlay and stops it taking input, then hides the wait panel and resets
		// its progress bar.
		conteneurAlerte.alpha = 0;
		conteneurAlerte.interactable = false;
		conteneurAlerte.blocksRaycasts = false;
		
		panneauWait.SetActive( false );
		
		scrollWait.size = 0;
		
		Global.bBloquerNouveau = false;
	}

	public void rafficherModules()
	{
		// Fields: [0] module type for insererObjet, [1] x, [2] z, [3] half-turns about Z ("1"
		// gives 180°), [4] "1" to turn on carrenage. The inserted object's Y is kept.
		foreach(string [] elt in modulesAInserer){
		
			objet monObj = scriptGlobal.insererObjet( int.Parse(elt[0]));	
			monObj.transform.position = new Vector3(float.Parse(elt[1]), monObj.transform.position.y, float.Parse(elt[2]));
			
			monObj.transform.rotation = Quaternion.Euler(-90, 0, 180.0f * float.Parse(elt[3]));
			if(int.Parse(elt[4])==1)
				monObj.switchCarrenage( true );

		}

		// Clearing the list stops a later call from inserting the same modules again.
		modulesAInserer.Clear();
		conteneurAlerte.alpha = 0;
		conteneurAlerte.interactable = false;
		conteneurAlerte.blocksRaycasts = false;
		
		panneauWait.SetActive( false );
		
		scrollWait.size = 0;
		
		Global.bBloquerNouveau = false;
	}
}
