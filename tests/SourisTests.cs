/*
 * Drives mouse and pointer input through the Souris and Commandes helpers and checks selection and
 * manipulation of modules in the scene. It covers click and Shift-click, rectangle selection,
 * dragging with snap sensors, rotation in 15° steps, and resizing the ground with its arrows. It
 * also drags the 3D preview and the round and contextual menus. The expected numbers assume
 * modules inserted 30 units apart along z from the origin, so the first three sit at z 0, 30 and
 * 60.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SourisTests : Jeu
{
	[Fact]
	public void ClicShiftClicEtClicSurLeSol()
	{
		// Each of these four commands is expected to be refused, with one "commande invalide" line
		// per command in sortie. None of them may leave the left button held.
		Commandes("click Sol", "call Sol capteurSnap.ToString", "call Sol Sol.modifCotesTerrain 1", "call Sol Transform.Rotate 1");
		Assert.Equal(4, Regex.Matches(sortie.ToString(), "commande invalide").Count);
		Assert.False(Input.GetMouseButton(0));
		Inserer(0, 1, 2);
		objet[] m = Modules3D();
		// A plain click selects only that module, shows its selection plane and puts its reference
		// in the contextual menu.
		Souris("down", m[1].transform.position);
		Souris("up", m[1].transform.position);
		Assert.Equal(new[] { m[1] }, Global.listeObjetsSelectionnes);
		Assert.True(m[1].GetComponentInChildren<planSelection>(true).gameObject.activeSelf);
		Assert.Equal("95373.20", Trouver<Text>("TextRefContextuel").text);

		// With Shift held, each click toggles membership: m[2] is added and m[1], already
		// selected, is removed.
		Commandes("key down LeftShift");
		Souris("down", m[2].transform.position);
		Souris("up", m[2].transform.position);
		Souris("down", m[1].transform.position);
		Souris("up", m[1].transform.position);
		Commandes("key up LeftShift");
		Assert.Equal(new[] { m[2] }, Global.listeObjetsSelectionnes);

		// Clicking empty ground clears the selection and closes the contextual menu. It highlights
		// the ground with its outline, dimensions and emission colour.
		Souris("down", new Vector3(-30f, 0f, -30f));
		Souris("up", new Vector3(-30f, 0f, -30f));
		Assert.Empty(Global.listeObjetsSelectionnes);
		Assert.False(m[2].bSelec);
		Assert.True(Trouver("OutlineSol").activeSelf);
		Assert.True(Trouver("ConteneurDimensions").activeSelf);
		Assert.Equal(new Color(63f / 255f, 200f / 255f, 251f / 255f), Trouver<MeshRenderer>("Sol").material.GetColor("_EmissionColor"));
		Assert.False(Trouver("MenuContextuel").activeSelf);
	}

	[Fact]
	public void SelectionRectangle()
	{
		Inserer(0, 1, 2);
		objet[] m = Modules3D();
		// Dragging from z = -10 to z = 40 encloses m[0] at 0 and m[1] at 30 but not m[2] at 60.
		Souris("down", new Vector3(-40f, 0f, -10f));
		Souris("move", new Vector3(20f, 0f, 40f));
		// The frame holds five screen points, with the fifth repeating the first to close the
		// outline. Its third corner follows the pointer.
		Vector2[] cadre = Composant<selectionRectangle>().selectionVector;
		Assert.Equal(Camera.main.WorldToScreenPoint(new Vector3(20f, 0f, 40f)).x, cadre[2].x, 3);
		Assert.Equal(cadre[0], cadre[4]);
		Souris("up", new Vector3(20f, 0f, 40f));
		Assert.Equal(new[] { m[0], m[1] }, Global.listeObjetsSelectionnes.OrderBy(o => o.transform.position.z));
		Assert.Equal("Groupe d'objets", Trouver<Text>("TextRefContextuel").text);

		// The Shift drag covers z 20 to 70, so m[1] is toggled off and m[2] is added.
		Commandes("key down LeftShift");
		Souris("down", new Vector3(-40f, 0f, 20f));
		Souris("move", new Vector3(20f, 0f, 70f));
		Souris("up", new Vector3(20f, 0f, 70f));
		Commandes("key up LeftShift");
		Assert.Equal(new[] { m[0], m[2] }, Global.listeObjetsSelectionnes.OrderBy(o => o.transform.position.z));
	}

	// Le glissement ne commence qu'au-delà de 10 pixels : les tests le démarrent d'abord, 15 pixels plus haut
	[Fact]
	public void DeplacerLaSelectionEtSnapperSurUnCapteur()
	{
		Inserer(0, 1, 5);
		objet[] m = Modules3D();
		m[2].transform.position = new Vector3(60f, 0f, 0f);
		// Pressing and releasing at two points selects the first two modules, which the next drag
		// then moves together.
		Souris("down", new Vector3(-15f, 0f, -20f));
		Souris("up", new Vector3(15f, 0f, 35f));
		Commandes("click BoutonDeplacement");
		Souris("down", m[1].transform.position);
		Souris("move", m[1].transform.position, 0f, 15f);
		// Dragging m[1] from (0, 0, 30) to (-20, 0, 50) shifts it by (-20, 0, 20), and m[0] moves
		// by the same amount, from the origin to (-20, 0, 20).
		Souris("move", new Vector3(-20f, 0f, 50f), 0f, 15f);
		Souris("up", new Vector3(-20f, 0f, 50f), 0f, 15f);
		Assert.Equal(-20f, m[1].transform.position.x, 3);
		Assert.Equal(50f, m[1].transform.position.z, 3);
		Assert.Equal(-20f, m[0].transform.position.x, 3);
		Assert.Equal(20f, m[0].transform.position.z, 3);
		Assert.True(m[1].bObjetDeplace);

		// A click on m[1] comes before the second drag. During that drag the snap sensor of m[2]
		// is shown and the dragged module's own sensor is hidden.
		Souris("down", m[1].transform.position);
		Souris("up", m[1].transform.position);
		Souris("down", m[1].transform.position);
		Souris("move", m[1].transform.position, 0f, 15f);
		Assert.True(m[2].GetComponentInChildren<capteurSnap>(true).gameObject.activeSelf);
		Assert.False(m[1].GetComponentInChildren<capteurSnap>(true).gameObject.activeSelf);
		// Moving near x = 63 already snaps m[1] to x = 60, the x of m[2]; releasing then hides the
		// sensors.
		Souris("move", new Vector3(63f, 0f, 20f));
		Assert.Equal(60f, m[1].transform.position.x, 3);
		Souris("up", new Vector3(63f, 0f, 20f));
		Assert.False(m[2].GetComponentInChildren<capteurSnap>(true).gameObject.activeSelf);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void TournerParPasDe15Degres()
	{
		Inserer(0, 1);
		objet[] m = Modules3D();
		Souris("down", new Vector3(-15f, 0f, -20f));
		Souris("up", new Vector3(15f, 0f, 35f));
		Commandes("click BoutonRotation");
		Assert.True(Trouver("PictoRotation").activeSelf);
		// The rotation pictograms sit at the screen position of the group centre, midway between z
		// 0 and z 30.
		Assert.Equal(Camera.main.WorldToScreenPoint(new Vector3(0f, 0f, 15f)).y, Trouver("ParentPictos").transform.position.y, 3);
		Souris("down", m[1].transform.position);
		// A 12-pixel move leaves the angle at zero, while 20 pixels gives one 15° step.
		Souris("move", m[1].transform.position, 12f, 0f);
		Assert.Equal(0f, m[0].transform.eulerAngles.y);
		Souris("move", m[1].transform.position, 20f, 0f);
		Souris("up", m[1].transform.position, 20f, 0f);
		Assert.Equal(15f, m[0].transform.eulerAngles.y, 2);
		// The group turns about its centre (0, 0, 15), so m[0], 15 units behind it, ends at x =
		// -15 · sin 15° ≈ -3.882.
		Assert.Equal(-15f * Mathf.Sin(15f * Mathf.Deg2Rad), m[0].transform.position.x, 3);
	}

	[Fact]
	public void FlechesDuSol()
	{
		Vector3 fleche = Trouver("FlecheLargeur").transform.position;
		Souris("down", fleche);
		// A 20-pixel drag of the width arrow is expected to set the width to 12, and the dimension
		// labels stay visible.
		Souris("move", fleche, 20f, 0f);
		Souris("up", fleche, 20f, 0f);
		Assert.Equal(12f, Trouver("Sol").transform.localScale.x, 3);
		Assert.True(Trouver("ConteneurDimensions").activeSelf);

		fleche = Trouver("FlecheLongueur").transform.position;
		Souris("down", fleche);
		// The length arrow moves twice, by 20 and then by 80 pixels, and the final length is
		// expected to be 8.
		Souris("move", fleche, 0f, 20f);
		Souris("move", fleche, 0f, 80f);
		Souris("up", fleche, 0f, 80f);
		Assert.Equal(8f, Trouver("Sol").transform.localScale.z, 3);
	}

	[Fact]
	public void GlisserApercuMenuRondEtMenuContextuel()
	{
		// Holding the preview without moving the mouse leaves the model's rotation unchanged; only
		// onDrag after a pointer move turns it.
		Commandes("click ToggleChoix-2-2", "call ZoneDragDemo3D dragObjetDemo3D.onButtonDown", "wait 0.1");
		Transform modele = Trouver("PivotDemo3D").transform.GetChild(1);
		string avant = modele.rotation.ToString();
		Commandes("wait 0.1");
		Assert.Equal(avant, modele.rotation.ToString());
		Commandes("mouse move 600 300", "call ZoneDragDemo3D dragObjetDemo3D.onDrag");
		Assert.NotEqual(avant, modele.rotation.ToString());
		Commandes("call ZoneDragDemo3D dragObjetDemo3D.onButtonUp", "click ToggleChoix-2-2");

		// The round menu follows the pointer exactly, while dragging the contextual menu is
		// expected to place it 60 pixels below the pointer, at (100, 60).
		Commandes("mouse move 100 120", "call PoigneeMenuRond dragRond.OnDrag");
		Assert.Equal(new Vector3(100f, 120f, 0f), Trouver("MenuRond").transform.position);
		Commandes("call MenuContextuel mouvementContextuel.onDrag");
		Assert.Equal(new Vector3(100f, 60f, 0f), Trouver("MenuContextuel").transform.position);
		// After the pointer enters the handle, a double click is expected to play the hide
		// animation and shrink the menu. A second double click plays the show animation and
		// restores unit scale.
		Commandes("call PoigneeMenuRond dragRond.OnPointerEnter", "mouse down 100 120", "mouse up 100 120", "mouse down 100 120", "mouse up 100 120");
		Assert.Equal("AnimationMasquer", Trouver<Animation>("MenuRond").playedClip);
		Assert.True(Trouver("MenuRond").transform.localScale.x < 1f);
		Commandes("mouse down 100 120", "mouse up 100 120", "mouse down 100 120", "mouse up 100 120");
		Assert.Equal("AnimationAfficher", Trouver<Animation>("MenuRond").playedClip);
		Assert.Equal(Vector3.one, Trouver("MenuRond").transform.localScale);
	}
}
