/*
 * Drives the screenshot and background-image buttons through Hote commands and checks the scene,
 * the local test server and the disk. In the client version the capture is uploaded and can then
 * be mailed; in the staff version, set up by Administration, it is written as a PNG, and
 * background images come from the file window, which reads paths on standard input.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class CaptureTests : Jeu
{
	[Fact]
	public void CaptureEnvoyeeAuServeurPuisMailee()
	{
		accueil.ville = "Paris";
		Commandes("click BoutonScreenshot");
		// These are checked right after the click: during the capture the header is hidden and the
		// cartouche is shown for the main camera.
		Assert.False(Trouver("CanvasHeader").activeSelf);
		Assert.Equal(1f, Trouver<CanvasGroup>("Cartouche").alpha);
		Assert.Equal(Camera.main, Trouver<Canvas>("CanvasCartouche").worldCamera);
		// 0.05 s is 3 frames, enough for the upload to end and the header to come back.
		Commandes("wait 0.05");
		Assert.True(Trouver("CanvasHeader").activeSelf);
		Assert.True(Trouver("AlerteScreenWebPlayer").activeSelf);
		Assert.Equal(Trouver("InputEmail"), EventSystem.current.currentSelectedGameObject);
		Assert.StartsWith(Scene.url + "uploads/", savePHP.lastScreenshotURL);
		// Downloads the uploaded image back from the server to check its size.
		Texture2D image = new WWW(savePHP.lastScreenshotURL).texture;
		Assert.Equal((1920, 1200), (image.width, image.height));

		Commandes("set InputEmail client.example.org", "call InputEmail savePHP.majEmail client.example.org", "click BoutonEnvoyerMail");
		Assert.True(Trouver("PanelMailERROR").activeSelf);
		Assert.DoesNotContain("MAIL", sortie.ToString());
		Commandes("set InputEmail client@example.org", "call InputEmail savePHP.majEmail client@example.org", "click BoutonEnvoyerMail", "wait 0.02");
		Assert.True(Trouver("PanelMailOK").activeSelf);
		Assert.Contains("MAIL à client@example.org : votre projet Roller 3D à Paris, image " + savePHP.lastScreenshotURL, sortie.ToString());
		Commandes("click BoutonVoirImage");
		Assert.Contains("OpenURL " + savePHP.lastScreenshotURL, sortie.ToString());
	}

	[Fact]
	public void CaptureEnregistreeSurLeDisqueEnAdministration()
	{
		// HOME points at a fresh folder with a Documents folder in it, so the folder searched
		// below holds only this capture; finally restores HOME.
		string maison = Directory.CreateTempSubdirectory().FullName, avant = Environment.GetEnvironmentVariable("HOME");
		Directory.CreateDirectory(maison + "/Documents");
		Environment.SetEnvironmentVariable("HOME", maison);
		try
		{
			Administration();
			accueil.CodePostal = "75011";
			accueil.telephone = 612345678;
			Commandes("click BoutonScreenshot", "wait 0.02");
			string fichier = Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Roller-3D/").Single();
			// 75011 and 612345678 give 75011-33612345678--, then the date, --a-- and a time such
			// as 14h05mn09s.
			Assert.Matches(@"/75011-33612345678--\d\d-\d\d-\d{4}--a--\d\dh\d\dmn\d\ds\.png$", fichier);
			// These are the first four bytes of the PNG signature.
			Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(fichier).Take(4));
			Assert.True(Trouver("AlerteScreen").activeSelf);
		}
		finally
		{
			Environment.SetEnvironmentVariable("HOME", avant);
		}
	}

	[Fact]
	public void ImageDeFondRefuseeAuClient()
	{
		Commandes("click Toggle3D", "click BoutonImageFond");
		Assert.True(Trouver("PanneauAlerteFond").activeSelf);
		Assert.Equal(1f, Trouver<CanvasGroup>("CanvasAlertes").alpha);
		Assert.False(Trouver<Image>("ImageFond").enabled);
	}

	[Fact]
	public void ImageDeFondEnAdministration()
	{
		Administration();
		string chemin = Path.Combine(Directory.CreateTempSubdirectory().FullName, "fond.png");
		File.WriteAllBytes(chemin, new Texture2D(40, 30).EncodeToPNG());
		File.WriteAllText(chemin + ".txt", "pas une image");
		// The file window reads these answers in turn: a text file that is no image, the 40 by 30
		// PNG twice, then an empty line, which closes the window.
		Console.SetIn(new StringReader(chemin + ".txt\n" + chemin + "\n" + chemin + "\n\n"));
		Commandes("click Toggle3D", "click BoutonImageFond", "wait 0.02");
		Image fond = Trouver<Image>("ImageFond");
		Assert.False(fond.enabled);
		Commandes("click BoutonImageFond", "wait 0.02");
		Assert.True(fond.enabled);
		Texture2D premiere = fond.sprite.texture;
		Assert.Equal(new Rect(0f, 0f, 40f, 30f), fond.sprite.rect);
		Assert.True(Trouver("PanneauSliders").activeSelf);
		Assert.True(Trouver("TexteEffacer").activeSelf);

		// The target stays at 20 after two calls with 20, so the height is set, not added.
		Commandes("call SliderHauteur importTexture.changeHauteurCamera 20", "call SliderHauteur importTexture.changeHauteurCamera 20");
		Assert.Equal(60f, Trouver("Camera3D").transform.position.y, 3);
		Assert.Equal(20f, Trouver("CibleCamera").transform.position.y);
		Commandes("click BoutonImageFond");
		Assert.Equal(Composant<importTexture>().pixelBleu, fond.sprite);
		Assert.False(Trouver("PanneauSliders").activeSelf);
		Assert.Equal(80f, Trouver("Camera3D").transform.position.y, 3);
		Commandes("click BoutonImageFond", "wait 0.02", "click BoutonImageFond");
		// Unity's == is used here because a destroyed texture compares equal to null, which shows
		// the first image was destroyed once it was replaced.
		Assert.True(premiere == null);

		// Moved off 45 so the next click can be seen to bring it back.
		Trouver<Camera>("Camera3D").fieldOfView = 30f;
		Commandes("click BoutonImageFond");
		Assert.Equal(45f, Camera.main.fieldOfView);
		Assert.False(Global.bBloquerCamera);
	}
}
