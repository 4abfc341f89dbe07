/*
 * Checks the ground, the views, the header and the global buttons through the Jeu command helpers.
 * The ground is sized either from typed dimensions or, in free terrain mode, from the inserted
 * modules. Its scale, position and arrows are read back after each change. The tests also switch
 * between the 2D and 3D cameras, edit the city and postcode header, toggle full screen, restart
 * and quit. They read the private grid line by reflection and sample the selection plane's
 * animated texture.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;
using Xunit;

public class SolEtVuesTests : Jeu
{
	[Fact]
	public void DimensionsDuSolSaisies()
	{
		// Each set fills an input and the matching call applies it. The outline is expected 0.2
		// larger than the ground on both axes (12.5 → 12.7, 8 → 8.2), and the grid follows the
		// ground scale exactly.
		Commandes("set InputLargeurPF 12.5", "call InputLargeurPF Sol.changeLargeurPF 12.5", "set InputLongueurPF 8", "call InputLongueurPF Sol.changeLongueurPF 8");
		Assert.Equal(new Vector3(12.5f, 1f, 8f), Trouver("Sol").transform.localScale);
		Assert.Equal(new Vector3(12.7f, 1f, 8.2f), Trouver("OutlineSol").transform.localScale);
		Assert.Equal(new Vector3(12.5f, 1f, 8f), Trouver("Grille").transform.localScale);
		Assert.Equal(82.5f, Trouver("FlecheLargeur").transform.position.x);
		Assert.Equal(-60f, Trouver("FlecheLongueur").transform.position.z);
		Assert.Equal("12.5 m", Trouver<Text>("CartoucheLargeurPF").text);
		Assert.Equal("8 m", Trouver<Text>("CartoucheLongueurPF").text);

		// A width of 2 and an empty length are expected to be refused. Both fields go back to the
		// last accepted values and the ground stays at 12.5.
		Commandes("set InputLargeurPF 2", "call InputLargeurPF Sol.changeLargeurPF 2", "set InputLongueurPF", "call InputLongueurPF Sol.changeLongueurPF");
		Assert.Equal("12.5", Trouver<InputField>("InputLargeurPF").text);
		Assert.Equal("8", Trouver<InputField>("InputLongueurPF").text);
		Assert.Equal(12.5f, Trouver("Sol").transform.localScale.x);
	}

	[Fact]
	public void TerrainLibreSuitLesModules()
	{
		Inserer(0, 1, 2);
		// Free terrain locks the dimension inputs, hides the arrows, and sizes and centres the
		// ground on the inserted modules.
		Commandes("click ToggleTerrainLibre");
		Assert.False(Trouver<InputField>("InputLargeurPF").interactable);
		Assert.False(Trouver("FlecheLargeur").activeSelf);
		Assert.Equal(new Vector3(4f, 1f, 11f), Trouver("Sol").transform.localScale);
		Assert.Equal(new Vector3(0f, 0f, 30f), Trouver("Sol").transform.position);
		Assert.Equal(11f, Composant<Global>().dimTerrainY);
	}

	[Fact]
	public void TerrainLibreJamaisSous3MetresPuisRevientAuCentre()
	{
		// With no modules, free terrain is expected at the 3 by 3 minimum. After the single module
		// is moved to (50, 0, 80) and frames run, the ground grows and recentres.
		Commandes("click ToggleTerrainLibre");
		Assert.Equal(new Vector3(3f, 1f, 3f), Trouver("Sol").transform.localScale);
		Inserer(0);
		Modules3D()[0].transform.position = new Vector3(50f, 0f, 80f);
		Commandes("wait 0.02");
		Assert.Equal(new Vector3(7f, 1f, 10.5f), Trouver("Sol").transform.localScale);
		Assert.Equal(new Vector3(35f, 0f, 52.5f), Trouver("Sol").transform.position);

		// Leaving free terrain recentres the ground on the origin and re-enables the inputs. The
		// new width of 6 applies, while the length keeps the 10.5 computed in free mode.
		Commandes("click ToggleTerrainLibre", "set InputLargeurPF 6", "call InputLargeurPF Sol.changeLargeurPF 6");
		Assert.Equal(Vector3.zero, Trouver("Sol").transform.position);
		Assert.True(Trouver<InputField>("InputLongueurPF").interactable);
		Assert.True(Trouver("FlecheLongueur").activeSelf);
		Assert.Equal(new Vector3(6f, 1f, 10.5f), Trouver("Sol").transform.localScale);
	}

	[Fact]
	public void Vue3DPuis2D()
	{
		Inserer(0);
		Selectionner(Modules3D());
		// Switching to 3D makes the 3D camera main and points the Vectrosity canvas camera at it.
		// It also hides the 2D aids, closes the ramp menu and clears the selection; switching back
		// restores the 2D camera and aids.
		Commandes("click BoutonRampes", "click Toggle3D");
		Assert.Equal(Trouver<Camera>("Camera3D"), Camera.main);
		Assert.Equal(Camera.main, VectorLine.canvasCamera);
		Assert.True(Trouver("CanvasBackground").activeSelf);
		Assert.False(Trouver<MeshRenderer>("Grille").enabled);
		Assert.Equal(0f, Trouver<CanvasGroup>("CanvasMenuRond").alpha);
		Assert.False(Trouver("FlecheLargeur").activeSelf);
		Assert.False(Trouver("MenuContextuel").activeSelf);
		Assert.False(Trouver<MenuRond>("BoutonRampes").Etat);
		Assert.Empty(Global.listeObjetsSelectionnes);

		Commandes("click Toggle3D");
		Assert.Equal(Trouver<Camera>("Camera2D"), Camera.main);
		Assert.True(Trouver<MeshRenderer>("Grille").enabled);
		Assert.Equal(1f, Trouver<CanvasGroup>("CanvasMenuRond").alpha);
		Assert.True(Trouver("FlecheLargeur").activeSelf);
	}

	[Fact]
	public void EnTeteVilleCodePostalEtMenus()
	{
		// The cartouche shows the city before the postcode. A three-digit postcode or an empty
		// city is expected to leave the previous values in the fields.
		Commandes("set InputCodeSMS " + CreerProjet(), "click BoutonValiderCode", "set InputFieldCPHeader 69001", "call InputFieldCPHeader Global.MajCP 69001",
			"set InputFieldVilleHeader Lyon", "call InputFieldVilleHeader Global.MajVille Lyon");
		Assert.Equal("Lyon - 69001", Trouver<Text>("CartoucheVilleCP").text);
		Assert.True(Composant<Global>().bCPVilleModifie);
		Commandes("set InputFieldCPHeader 690", "call InputFieldCPHeader Global.MajCP 690", "set InputFieldVilleHeader", "call InputFieldVilleHeader Global.MajVille");
		Assert.Equal("69001", Trouver<InputField>("InputFieldCPHeader").text);
		Assert.Equal("Lyon", Trouver<InputField>("InputFieldVilleHeader").text);

		// Each click plays the opposite clip, and the closed menu stops blocking raycasts.
		Commandes("click ToggleMenuAffichage");
		Assert.Equal("AnimMenusDeroulants", Trouver<Animation>("MenuAffichage").playedClip);
		Commandes("click ToggleMenuAffichage");
		Assert.Equal("AnimMenusDeroulantsReverse", Trouver<Animation>("MenuAffichage").playedClip);
		Assert.False(Trouver<CanvasGroup>("MenuAffichage").blocksRaycasts);
	}

	[Fact]
	public void PleinEcranRecommencerEtQuitter()
	{
		Commandes("click BoutonPleinEcran");
		Assert.True(Screen.fullScreen);
		Assert.Equal(1920, Screen.width);
		Commandes("click BoutonPleinEcran");
		Assert.False(Screen.fullScreen);
		Assert.Equal(600, Screen.height);

		Inserer(0);
		Global.bEasy = false;
		accueil.ville = "Lyon";
		// Restart is expected to remove the modules and to restore bEasy, the empty city, the 27
		// module names and the welcome panel. The wait lets frames run before these checks.
		Commandes("click BoutonRecommencer", "wait 0.02");
		Assert.Empty(Modules3D());
		Assert.True(Global.bEasy);
		Assert.Equal(string.Empty, accueil.ville);
		Assert.Equal(27, Modules.listeNoms.Count);
		Assert.True(Trouver("PanneauAccueil").activeInHierarchy);
		Commandes("click BoutonQuitter");
		Assert.True(PlayerLoop.QuitRequested);
	}

	[Fact]
	public void GrilleFpsEtPlanDeSelection()
	{
		// The grid line field is private, so reflection reads it to check the point count and one
		// sample point.
		VectorLine ligne = (VectorLine)typeof(grille).GetField("gridLine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Trouver<grille>("Grille"));
		Assert.Equal(2000, ligne.points3.Length);
		Assert.Equal(new Vector3(-250f, 0f, 250f), ligne.points3[1000]);
		Commandes("click BoutonMasquerGrille");
		Assert.False(ligne.active);
		// Exactly one on-screen label is expected, and it must end with the frame time and the
		// frame rate.
		Assert.Matches(@" ms \(\d+ fps\)$", PlayerLoop.Labels.Single());

		Inserer(0);
		Selectionner(Modules3D());
		Material plan = Modules3D()[0].GetComponentInChildren<planSelection>().GetComponent<Renderer>().material;
		// Sampling the selection plane's texture rotation 0.5 s apart checks that it keeps
		// animating.
		Commandes("wait 0.1");
		float avant = plan.GetMatrix("_TextureRotation")[0, 1];
		Commandes("wait 0.5");
		Assert.NotEqual(avant, plan.GetMatrix("_TextureRotation")[0, 1]);
	}
}
