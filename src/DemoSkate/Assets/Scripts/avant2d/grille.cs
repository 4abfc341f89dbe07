/*
 * Builds a flat square grid of line segments centred on the origin in the XZ plane and draws it in
 * 3D with Vectrosity. Start creates the line and must run before MakeGrid or hideGrid. hideGrid
 * only deactivates the line, and MakeGrid reactivates it and rebuilds every point.
 */
using UnityEngine;
using Vectrosity;

public class grille : MonoBehaviour {


	
	private VectorLine gridLine;
	private int altitude;
	private int gridPixels = 1;
	private int largeur = 500;
	private int longueur = 500;
	
	// Use this for initialization
	void Start () {
		
		gridLine = new VectorLine ("Grid", new Vector3[0], null, 1.0f);
		gridLine.color = new Color(0.7f,0.9f,0.7f);
		
		
		
		gridLine.rectTransform.anchoredPosition = new Vector3 (0.5f, altitude, 0.5f);
		
		//rend inutile le game object parent ayant pour but de rehausser le plan
		
		
		
		
		MakeGrid();
	}

	public void MakeGrid () {
		
		gridLine.active = true;
		
		int roundedPixels = Mathf.RoundToInt(gridPixels);
		
		// Each grid line takes two points, so with 500, 500 and a spacing of 1 this gives (500 +
		// 500) * 2 = 2000 points.
		int numberOfLines = ((largeur / roundedPixels) + (longueur / roundedPixels)) * 2;
		gridLine.Resize (numberOfLines);
		
		int i = 0;
		// With a width of 500 and a spacing of 1, x runs from -250 to 249, giving 500 lines
		// parallel to Z. The next loop runs z from 250 down to -249, giving lines parallel to X.
		for (int x = -largeur / 2; x < largeur / 2; x += roundedPixels) {
			gridLine.points3[i++] = new Vector3 (x, 0, -longueur / 2);
			gridLine.points3[i++] = new Vector3 (x, 0, longueur / 2);
		}
		for (int y = longueur / 2; y > -longueur / 2; y -= roundedPixels) {
			gridLine.points3[i++] = new Vector3 (-largeur / 2, 0, y);
			gridLine.points3[i++] = new Vector3 (largeur / 2, 0, y);
		}
		
		//draw
		
	gridLine.Draw3D ();
		
	}
	
	
	public void hideGrid () {
		gridLine.active = false;
	}

}
