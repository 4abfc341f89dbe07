/*
 * Sizes the floor (sol) in one of two modes chosen by scriptGlobal.bTerrainLibre. In manual mode,
 * lanceRedimX or lanceRedimZ starts a drag from one of two arrows, and Update grows the scale each
 * frame from the mouse movement; the two input fields can also set a size directly. In free mode,
 * Update recomputes the floor every frame so it encloses the safety zones of every placed module.
 * Every path ends in modifCotesTerrain, which applies the scale to the floor, outline, grid,
 * arrows, 1 m marker and text fields. The code treats one unit of scale as 10 world units.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sol : MonoBehaviour {

	public bool				bRedimX;
	public bool				bRedimZ;
	public Transform		flecheLargeur;
	public Transform		flecheLongueur;
	public Transform		sol;
	public MeshRenderer		grille;
	public Transform		outlineSol;
	public InputField		inputLargeur;
	public InputField		inputLongueur;
	public Global			scriptGlobal;
	public Transform		conteneurModules3D;
	public Transform		tCote1m;

	private Vector2			posSourisPrec = Vector2.zero;
	private Vector2			posSourisNext = Vector2.zero;
	/// <summary>
	/// Lower limit for the X and Z scale. Dragging, typing and the automatic fit all enforce it.
	/// </summary>
	private float			minLargeurHauteur = 3.0f;

	void Start () 
	{
	
	}
	
	void Update () 
	{
		if( !scriptGlobal.bTerrainLibre )
		{
			if( bRedimX )
			{
				posSourisNext			= Input.mousePosition;
				Vector2 deltaSouris		= posSourisNext - posSourisPrec;
				// The pixel delta is rounded to hundredths and then scaled by 0.1. For example, a
				// 25-pixel move to the right adds 2.5 to the X scale.
				float deplacement		= Mathf.RoundToInt( deltaSouris.x * 100.0f ) / 100.0f;
				float vitesse			= 0.1f;
				deplacement				*= vitesse;

				Vector3 scaleSol		= sol.localScale;
				scaleSol.x				+= deplacement;

				// A step that would go below the minimum is dropped. The start position is still
				// advanced below, so that movement is used up rather than saved.
				if( scaleSol.x >= minLargeurHauteur )
				{
					scriptGlobal.dimTerrainX	= scaleSol.x;
					modifCotesTerrain( scaleSol );
				}
				posSourisPrec			= posSourisNext;
			}
			else if( bRedimZ )
			{
				posSourisNext			= Input.mousePosition;
				// Negated because screen Y grows upward, so dragging down lengthens the floor. The
				// Z size is stored in dimTerrainY.
				Vector2 deltaSouris		= -( posSourisNext - posSourisPrec );
				float deplacement		= Mathf.RoundToInt( deltaSouris.y * 100.0f ) / 100.0f;
				float vitesse			= 0.1f;
				deplacement				*= vitesse;

				Vector3 scaleSol		= sol.localScale;
				scaleSol.z				+= deplacement;

				if( scaleSol.z >= minLargeurHauteur )
				{
					scriptGlobal.dimTerrainY	= scaleSol.z;
					modifCotesTerrain( scaleSol );
				}
				posSourisPrec			= posSourisNext;
			}
		}
		else
		{
			calculeTerrain();
		}
	}


	private void calculeTerrain()
	{
		// The bounds start at 0, so the fitted box always contains the world origin. For example,
		// modules spanning x 20 to 40 give minX 0 and maxX 40.
		float maxX		= 0.0f;
		float maxZ		= 0.0f;
		float minX		= 0.0f;
		float minZ		= 0.0f;

		objet[] modules	= conteneurModules3D.GetComponentsInChildren<objet>();
		foreach( objet module in modules )
		{
			// Each module needs a zoneSecu child with a MeshRenderer; inactive children count. Its
			// world-space bounds are used.
			Bounds zone		= module.GetComponentInChildren<zoneSecu>( true ).GetComponent<MeshRenderer>().bounds;
			maxX			= Mathf.Max( maxX, zone.max.x );
			minX			= Mathf.Min( minX, zone.min.x );
			maxZ			= Mathf.Max( maxZ, zone.max.z );
			minZ			= Mathf.Min( minZ, zone.min.z );
		}

		// The world extent is divided by 10 to get a scale. If that is under 3, the axis is forced
		// to a 30-unit span centred on the origin (-15 to 15), ignoring the module extent on that
		// axis.
		if( ( maxX - minX ) / 10.0f < minLargeurHauteur )
		{
			maxX		= minLargeurHauteur * 10.0f / 2.0f;
			minX		= -minLargeurHauteur * 10.0f / 2.0f;
		}
		if( ( maxZ - minZ ) / 10.0f < minLargeurHauteur )
		{
			maxZ		= minLargeurHauteur * 10.0f / 2.0f;
			minZ		= -minLargeurHauteur * 10.0f / 2.0f;
		}

		Vector3 posSol		= sol.position;
		posSol.x			= ( maxX + minX ) / 2.0f;
		posSol.z			= ( maxZ + minZ ) / 2.0f;

		// The scale is only computed here; modifCotesTerrain is what assigns it to the floor.
		Vector3 scaleSol	= sol.localScale;
		scaleSol.x			= ( maxX - minX ) / 10.0f;
		scaleSol.z			= ( maxZ - minZ ) / 10.0f;

		sol.position		= posSol;

		Vector3 posOutline	= outlineSol.position;
		posOutline.x		= posSol.x;
		posOutline.z		= posSol.z;
		outlineSol.position	= posOutline;

		Vector3 posGrille	= grille.transform.position;
		posGrille.x			= posSol.x;
		posGrille.z			= posSol.z;
		grille.transform.position	= posGrille;

		scriptGlobal.dimTerrainX	= scaleSol.x;
		scriptGlobal.dimTerrainY	= scaleSol.z;
		modifCotesTerrain( scaleSol );
	}


	/// <summary>
	/// Storing the current mouse position makes the first frame's delta zero. Calling with false
	/// stops the drag.
	/// </summary>
	public void lanceRedimX( bool bRedim )
	{
		posSourisPrec	= Input.mousePosition;
		bRedimX			= bRedim;
	}


	public void lanceRedimZ( bool bRedim )
	{
		posSourisPrec	= Input.mousePosition;
		bRedimZ			= bRedim;
	}


	/// <summary>
	/// Acts only when the mode changes. Leaving free mode moves the floor, outline and grid back to
	/// the origin on X and Z, keeping their Y, and enables the manual controls. Entering free mode
	/// disables those controls, and the next Update refits the floor.
	/// </summary>
	public void switchBTerrainLibre( bool bTerrainLibre )
	{
		if( bTerrainLibre != scriptGlobal.bTerrainLibre )
		{
			scriptGlobal.bTerrainLibre	= bTerrainLibre;

			if( !bTerrainLibre )
			{
				Vector3 posSol		= sol.position;
				posSol.x			= posSol.z = 0.0f;
				sol.position		= posSol;

				Vector3 posOutline	= outlineSol.position;
				posOutline.x		= posOutline.z = 0.0f;
				outlineSol.position	= posOutline;

				Vector3 posGrille	= grille.transform.position;
				posGrille.x			= posGrille.z = 0.0f;
				grille.transform.position	= posGrille;

				inputLargeur.interactable	= true;
				inputLongueur.interactable	= true;
				flecheLargeur.gameObject.SetActive( true );
				flecheLongueur.gameObject.SetActive( true );
			}
			else
			{
				inputLargeur.interactable	= false;
				inputLongueur.interactable	= false;
				flecheLargeur.gameObject.SetActive( false );
				flecheLongueur.gameObject.SetActive( false );
			}
		}
	}


	/// <summary>
	/// Empty text or a value under the minimum puts the current width back into the field. If
	/// TryParse fails, valeur is 0, so the same restore happens. The Y of the new scale is 1.
	/// </summary>
	public void changeLargeurPF( string largeur )
	{
		if( largeur != string.Empty )
		{
			float.TryParse( largeur, out float valeur );
			if( valeur >= minLargeurHauteur )
			{
				scriptGlobal.dimTerrainX	= valeur;
				Vector3 scaleSol			= new Vector3( scriptGlobal.dimTerrainX, 1.0f, scriptGlobal.dimTerrainY );
				modifCotesTerrain( scaleSol );
			}
			else
			{
				inputLargeur.text	= string.Empty + scriptGlobal.dimTerrainX;
			}
		}
		else
		{
			inputLargeur.text	= string.Empty + scriptGlobal.dimTerrainX;
		}
	}


	/// <summary>
	/// Same as the width handler, but for Z and dimTerrainY.
	/// </summary>
	public void changeLongueurPF( string longueur )
	{
		if( longueur != string.Empty )
		{
			float.TryParse( longueur, out float valeur );
			if( valeur >= minLargeurHauteur )
			{
				scriptGlobal.dimTerrainY	= valeur;
				Vector3 scaleSol			= new Vector3( scriptGlobal.dimTerrainX, 1.0f, scriptGlobal.dimTerrainY );
				modifCotesTerrain( scaleSol );
			}
			else
			{
				inputLongueur.text	= string.Empty + scriptGlobal.dimTerrainY;
			}
		}
		else
		{
			inputLongueur.text	= string.Empty + scriptGlobal.dimTerrainY;
		}
	}


	/// <summary>
	/// The single place where a size is applied to the scene. The fields show values rounded to
	/// hundredths, so 3.456 becomes "3.46". The two header labels are looked up by name on every
	/// call.
	/// </summary>
	public void modifCotesTerrain( Vector3 scaleSol )
	{
		inputLargeur.text		= string.Empty + ( Mathf.Round( scaleSol.x * 100.0f ) / 100.0f );
		inputLongueur.text		= string.Empty + ( Mathf.Round( scaleSol.z * 100.0f ) / 100.0f );

		GameObject.Find( "CartoucheLongueurPF" ).GetComponent<Text>().text	= inputLongueur.text + " m";
		GameObject.Find( "CartoucheLargeurPF" ).GetComponent<Text>().text	= inputLargeur.text + " m";

		sol.localScale			= scaleSol;
		// The floor texture repeats once per 2 scale units.
		sol.GetComponent<MeshRenderer>().material.mainTextureScale	= new Vector2( scaleSol.x / 2.0f, scaleSol.z / 2.0f );

		Vector3 scaleOutline	= scaleSol;
		// The outline is 0.2 scale units larger than the floor on X and Z.
		scaleOutline.x			+= 0.2f;
		scaleOutline.z			+= 0.2f;
		outlineSol.localScale	= scaleOutline;

		Vector3 posFlecheLargeur	= flecheLargeur.position;
		Vector3 posFlecheLongueur	= flecheLongueur.position;
		// Arrows sit 20 units past the edge, measured from the world origin. For example, an X
		// scale of 4 puts the edge at 20 and the width arrow at 40. The length arrow is on the -Z
		// side.
		posFlecheLargeur.x			= scaleSol.x / 2.0f * 10.0f + 20.0f;
		posFlecheLongueur.z			= -( scaleSol.z / 2.0f ) * 10.0f - 20.0f;
		flecheLargeur.position		= posFlecheLargeur;
		flecheLongueur.position		= posFlecheLongueur;

		grille.transform.localScale		= scaleSol;
		// The grid texture repeats once per scale unit, read back from the scale just assigned.
		grille.material.mainTextureScale	= new Vector2( sol.localScale.x, sol.localScale.z );

		Vector3 posCote		= tCote1m.position;
		float demiLargeur	= scaleSol.x / 2.0f;
		float demiLongueur	= scaleSol.z / 2.0f;
		// Places the 1 m marker near the +X, +Z corner, 5.7 units inside each edge and offset by
		// the floor's position.
		posCote.x			= sol.position.x + demiLargeur * 10.0f - 5.7f;
		posCote.z			= sol.position.z + demiLongueur * 10.0f - 5.7f;
		tCote1m.position	= posCote;
	}
}
