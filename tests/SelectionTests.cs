/*
 * Covers selection behaviour through the Jeu helpers. Each test inserts modules by catalogue
 * index, selects the resulting objects, drives the interface with text commands, and checks scene
 * objects found by name along with the shared Global.listeObjetsSelectionnes. The tests cover the
 * contextual menu, the selection and global visibility toggles, duplication, deletion,
 * replacement, and the product info and help texts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SelectionTests : Jeu
{
	[Fact]
	public void MenuContextuelSuitLaSelection()
	{
		// Index 0 gives reference 95373.05 and index 8 gives 95360.05, a module that the help text
		// in InfoProduitEtAides reports as having no carrenage.
		Inserer(0, 8);
		objet[] m = Modules3D();
		Selectionner(m[0]);
		Assert.True(Trouver("MenuContextuel").activeSelf);
		Assert.Equal("95373.05", Trouver<Text>("TextRefContextuel").text);
		Assert.True(Trouver<Toggle>("ToggleCarrenage").interactable);

		// The first module stays selected, so this makes a two-module group; a group shows a
		// generic label and disables the product info button.
		Selectionner(m[1]);
		Assert.Equal("Groupe d'objets", Trouver<Text>("TextRefContextuel").text);
		Assert.False(Trouver<Button>("BoutonInfoProduit").interactable);
		// With the first module cleared and the buttons refreshed, only the index-8 module is
		// left, and it has no carrenage, so the toggle is expected to be disabled and off.
		m[0].razCetObjet(true);
		Composant<Global>().majBoutons(true);
		Assert.False(Trouver<Toggle>("ToggleCarrenage").interactable);
		Assert.False(Trouver<Toggle>("ToggleCarrenage").isOn);
	}

	[Fact]
	public void SwitchsDeLaSelectionEtDeTousLesModules()
	{
		Inserer(0, 1);
		objet[] m = Modules3D();
		Selectionner(m[0]);
		// These toggles act only on the selection: m[0] gains its carrenage and arrow and its
		// gabarit zone is hidden, while m[1] keeps its defaults.
		Commandes("click ToggleCarrenage", "click ToggleFleche", "click ToggleGabarit");
		Assert.True(m[0].GetComponentInChildren<carrenage>(true).gameObject.activeSelf);
		Assert.True(m[0].GetComponentInChildren<fleche>(true).gameObject.activeSelf);
		Assert.False(m[0].GetComponentInChildren<zoneSecu>(true).gameObject.activeSelf);
		Assert.False(m[1].GetComponentInChildren<carrenage>(true).gameObject.activeSelf);

		// ToggleZoneElan also reaches the unselected m[1], swapping its elan zone for its security
		// zone.
		Commandes("click ToggleZoneElan");
		Assert.False(m[1].GetComponentInChildren<zoneElan>(true).gameObject.activeSelf);
		Assert.True(m[1].GetComponentInChildren<zoneSecu>(true).gameObject.activeSelf);
		Commandes("click ToggleGabaritsGlobal");
		Assert.False(m[1].GetComponentInChildren<zoneSecu>(true).gameObject.activeSelf);
		// A second ToggleGabaritsGlobal click shows the gabarits on the modules again, and the
		// selection's ToggleGabarit is expected back on to match.
		Commandes("click ToggleGabaritsGlobal", "click ToggleFlechesGlobal");
		Assert.True(m[0].GetComponentInChildren<zoneSecu>(true).gameObject.activeSelf);
		Assert.False(m[0].GetComponentInChildren<zoneElan>(true).gameObject.activeSelf);
		Assert.True(m[1].GetComponentInChildren<fleche>(true).gameObject.activeSelf);
		Assert.True(Trouver<Toggle>("ToggleGabarit").isOn);
	}

	[Fact]
	public void SupprimerEtDupliquerLaSelection()
	{
		Inserer(0, 1, 2);
		objet[] m = Modules3D();
		// Rotating about its own position turns m[1] without moving it, so only its facing differs
		// from m[0].
		m[1].transform.RotateAround(m[1].transform.position, Vector3.up, 90f);
		Selectionner(m[0], m[1]);
		Commandes("click BoutonDupliquer");
		// Duplication replaces the selection with the copies, so the copies are read from the
		// selection list. The unrotated module's copy is expected 30 units along z, while the copy
		// of m[1], whose forward axis now points along +x, is expected 30 units along x.
		objet[] copies = Global.listeObjetsSelectionnes.ToArray();
		Assert.Equal(5, Modules3D().Length);
		Assert.Equal(2, copies.Length);
		Assert.DoesNotContain(m[0], copies);
		Assert.Equal(new Vector3(0f, 0f, 30f), copies.Single(c => c.reference == "95373.05").transform.position);
		Assert.Equal(new Vector3(30f, 0f, 30f), copies.Single(c => c.reference == "95373.20").transform.position);

		// Only the two selected copies are deleted, which leaves the three originals.
		Commandes("click BoutonSupprimer");
		Assert.Equal(3, Modules3D().Length);
		Assert.False(Trouver("MenuContextuel").activeSelf);
		Assert.Empty(Global.listeObjetsSelectionnes);
	}

	[Fact]
	public void RemplacerLaSelection()
	{
		Inserer(0, 1);
		objet[] m = Modules3D();
		m[1].transform.RotateAround(m[1].transform.position, Vector3.up, 45f);
		Quaternion rotation = m[1].transform.rotation;
		Selectionner(m[1]);
		// Replace mode swaps the insert button for the replace button, and choice 1-4 is expected
		// to pick reference 95374.15.
		Commandes("click ToggleRemplacerModule", "click ToggleChoix-1-4");
		Assert.True(Trouver("BoutonRemplacer").activeSelf);
		Assert.False(Trouver("BoutonInserer").activeSelf);
		// The replacement keeps the old module's position and 45° rotation and takes its place in
		// the selection. Replace mode then ends and insert mode returns, with no logged errors.
		Commandes("click BoutonRemplacer");
		objet nouveau = Modules3D().Single(o => o.reference == "95374.15");
		Assert.Equal(2, Modules3D().Length);
		Assert.Equal(new Vector3(0f, 0f, 30f), nouveau.transform.position);
		Assert.Equal(rotation.eulerAngles, nouveau.transform.rotation.eulerAngles);
		Assert.Equal(new[] { nouveau }, Global.listeObjetsSelectionnes);
		Assert.False(Trouver<Toggle>("ToggleRemplacerModule").isOn);
		Assert.True(Modules.bInserer);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void InfoProduitEtAides()
	{
		Inserer(8);
		Selectionner(Modules3D());
		// The call commands run the named aides handlers directly on the given objects, and the
		// test then reads the resulting TexteAide.
		Commandes("click BoutonInfoProduit", "call ToggleCarrenage aides.afficheCarrenage");
		Assert.Equal("Ref. 95360.05", Trouver<Text>("RefInfoProduit").text);
		Assert.Equal("MODULE Double Vague", Trouver<Text>("NomInfoProduit").text);
		Assert.Equal(Resources.Load<Sprite>("3D/Pictos/95360.05"), Trouver<Image>("ImageInfoProduit").sprite);
		Assert.Equal("Aucun module de votre sélection ne propose de carrénage", Trouver<Text>("TexteAide").text);
		Commandes("call ToggleFleche aides.afficheFleches");
		Assert.Equal("Afficher les flèches de sortie des modules de votre sélection", Trouver<Text>("TexteAide").text);
		// Once the arrows are shown, the same handler changes its wording from showing to hiding.
		Commandes("click ToggleFleche", "call ToggleFleche aides.afficheFleches");
		Assert.Equal("Masquer les flèches de sortie des modules de votre sélection", Trouver<Text>("TexteAide").text);
		Commandes("click ToggleRemplacerModule", "call TexteAide aides.afficheRien");
		Assert.Equal("Choisissez le Module qui remplacera les modules de votre sélection", Trouver<Text>("TexteAide").text);
	}
}
