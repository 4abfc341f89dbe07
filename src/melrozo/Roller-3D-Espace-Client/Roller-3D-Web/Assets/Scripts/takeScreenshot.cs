/*
 * Captures the camera's view at twice the screen size and turns it into PNG bytes. TakeHiResShot
 * sets the flag and starts lancerScreen, which waits for the end of the frame, renders into an
 * offscreen texture, reads it back and encodes it. Admins get the file written to a Roller-3D
 * folder under My Documents. Others see a wait panel while uploadFichier posts the file and stores
 * the response text in savePHP.lastScreenshotURL for popUpImage. Both paths finish by calling
 * screenshot.screen to restore the interface.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
public class takeScreenshot : MonoBehaviour
{
    private bool takeHiResShot = false;
    public screenshot scriptScreenshot;
    public int resWidth = 1920;
    public int resHeight = 1200;
    public CanvasGroup conteneurAlerte;
    public GameObject panneauWait;

    public string screenShotURL = "http://uploads.example/upload_file.php";

    /// <summary>
    /// Replaces any size set in the inspector with double the current screen size.
    /// </summary>
    void Start()
    {
        resWidth = Screen.width*2;
        resHeight = Screen.height*2;
    }

    /// <summary>
    /// Builds the name as path + CodePostal - international telephone -- day-month-year --a-- hours
    /// h minutes mn seconds s .png, from accueil fields and the current time. The path is empty for
    /// non-admins, so the upload gets a bare name; for admins the folder is created if it is
    /// missing.
    /// </summary>
    public static string ScreenShotName(int width, int height)
    {
        string sPath=string.Empty;
        if(Global.bAdmin){
            sPath=Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)+"/Roller-3D/";
            if (!System.IO.Directory.Exists(sPath))
            {
                System.IO.Directory.CreateDirectory(sPath);
            }
        }
        else{
            
            sPath = string.Empty;
        }
        return string.Format("{0}{1}-{2}{3}--{4}--a--{5}h{6}mn{7}s.png",
                             sPath,
                             accueil.CodePostal, accueil.international, accueil.telephone,
                             System.DateTime.Now.ToString("dd-MM-yyyy"),
            
                             System.DateTime.Now.ToString("HH"),
                             System.DateTime.Now.ToString("mm"),
            
                             System.DateTime.Now.ToString("ss"));
    }

    public void TakeHiResShot()
    {
        takeHiResShot = true;

        StartCoroutine(lancerScreen());

    }
    IEnumerator lancerScreen()
    {
        // Pixels are read only after the frame has finished rendering.
        yield return new WaitForEndOfFrame();
        if (takeHiResShot)
        {
            RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
            // ReadPixels copies from RenderTexture.active, so the target is made active before
            // reading, and both are reset afterwards so the camera draws to the screen again.
            GetComponent<Camera>().targetTexture = rt;

            Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);

            GetComponent<Camera>().Render();

            RenderTexture.active = rt;
            screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);

            GetComponent<Camera>().targetTexture = null;
            RenderTexture.active = null;
            Destroy(rt);

            byte[] bytes = screenShot.EncodeToPNG();
            Destroy(screenShot);
            string filename = ScreenShotName(resWidth, resHeight);

            if(Global.bAdmin){
                enregistreImage(bytes, filename);
            }else{
                conteneurAlerte.alpha = 1;
                conteneurAlerte.interactable=true;
                conteneurAlerte.blocksRaycasts = true;
                panneauWait.SetActive(true);
                StartCoroutine(uploadFichier(bytes, filename));
            }
            

        }
    }
    IEnumerator uploadFichier(byte[] bytes, string filename)
    {
        Debug.Log("ENVOI SCREENSHOT");
        WWWForm form = new WWWForm();
        form.AddField("action", "Upload Image");


        // and set the file for sending
        form.AddBinaryData("fileUpload", bytes, filename, "image/png");

        WWW wscreen = new WWW(screenShotURL, form);


        yield return (wscreen);

        // On failure the stored address is cleared, so popUpImage does not reopen an earlier one.
        if (wscreen.error != null)
        {
            print(wscreen.error);
            savePHP.lastScreenshotURL = string.Empty;
        }
        else
        {
            print("Finished Uploading Screenshot to" + wscreen.text);
            savePHP.lastScreenshotURL = wscreen.text;
        }
        wscreen.Dispose();

        Debug.Log(String.Format("Took screenshot to: {0}", filename));
        // Whatever the result, the flag is cleared, the wait overlay is hidden and the interface
        // is restored.
        takeHiResShot = false;

        conteneurAlerte.alpha=0;
        conteneurAlerte.interactable=false;
        conteneurAlerte.blocksRaycasts = false;
        panneauWait.SetActive(false);

        scriptScreenshot.screen ();
    }
    /// <summary>
    /// Writes to the full path from ScreenShotName, and only for admins.
    /// </summary>
    void enregistreImage(byte[] bytes,string filename){

        if(Global.bAdmin){
            System.IO.File.WriteAllBytes(filename, bytes);

            Debug.Log(String.Format("Took screenshot to-: {0}", filename));
            takeHiResShot = false;
            scriptScreenshot.screen();
        }
    }
    public void popUpImage(){

        
        Application.OpenURL (savePHP.lastScreenshotURL);
    }
}
