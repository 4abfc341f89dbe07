using UnityEngine;

/// <summary>
/// Data-only component holding the diff value described below.
/// </summary>
public class difficulte : MonoBehaviour {
	
	//valeur d'affichage dans la fenetre le lien entre la valeur et l'symbole (0 = vert carré --> 3, 1 = bleu rond --> 2, 2 = rouge triangle --> 1, 3 = noir diamant --> 0)
	public int diff ;

}
