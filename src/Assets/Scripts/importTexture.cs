/*
 * Lets an admin load a JPG or PNG from disk as a background image, with sliders for camera height
 * and field of view. bDejaAppliquee makes the same button toggle. When no image is loaded, it
 * opens the file browser and blocks the camera while the browser is open. When an image is loaded,
 * it replaces it with the pixelBleu sprite, hides the sliders and resets the camera. Users who are
 * not admins get an alert panel instead.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;
 
public class importTexture : MonoBehaviour
{  
	private Texture2D			matexture;
	public Image				monImageFond;
	public Sprite				pixelBleu;		
	public GameObject			texteImporter;
	public GameObject			texteEffacer;
	public Camera				cameraMain;
	public GameObject			cibleCamera;
	public Slider				sliderHauteur;
	public Slider				sliderFocale;
	public GameObject			panneauSliders;

	private bool				bDejaAppliquee;
	private Sprite 				monSprite;
	public Global 				scriptglobal;
	private bool				bActuAccessoireEffacable;
	public CanvasGroup			canvaAlertes;
	public GameObject			panneauAlerte;

	string message = string.Empty;
	float alpha = 1.0f;

	char pathChar = '/';

	void Start() 
	{
	
		// Only the Windows editor and player switch to a backslash separator.
		if(Application.platform == RuntimePlatform.WindowsEditor ||	 Application.platform == RuntimePlatform.WindowsPlayer) {
			pathChar = '\\';
			
		}
	
		// The close callback is registered only for admins, the only users who can open the
		// browser.
		if( Global.bAdmin )
			UniFileBrowser.use.SendWindowCloseMessage( FileWindowClosed );
	}
	

	/// <summary>
	/// Closing the browser resets the field of view to 45 and the height to 0, then unblocks the
	/// camera.
	/// </summary>
	void FileWindowClosed() {
		print ("File browser window was closed");

		bloquerCamera( false );
		bDejaAppliquee		= false;
		Camera.main.fieldOfView		= 45.0f;
		sliderHauteur.value		= 0.0f;
		sliderFocale.value		= 45.0f;
		
		changeHauteurCamera( 0.0f );
		bloquerCamera( false );
	}
			
	void Update() 
	{
	
	}


	public void openBrowser()
	{
		if( Global.bAdmin )
		{
			// Acts only while cameraMain is the main camera. The image is hidden first, so it
			// stays hidden if the file load fails.
			if( Camera.main == cameraMain )
			{
				monImageFond.enabled = false;

				if( bDejaAppliquee == false)
				{
					bloquerCamera( true );
					UniFileBrowser.use.OpenFileWindow( lancerLoadJPGPNG );
				}
				else
				{
					monSprite = pixelBleu;
					panneauSliders.SetActive( false );
					appliqueImageFond();
					texteImporter.SetActive(true);
					texteEffacer.SetActive(false);
					bDejaAppliquee = false;
					Camera.main.fieldOfView		= 45.0f;
					sliderHauteur.value		= 0.0f;
					sliderFocale.value		= 45.0f;

					changeHauteurCamera( 0.0f );
				}
			}
		}
		else
		{
			canvaAlertes.interactable		= true;
			canvaAlertes.blocksRaycasts		= true;
			canvaAlertes.alpha				= 1.0f;
			panneauAlerte.SetActive( true );
		}
	}


	public void lancerLoadJPGPNG( string filePath )
	{
		bloquerCamera( false );
		StartCoroutine(LoadJPGPNG(filePath));
	}


	IEnumerator LoadJPGPNG (string filePath) 
	{	
		bActuAccessoireEffacable = false;
		if (File.Exists(filePath))
		{
			WWW wwwImage = new WWW("file:///" + filePath);
			
			yield return wwwImage;

			// The previous texture is destroyed before it is replaced.
			if ( matexture != null )
				Destroy( matexture );
			matexture	= wwwImage.texture;
			wwwImage.Dispose();

			if ( matexture != null )
			{	
				bDejaAppliquee	= true;
				monImageFond.enabled = true;
			
				// The sprite covers the whole texture, with a centre pivot and 128 pixels per
				// unit.
				monSprite 	= Sprite.Create( matexture, new Rect( 0.0f, 0.0f, matexture.width, matexture.height ), new Vector2( 0.5f, 0.5f ), 128 );
				texteImporter.SetActive(false);
				texteEffacer.SetActive(true);

				panneauSliders.SetActive( true );
				appliqueImageFond();
			}
		}
	}


	private void appliqueImageFond()
	{
		monImageFond.sprite = monSprite;
	}


	public void changeHauteurCamera( float valeur )
	{
		Vector3 posCible			= cibleCamera.transform.position;
		Vector3 posCamera 			= cameraMain.transform.position;
		// The sum of the camera and target heights is kept. For example, camera 10 and target 0
		// with a value of 2 become camera 8 and target 2.
		float sauvHauteur			= posCamera.y + posCible.y - valeur;

		cameraMain.transform.position		= new Vector3( posCamera.x, sauvHauteur,  posCamera.z );

		cibleCamera.transform.position		= new Vector3( posCible.x, valeur, posCible.z );
	}


	public void bloquerCamera( bool bBloquer )
	{
		Global.bBloquerCamera	= bBloquer;
	}


	/// <summary>
	/// True after a successful load. False after clearing, or once the file browser has been
	/// opened.
	/// </summary>
	public bool isImagefondAffichee()
	{
		return monImageFond.enabled;
	}

}
