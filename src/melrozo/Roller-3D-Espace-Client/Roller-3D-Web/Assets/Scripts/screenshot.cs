/*
 * Switches the interface between capture and normal display. takeScreenshot hides the header and
 * panels, sets a white background, shows the cartouche and asks the main camera's takeScreenshot
 * component for a high-resolution shot. That component calls screen once it is done. screen
 * restores the interface and background, opens the alerts panel and shows the admin alert, or the
 * web player alert with the email field focused.
 */
using UnityEngine;
using UnityEngine.UI;


public class screenshot : MonoBehaviour {
    public CaptureAndSave gestionScreenshot;
    public GameObject canvaHeader;
    public GameObject canvaFooter;
    public CanvasGroup canvaPanneaux;
    public CanvasGroup canvaCartouche;
    public CanvasGroup PanneauAlertes;
    public GameObject AlerteScreen;
    public GameObject AlerteScreenWebPlayer;
    public InputField inputEmail;
    public GameObject boutonFull;
    public GameObject boutonScreen;
    public Global scriptGlobal;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}


    public void takeScreenshot()
    {
		canvaHeader.SetActive(false);

		canvaPanneaux.alpha = 0;

        Camera.main.backgroundColor = new Color(1f, 1f, 1f);

        canvaCartouche.transform.parent.GetComponent<Canvas>().worldCamera = Camera.main;

        canvaCartouche.alpha = 1;

        Camera.main.GetComponent<takeScreenshot>().TakeHiResShot();

    }

    public void screen()
    {
        canvaHeader.SetActive(true);

		canvaPanneaux.alpha = 1;
        canvaCartouche.alpha = 0;

        PanneauAlertes.alpha = 1;
        PanneauAlertes.interactable = true;
        PanneauAlertes.blocksRaycasts = true;

        Camera.main.backgroundColor = new Color(115f / 255f, 175f / 255f, 213f / 255f);
        
        if (Global.bAdmin)
        {
            AlerteScreen.SetActive(true);
        }
        else
        {
            AlerteScreenWebPlayer.SetActive(true);
            inputEmail.Select();
        }
    }

    /// <summary>
    /// Opens the address kept from the last upload.
    /// </summary>
    public void popUpImage()
    {
        Camera.main.GetComponent<takeScreenshot>().popUpImage();
    }
}
