using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Round menu button: opening it shows its highlight, opens its panel and closes the three sibling
/// buttons.
/// </summary>
public class MenuRond : MonoBehaviour {
	
	/// <summary>
	/// Gets a value indicating whether this menu is ouvert or fermer
	/// </summary>

	public bool Etat;

	
	public Image imgBoutonOn;
	
	/// <summary>
	/// The conteneur motion.
	/// </summary>
	public EMOpenCloseMotion conteneurMotion;
	
	public MenuRond ceBtn;
	public MenuRond autreBtn1;
	public MenuRond autreBtn2;
	public MenuRond autreBtn3;

	/// <summary>
	/// The indiceMenu.
	/// </summary>
	
	public int indiceMenu;
	public switchDifficulteNewBehaviourScript listeScript;
	// Use this for initialization
	void Start () {
		// Hidden at start so the first CrossFadeAlpha fades in from zero.
		imgBoutonOn.GetComponent<CanvasRenderer>().SetAlpha(0f);
	}

	/// <summary>
	/// Changes the etat.
	/// </summary>
	/// <param name="bEtat">If set to <c>true</c> b etat.</param>

	public void changeEtatDirect(bool bEtat){
		
		// Opening always takes the direct path; closing collapses the panel only if this menu was
		// open.
		if(bEtat){
			changeEtat(bEtat,true);
		}
		else{
			if(Etat){
				changeEtat(bEtat,true);
			}
			else{
				changeEtat(bEtat,false);
			}
		}
		
	}


	private void changeEtat(bool bEtat, bool bDirect){

		Etat = bEtat;

		if(Etat){
			// Fade in takes 0.3 s, fade out 0.15 s.
			imgBoutonOn.CrossFadeAlpha(1.0f,0.3f,false);
			listeScript.majListeOuverte(indiceMenu);
			conteneurMotion.OpenClose(true);
			
			// Siblings are closed with bDirect false, so they never reset listeScript to 0 after
			// indiceMenu was just set.
			autreBtn1.changeEtat(false,false);
			autreBtn2.changeEtat(false,false);
			autreBtn3.changeEtat(false,false);
			
			btnFermer.SetActive(true);
			
		}
		else{
			imgBoutonOn.CrossFadeAlpha(0.0f,0.15f,false);
			// Keeps the Toggle in step with Etat.
			GetComponent<Toggle>().isOn = false;
			
			if(bDirect){
				conteneurMotion.OpenClose(false);
				listeScript.majListeOuverte(0);
			}
		}
	}

	public GameObject btnFermer;

}
