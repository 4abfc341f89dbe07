// Stand-in for the company's PHP web server: `dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080`.
Serveur.Creer(args).Run();
