/*
 * Shows a help sentence in texteAide for whichever edit action the user points at. Each method
 * writes one fixed sentence, or picks one from the current state of a toggle or of the static flag
 * Modules.bInserer. For the carénage, arrows and templates toggles, the text is chosen in two
 * steps: interactable is checked first, then isOn. The methods share no state beyond the text
 * field, so they can be called in any order.
 */
using UnityEngine;
using UnityEngine.UI;

public class aides : MonoBehaviour {

	public Text texteAide;

	public Toggle toggleCarrenage;
	public Toggle toggleRemplacer;

	public Toggle toggleFleches;
	public Toggle toggleGabarits;

	public void afficheRien(){
		
		// When Modules.bInserer is false the prompt asks for the replacing module; when true it
		// asks which actions to apply to the selection.
		if(!Modules.bInserer){
			texteAide.text = "Choisissez le Module qui remplacera les modules de votre sélection";
		}
		else{
			
			texteAide.text = "Choisissez les actions que vous souhaitez réaliser sur les modules sélectionnés";
		}
		
		
	}
	public void afficheCarrenage(){
		

		// A non-interactable toggle means no selected module supports carénages, so its isOn value
		// is ignored and the "none available" text is shown.
		if(toggleCarrenage.interactable){
			// The text describes what the next click would do: add when the toggle is off, remove
			// when it is on.
			if(!toggleCarrenage.isOn){
				texteAide.text = "Ajouter les carrénages aux modules de votre sélection s'ils peuvent en proposer";
			}
			else{
				texteAide.text = "Supprimer les carrénages des modules de votre sélection";
			}
		}
		else{
			texteAide.text = "Aucun module de votre sélection ne propose de carrénage";
		}
		
	}

	public void afficheSupprimer(){
		
		
		
			texteAide.text = "Supprimer les modules de votre sélection";
		
		
	}
	
	public void afficheDupliquerr(){
		
		

			texteAide.text = "Dupliquer les modules de votre sélection";
		
		
	}
	public void afficheRemplacer(){
		
		// Off means a click starts replace mode; on means a click stops it.
		if(!toggleRemplacer.isOn){
			texteAide.text = "Cliquer pour choisir un module qui remplacera les modules de votre sélection";
		}
		else{
			texteAide.text = "Cliquer pour arréter le mode de remplacement de modules";
		}

		
	}


	public void afficheFleches(){

		
		
		// Same two-step choice as afficheCarrenage: the interactable state first, then isOn to
		// choose show or hide.
		if(toggleFleches.interactable){
			if(!toggleFleches.isOn){
				texteAide.text = "Afficher les flèches de sortie des modules de votre sélection";
			}
			else{
				texteAide.text = "Masquer les flèches de sortie des modules de votre sélection";
			}
		}
		else{
			texteAide.text = "Aucun module de votre sélection ne permet d'afficher de flèche de sortie";
		}
	}


	public void afficheGabarits(){
		
		if(toggleGabarits.interactable){
			if(!toggleGabarits.isOn){
				texteAide.text = "Afficher les gabarits des modules de votre sélection";
			}
			else{
				texteAide.text = "Masquer les gabarits des modules de votre sélection";
			}
		}
		else{
			texteAide.text = "Aucun module de votre sélection ne permet d'afficher de gabarit";
		}
	}
	
	public void afficheInfos(){
		
		
		
			texteAide.text = "Afficher les informations sur le module sélectionné";
		
		

	}
	
}
