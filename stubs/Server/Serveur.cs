// Stand-in for the company's PHP web server: the pages that savePHP and takeScreenshot call, with the projects
// kept in memory. No SMS or mail gateway can be had: SMS and mails are printed on standard output.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

public static class Serveur
{
	class Projet
	{
		public int id;
		public string telephone, cp, ville, code, modules = string.Empty;
		public string dimX = "10", dimY = "10", libre = "0", nbSave = "0";
	}

	public static WebApplication Creer(string[] args)
	{
		WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
		builder.Logging.ClearProviders();
		WebApplication app = builder.Build();
		List<Projet> projets = new List<Projet>();
		Dictionary<string, byte[]> fichiers = new Dictionary<string, byte[]>();

		Projet parId(IFormCollection f) => projets.FirstOrDefault(p => p.id.ToString() == f["id_projet"]);
		Projet parTelephone(IFormCollection f) => projets.LastOrDefault(p => p.telephone == f["telephone"] && p.cp == f["CP"] && (!f.ContainsKey("ville") || p.ville == f["ville"]));

		Page(app, projets, "saveProject2", f =>
		{
			Projet p = new Projet { id = projets.Count + 1, telephone = f["telephone"], cp = f["CP"], ville = f["ville"], code = NouveauCode(projets) };
			projets.Add(p);
			Sms(p);
			return p.id + "///false///" + p.code;
		});
		Page(app, projets, "renvoiCodeProject2", f => Sms(parTelephone(f)));
		Page(app, projets, "recoverCode2", f => Sms(parTelephone(f)));
		Page(app, projets, "testCode", f => projets.FirstOrDefault(p => p.code == f["code"])?.id.ToString() ?? "FAIL");
		Page(app, projets, "openProjet", f => parId(f) is Projet p ? p.ville + "/-/" + p.cp + "/-/" + p.telephone : "FAIL");
		Page(app, projets, "saveGlobales", f =>
		{
			Projet p = parId(f);
			if (p == null)
				return "FAIL";
			(p.dimX, p.dimY, p.libre, p.nbSave) = (f["dimTerrainX"], f["dimTerrainY"], f["bTerrainLibre"], f["nbSave"]);
			if (f.ContainsKey("cp"))
				(p.cp, p.ville) = (f["cp"], f["ville"]);
			return "OK";
		});
		Page(app, projets, "openGlobales", f => parId(f) is Projet p ? p.dimX + "/-/" + p.dimY + "/-/" + p.libre + "/-/" + p.nbSave : "FAIL");
		Page(app, projets, "saveModules", f =>
		{
			Projet p = parId(f);
			if (p == null)
				return "FAIL";
			string[] champs = { "indiceModule", "positionX", "positionY", "rotation", "bCarrenage" };
			p.modules = string.Concat(JsonDocument.Parse(f["Acc"].ToString()).RootElement.EnumerateArray()
				.Select(m => string.Join("/-/", champs.Select(c => m.GetProperty(c).GetRawText())) + "//--//"));
			return "OK";
		});
		Page(app, projets, "openModules", f => parId(f)?.modules ?? "FAIL");
		Page(app, projets, "sendEmail", f =>
		{
			if (!f["email"].ToString().Contains('@') || string.IsNullOrEmpty(f["imgURL"]))
				return "ERROR";
			Console.WriteLine("MAIL à " + f["email"] + " : votre projet Roller 3D à " + f["Ville"] + ", image " + f["imgURL"]);
			return "OK";
		});
		app.MapPost("/upload_file.php", async (HttpRequest r) =>
		{
			IFormFile fichier = (await r.ReadFormAsync()).Files["fileUpload"];
			if (fichier == null)
				return "FAIL";
			System.IO.MemoryStream flux = new System.IO.MemoryStream();
			await fichier.CopyToAsync(flux);
			lock (projets)
				fichiers[fichier.FileName] = flux.ToArray();
			return r.Scheme + "://" + r.Host + "/uploads/" + Uri.EscapeDataString(fichier.FileName);
		});
		app.MapGet("/uploads/{nom}", (string nom) => fichiers.TryGetValue(nom, out byte[] octets) ? Results.Bytes(octets, "image/png") : Results.NotFound());
		return app;
	}

	static void Page(WebApplication app, List<Projet> projets, string page, Func<IFormCollection, string> traitement)
	{
		app.MapPost("/" + page + ".php", async (HttpRequest r) =>
		{
			IFormCollection f = await r.ReadFormAsync();
			lock (projets)
				return traitement(f);
		});
	}

	static string NouveauCode(List<Projet> projets)
	{
		string code;
		do
			code = Random.Shared.Next(100000, 1000000).ToString();
		while (projets.Any(p => p.code == code));
		return code;
	}

	static string Sms(Projet p)
	{
		if (p == null)
			return "FAIL";
		Console.WriteLine("SMS au +" + p.telephone + " : votre code Roller 3D est " + p.code);
		return "OK";
	}
}
