using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

/// <summary>
/// The game played through the host with typed lines, from a fresh data folder, with the game
/// server down (its retry prompt declined).
/// </summary>
public abstract class HostTest : IDisposable
{
	readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	StringWriter output;

	/// <summary>The level's intro, once under way: its dialog skipped and its tutorial closed.</summary>
	protected static readonly string[] SkipIntro = { "ButtonSkip", "ButtonClose" };

	/// <summary>A level with neither an intro nor level objects: the course, the target and the droid.</summary>
	protected const int PlainLevel = 17;

	protected static readonly string[] ToLevel1 = new[] { "ButtonStoryMode", "ButtonPlay", "Level 1", "ButtonStart", "wait 45" }.Concat(SkipIntro).ToArray();

	protected HostTest()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:9");
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		EngineHost.Reset();
		LocalizationManager.Initialize();
		if (Directory.Exists(dataFolder)) Directory.Delete(dataFolder, true);
	}

	/// <summary>
	/// A start of the host (after the previous one quit), then the typed lines; what it printed. What
	/// a new process would not keep is cleared first.
	/// </summary>
	protected string Play(params string[] lines)
	{
		EngineHost.Quit();
		// The missions' and achievements' objects, kept in statics, are made again by a new process,
		// which starts logged out of Facebook.
		MissionManager.ClearMissionObjects();
		RuntimeHelpers.RunClassConstructor(typeof(AchievementManager).TypeHandle);
		Facebook.Unity.FB.LogOut();
		EngineHost.Reset();
		// The game's random choices (an enemy's attack, where loot lands) the same in every run.
		UnityEngine.Random.InitState(1);
		Application.persistentDataPath = dataFolder;
		typeof(GameModesPanelController).GetField("selectedGameMode", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		LevelListController.lastSelectedLevel = null;
		var bundles = typeof(GameBundleManager);
		bundles.GetProperty("downloadedGameBundleDataset").SetValue(null, null);
		((System.Collections.IDictionary)bundles.GetField("bundleLookup", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		((System.Collections.IList)bundles.GetField("cachedBundleInfoList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		typeof(AdvertisementSceneController).GetField("AdsViewedLastTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		foreach (var field in typeof(PopUpMessageLoader).GetFields(BindingFlags.NonPublic | BindingFlags.Static)) if (!field.IsLiteral) field.SetValue(null, null);
		typeof(PosterObjectManager).GetField("posterAdInfoTable", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Scenes.Register();
		var achievements = typeof(AchievementManager);
		achievements.GetMethod("CreateAchievementObjects", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += achievements.GetMethod("OnSceneLoaded", BindingFlags.NonPublic | BindingFlags.Static)
			.CreateDelegate<UnityEngine.Events.UnityAction<UnityEngine.SceneManagement.Scene, UnityEngine.SceneManagement.LoadSceneMode>>();
		output = new StringWriter();
		Program.Run(new StringReader("n\n" + string.Join("\n", lines) + "\n"), output, 3000);
		return output.ToString();
	}

	/// <summary>More typed lines, going on from where the game waits; what they printed.</summary>
	protected string Type(params string[] lines)
	{
		int start = output.ToString().Length;
		Program.Continue(new StringReader(string.Join("\n", lines) + "\n"), 3000);
		return output.ToString().Substring(start);
	}

	/// <summary>The typed lines from a fresh start to the given level under way, with the debug save.</summary>
	protected static string[] ToLevel(int level)
	{
		return new[] { "ButtonUnlock", "ButtonStoryMode", "ButtonPlay", "Level " + level, "ButtonStart", "wait 45" };
	}

	static readonly Lazy<string> server = new Lazy<string>(() =>
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string port = ((IPEndPoint)probe.LocalEndpoint).Port.ToString();
		probe.Stop();
		MethodInfo main = Assembly.Load("GameServer").GetType("Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
		new Thread(() => main.Invoke(null, new object[] { new[] { port } })) { IsBackground = true }.Start();
		for (int i = 0; i < 100; i++)
		{
			try { new TcpClient("127.0.0.1", int.Parse(port)).Dispose(); break; }
			catch (SocketException) { Thread.Sleep(50); }
		}
		return "http://127.0.0.1:" + port;
	});

	/// <summary>The game server's stand-in up (started once in this process) for the next starts.</summary>
	protected static void ServerUp()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Value);
	}

	protected static PlayerEntity Player(CharacterId id)
	{
		return Singleton<PlayerCharactersManager>.instance.GetPlayer(id);
	}

	protected static string[] Lines(params string[][] parts)
	{
		return parts.SelectMany(p => p).ToArray();
	}
}
