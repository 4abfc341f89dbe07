/*
 * Takes a project through creation with its SMS code, code resend and recovery, saving, saving and
 * quitting, and reopening by code, against the local test server. Server results are read from the
 * printed SMS lines or by posting straight to its pages with Page.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProjetTests : Jeu
{
	[Fact]
	public void CreerUnProjetEtOuvrirLAppliAvecLeCodeRecuParSms()
	{
		// A path the server does not serve makes the first creation fail and keeps the info panel
		// open; the same button then succeeds with the right URL.
		Composant<savePHP>().url = Scene.url + "absent/";
		CreerProjet();
		Assert.True(Trouver("PanneauInfos").activeSelf);
		Composant<savePHP>().url = Scene.url;
		Commandes("click BoutonValiderInfos");
		string code = Composant<savePHP>().codeProjet;
		// Six digits, because the server draws codes from 100000 to 999999.
		Assert.Matches("^[0-9]{6}$", code);
		Assert.Contains("SMS au +33612345678 : votre code Roller 3D est " + code, sortie.ToString());
		Assert.True(Trouver("PanneauSMS").activeSelf);
		// The cartouche shows revision 0 and today's date as dd/MM/yyyy before any save.
		Assert.Equal("- Code " + code + " du " + DateTime.Now.ToString("dd/MM/yyyy") + " .rev0", Trouver<Text>("CartoucheCodeProjet").text);
		Assert.Equal("Paris - 75011", Trouver<Text>("CartoucheVilleCP").text);
		Assert.Equal("75011", Trouver<InputField>("InputFieldCPHeader").text);

		Commandes("set InputCodeSMS " + code, "click BoutonValiderCode");
		Assert.False(Trouver("CanvasAccueil").activeSelf);
		Assert.True(Trouver("BoutonsHeader").activeSelf);
	}

	[Fact]
	public void RenvoyerLeCode()
	{
		string code = CreerProjet();
		// One SMS comes at creation and one with the resend.
		Commandes("click BoutonRenvoiCode", "wait 0.02");
		Assert.Equal(2, Regex.Matches(sortie.ToString(), "votre code Roller 3D est " + code).Count);
		Assert.False(Trouver("BoutonRenvoiCode").activeSelf);
	}

	[Fact]
	public void RetrouverUnCodeOublie()
	{
		string code = CreerProjet();
		// restartGame and one frame bring the home screen back, as after a new start.
		Composant<Global>().restartGame();
		Commandes("wait 0.02", "click BoutonOuvrirProjet", "click BoutonOubliCode",
			"set InputRappelTel 612345678", "set InputRappelCP 75011", "click BoutonRappel", "wait 0.02");
		Assert.Equal(2, Regex.Matches(sortie.ToString(), "votre code Roller 3D est " + code).Count);
		// A postal code that matches no project sends nothing, so there are still two SMS lines.
		Commandes("set InputRappelCP 13000", "click BoutonRappel", "wait 0.02");
		Assert.Equal(2, Regex.Matches(sortie.ToString(), "SMS au").Count);
	}

	[Fact]
	public void SauvegarderLeProjet()
	{
		string code = CreerProjet();
		Commandes("set InputCodeSMS " + code, "click BoutonValiderCode");
		Inserer(0, 3);
		Commandes("set InputLargeurPF 12.5", "call InputLargeurPF Sol.changeLargeurPF 12.5", "click BoutonSauvegarder", "wait 0.02");
		Assert.EndsWith(" .rev1", Trouver<Text>("CartoucheCodeProjet").text);
		Assert.True(Trouver("AlerteSave").activeSelf);
		Assert.Equal(1f, Trouver<CanvasGroup>("CanvasAlertes").alpha);
		string id = "id_projet=" + accueil.id_projet;
		// The fields are dimX, dimY, libre and nbSave: width 12.5, the default 10, 0, and 1 save.
		Assert.Equal("12.5/-/10/-/0/-/1", Page("openGlobales", id));
		// Each module gives index, x, y, rotation and carenage, then //--//; module 3 stores its z
		// of 30 as positionY.
		Assert.Equal("0/-/0/-/0/-/0/-/0//--//3/-/0/-/30/-/0/-/0//--//", Page("openModules", id));
	}

	[Fact]
	public void SauvegarderEtQuitter()
	{
		string code = CreerProjet();
		Commandes("set InputCodeSMS " + code, "click BoutonValiderCode", "click BoutonSauvegarderQuitter");
		Assert.True(Trouver("AlerteSaveEtQuit").activeSelf);
		Assert.False(Trouver("AlerteSave").activeSelf);
		Assert.True(PlayerLoop.QuitRequested);
		Assert.EndsWith("/-/1", Page("openGlobales", "id_projet=" + accueil.id_projet));
	}

	[Fact]
	public void OuvrirUnProjetParSonCode()
	{
		string code = CreerProjet();
		Commandes("set InputCodeSMS " + code, "click BoutonValiderCode");
		Inserer(0, 1);
		objet[] m = Modules3D();
		m[1].transform.RotateAround(m[1].transform.position, Vector3.up, 90f);
		m[1].switchCarrenage(true);
		Commandes("set InputLongueurPF 7", "call InputLongueurPF Sol.changeLongueurPF 7", "click BoutonSauvegarder");
		Composant<Global>().restartGame();
		// 000000 cannot be a code, since codes start at 100000, so this attempt fails.
		Commandes("wait 0.02", "click BoutonOuvrirProjet", "set InputCodeSecret 000000", "click BoutonOuvrir");
		Assert.Contains("ECHEC", sortie.ToString());
		Assert.True(Trouver("PanneauOuvrir").activeSelf);

		Commandes("set InputCodeSecret " + code, "click BoutonOuvrir", "wait 0.1");
		Assert.Equal("Paris - 75011", Trouver<Text>("CartoucheVilleCP").text);
		Assert.Equal(612345678, accueil.telephone);
		// Length 7 comes back as the z scale of Sol, while x keeps the default 10.
		Assert.Equal(new Vector3(10f, 1f, 7f), Trouver("Sol").transform.localScale);
		Assert.EndsWith(" .rev1", Trouver<Text>("CartoucheCodeProjet").text);
		Assert.False(Trouver("CanvasAccueil").activeSelf);
		// The globals are back after 0.1 s, but the modules are not yet placed; one more second
		// builds them.
		Assert.Empty(Modules3D());

		Commandes("wait 1");
		m = Modules3D();
		Assert.Equal(2, m.Length);
		Assert.Equal(new Vector3(0f, 0f, 30f), m[1].transform.position);
		// The 90 degree turn and the carenage of the second module survive the round trip.
		Assert.Equal(90f, m[1].transform.eulerAngles.y, 3);
		Assert.True(m[1].bCarrenage);
		Assert.False(m[0].bCarrenage);
		Assert.Empty(PlayerLoop.Errors);
	}
}
