// Stand-in for the game's own servers (not the real ones): game-profile-api.example keeps each
// player's stars per level, level-stats-api.example keeps one row per level played. Requests come
// through a proxy with the full URL; the Host tells the two apart. Everything lives in memory.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

public static class GameServer
{
	public const int WORLDS = 4;
	public const int LEVELS = 20;

	/// <summary>Stars per (game, udid): [world - 1][level - 1].</summary>
	public static readonly ConcurrentDictionary<string, int[][]> profiles = new ConcurrentDictionary<string, int[][]>();
	public static readonly ConcurrentQueue<string> levelStats = new ConcurrentQueue<string>();

	public static void Main(string[] args)
	{
		Build(args).Run();
	}

	public static WebApplication Build(string[] args)
	{
		WebApplication app = WebApplication.CreateBuilder(args).Build();
		app.Run(answer);
		return app;
	}

	private static Task answer(HttpContext _context)
	{
		HttpRequest request = _context.Request;
		string[] path = request.Path.Value.Trim('/').Split('/');
		if (request.Method != "GET") return notFound(_context);

		if (request.Host.Host == "level-stats-api.example" && request.Path == "/update")
		{
			string row = "";
			foreach (string field in new string[] { "game", "world", "level", "star", "time", "state", "udid" })
				row += field + "=" + request.Query[field] + " ";
			levelStats.Enqueue(row.Trim());
			Console.WriteLine("level stat: " + row.Trim());
			return _context.Response.WriteAsync("{\"code\":200}");
		}
		if (request.Host.Host == "game-profile-api.example" && path.Length >= 2)
		{
			string key = path[0] + "/" + request.Query["udid"];
			if (path.Length == 2 && path[1] == "profile")
			{
				int[][] stars;
				if (!profiles.TryGetValue(key, out stars)) return _context.Response.WriteAsync("{\"code\":401}");
				string body = "{\"code\":200";
				for (int w = 0; w < WORLDS; w++)
					body += ",\"world" + (w + 1) + "\":\"" + string.Join(",", stars[w]) + "\"";
				return _context.Response.WriteAsync(body + "}");
			}
			if (path.Length == 3 && path[1] == "update" && path[2] == "profile")
			{
				string[] update = ("" + request.Query["update"]).Split(',');
				int world, level, nbStar;
				if (update.Length != 3 || !int.TryParse(update[0], out world) || !int.TryParse(update[1], out level) || !int.TryParse(update[2], out nbStar)
				    || world < 1 || world > WORLDS || level < 1 || level > LEVELS)
					return notFound(_context);
				int[][] stars = profiles.GetOrAdd(key, _ => newProfile());
				stars[world - 1][level - 1] = nbStar;
				return _context.Response.WriteAsync("{\"code\":200}");
			}
		}
		return notFound(_context);
	}

	private static int[][] newProfile()
	{
		int[][] stars = new int[WORLDS][];
		for (int w = 0; w < WORLDS; w++) stars[w] = new int[LEVELS];
		return stars;
	}

	private static Task notFound(HttpContext _context)
	{
		_context.Response.StatusCode = 404;
		return Task.CompletedTask;
	}
}
