/*
 * Checks the start of the app through Hote commands: the home form's checks on phone, postal code
 * and city, the module catalogue with its round menus and level filter, the 3D preview of a
 * module, and where inserted modules are placed.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DemarrageTests : Jeu
{
	[Fact]
	public void FormulaireAccueilValideSeulementQuandToutConcorde()
	{
		Button valider = Trouver<Button>("BoutonValiderInfos");
		// set only writes the text; each following call runs the form's check with the same value.
		Commandes("click BoutonNouveauProjet", "call InputTelephoneInternational accueil.testerInternationalTel 32",
			"set InputTelephone 61234567", "call InputTelephone accueil.testerPhone 61234567", "set InputCP 1000", "call InputCP accueil.testerCP 1000");
		Assert.False(valider.interactable);
		Commandes("set InputVille Bruxelles", "call InputVille accueil.entrerVille Bruxelles");
		Assert.True(valider.interactable);
		// Postal code 1000 is kept padded to five digits.
		Assert.Equal("01000", accueil.CodePostal);

		// Invalid values are refused, and the fields go back to their last valid text.
		Commandes("set InputTelephone 12", "call InputTelephone accueil.testerPhone 12", "set InputCP 12", "call InputCP accueil.testerCP 12");
		Assert.Equal("61234567", Trouver<InputField>("InputTelephone").text);
		Assert.Equal("01000", Trouver<InputField>("InputCP").text);
		// Changing only the country code turns validation off again.
		Commandes("call InputTelephoneInternational accueil.testerInternationalTel 33");
		Assert.False(valider.interactable);
		// A phone number starting with 0 is emptied.
		Commandes("set InputTelephone 0", "call InputTelephone accueil.tester1ercaracInit 0");
		Assert.Equal("", Trouver<InputField>("InputTelephone").text);
	}

	[Fact]
	public void FormulaireAccueilVideUnCodePostalFauxSansValeurPrecedente()
	{
		// With no earlier valid value to go back to, the refused 7501 empties the field and
		// CodePostal reads 0.
		Commandes("click BoutonNouveauProjet", "set InputCP 7501", "call InputCP accueil.testerCP 7501");
		Assert.Equal("", Trouver<InputField>("InputCP").text);
		Assert.Equal("0", accueil.CodePostal);
	}

	[Fact]
	public void CatalogueMenusRondsEtNiveaux()
	{
		Assert.Equal(27, Trouver("PanelSelection").GetComponentsInChildren<Toggle>().Length);
		// Toggle names follow ToggleChoix-level-index, as Inserer in Jeu builds them, so this line
		// takes level 2's colour.
		Image trait = Trouver("ToggleChoix-2-2").GetComponentInChildren<imageTraitSelec>(true).GetComponent<Image>();
		Assert.Equal(Modules.tabCouleurNiveaux[2], trait.color);

		// Opening BoutonGlisse closes BoutonRampes and opens ScrollE, with moduleSelec set to 2.
		Commandes("click BoutonRampes", "click BoutonGlisse");
		Assert.False(Trouver<MenuRond>("BoutonRampes").Etat);
		Assert.False(Trouver<Toggle>("BoutonRampes").isOn);
		Assert.True(Trouver<MenuRond>("BoutonGlisse").Etat);
		Assert.True(Trouver<EMOpenCloseMotion>("ScrollE").isOpen);
		Assert.Equal(2, Global.moduleSelec);

		GameObject facile = Trouver("ToggleChoix-0-9");
		// ToggleFacile hides level 0 modules such as index 9 while level 1 ones stay; a second
		// click shows them again.
		Commandes("click ToggleFacile");
		Assert.False(facile.activeSelf);
		Assert.True(Trouver("ToggleChoix-1-8").activeSelf);
		Commandes("click ToggleFacile");
		Assert.True(facile.activeSelf);

		Commandes("click BtnFermerMenu");
		Assert.Equal(0, Global.moduleSelec);
		Assert.False(Trouver<MenuRond>("BoutonGlisse").Etat);
		Assert.False(Trouver("BtnFermerMenu").activeSelf);
	}

	[Fact]
	public void ApercuModule3DTourneEtSeFerme()
	{
		Commandes("click ToggleChoix-2-2");
		Assert.True(Trouver("Demo3D").activeSelf);
		Assert.Equal("95373.30", Trouver<Text>("RefModuleDemo3D").text);
		Assert.Equal("Confirmé", Trouver<Text>("NomNiveauDemo3D").text);
		Assert.Equal(Modules.tabCouleurNiveaux[2], Trouver<Text>("NomNiveauDemo3D").color);
		Assert.True(Trouver("BoutonInserer").activeSelf);
		Assert.False(Trouver("BoutonRemplacer").activeSelf);
		Transform modele = Trouver("PivotDemo3D").transform.GetChild(1);
		Quaternion avant = modele.rotation;
		// 0.5 s is 30 frames; the rotations are compared as text, so the turn must show at printed
		// precision.
		Commandes("wait 0.5");
		Assert.NotEqual(avant.ToString(), modele.rotation.ToString());

		Commandes("click ToggleChoix-2-2");
		Assert.False(Trouver("Demo3D").activeSelf);
		// Selecting another module and then closing also clears the selected toggle.
		Commandes("click ToggleChoix-1-1", "click BoutonFermerDemo3D");
		Assert.False(Trouver("Demo3D").activeSelf);
		Assert.Null(Modules.toggleSelecActu);
	}

	[Fact]
	public void InsererPlaceApresLeDernierModuleNonDeplace()
	{
		Commandes("click ToggleChoix-0-0", "click BoutonInserer", "click ToggleChoix-1-1", "click BoutonInserer");
		objet[] modules = Modules3D();
		Assert.Equal(2, modules.Length);
		// The first module sits at the origin and the second 30 further along z.
		Assert.Equal(new Vector3(0f, 0f, 30f), modules[1].transform.position);
		Assert.Equal("95373.20", modules[1].reference);
		Assert.False(Trouver("Demo3D").activeSelf);
		Assert.False(Trouver<Toggle>("ToggleChoix-1-1").isOn);

		// With the last module marked as moved, the new one goes after the last unmoved one,
		// module 0, so again at z 30.
		modules[1].bObjetDeplace = true;
		Commandes("click ToggleChoix-0-0", "click BoutonInserer");
		Assert.Equal(new Vector3(0f, 0f, 30f), Modules3D()[2].transform.position);
		Assert.Empty(PlayerLoop.Errors);
	}
}
