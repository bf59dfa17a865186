/*
 * Runs the whole program through Program.Run, feeding typed answers from a reader and checking the
 * log it writes and the scene left active. The game server's address comes from the
 * GAME_SERVER_URL variable. ServeDataset points it at a local HttpListener that answers with a
 * fixed dataset, and ServerDown points it at an address the tests treat as unreachable. Each test
 * resets the host and registers the scenes in its constructor.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The start as the host runs it: Preloading reads the dataset from the game server, or prompts to
/// retry without it, and always goes on to Splash and then Splash's next scene.
/// </summary>
[Collection("Engine")]
public class StartTests : IDisposable
{
	readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	HttpListener server;

	public StartTests()
	{
		EngineHost.Reset();
		Application.persistentDataPath = dataFolder;
		Scenes.Register();
	}

	public void Dispose()
	{
		// The server is left running on its port: stopping it while a connection comes in can crash
		// the test process (in HttpListener's accept).
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		EngineHost.Reset();
		if (Directory.Exists(dataFolder)) Directory.Delete(dataFolder, true);
	}

	/// <summary>A game server that answers every request with the dataset.</summary>
	void ServeDataset(string datasetJson)
	{
		// Ports are tried upward from 18700. A failed Start sets server back to null, so the loop
		// moves on, and the variable is set only once a listener is running.
		for (int port = 18700; server == null; port++)
		{
			try
			{
				server = new HttpListener();
				server.Prefixes.Add("http://127.0.0.1:" + port + "/");
				server.Start();
				Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
			}
			catch (HttpListenerException) { server = null; }
		}
		var listener = server;
		new Thread(() =>
		{
			try
			{
				// Every request gets the same body, whatever its path. The loop ends only when
				// GetContext or the write throws, which the catch swallows, and the background
				// flag keeps the thread from holding the process open.
				while (true)
				{
					var context = listener.GetContext();
					byte[] body = Encoding.UTF8.GetBytes(datasetJson);
					context.Response.OutputStream.Write(body, 0, body.Length);
					context.Response.Close();
				}
			}
			catch (Exception) { }
		}) { IsBackground = true }.Start();
	}

	static void ServerDown()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:9");
	}

	static string Run(string answers)
	{
		var output = new StringWriter();
		Program.Run(new StringReader(answers), output, 3000);
		return output.ToString();
	}

	[Fact]
	public void WithTheServerUpTheDatasetIsReadThenSplashHandsOverToItsNextScene()
	{
		ServeDataset("{\"version\":\"1.0.0\",\"bundleInfoList\":[{\"name\":\"extra\",\"id\":1,\"version\":1,\"min_app_version\":\"1.0.0\",\"size\":10}]}");

		string output = Run("");

		Assert.Equal("1.0.0", GameBundleManager.downloadedGameBundleDataset.version);
		Assert.DoesNotContain("[message]", output);
		Assert.Contains("[scene] Splash", output);
		Assert.Equal("Title", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void WithTheServerDownTheRetryPromptShowsAndNoStillReachesSplash()
	{
		ServerDown();

		string output = Run("n\n");

		Assert.Contains("[message] Unable to connect to the server. Try again? (y/n)", output);
		// The typed answer is echoed into the log before Splash loads, which shows the prompt held
		// the start until it was answered.
		Assert.True(output.IndexOf("[answer] n") < output.IndexOf("[scene] Splash"));
		Assert.Equal("Title", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void AnsweringYesTriesTheDownloadAgain()
	{
		ServerDown();

		string output = Run("y\nn\n");

		int first = output.IndexOf("[message] Unable to connect");
		// A second prompt after the first shows that yes retried the download; the following n
		// then lets the start go on.
		Assert.True(first >= 0 && output.IndexOf("[message] Unable to connect", first + 1) > first);
		Assert.Contains("[scene] Splash", output);
	}

	[Fact]
	public void ADatasetForANewerAppPromptsForTheUpdateAndGoesOnWhenDeclined()
	{
		ServeDataset("{\"version\":\"1.2.0\",\"bundleInfoList\":[]}");

		string output = Run("n\n");

		Assert.Contains("[message] A new version of the game is available. Update now? (y/n)", output);
		Assert.Contains("[scene] Splash", output);
	}
}

/// <summary>
/// All three test classes share the host's static state and the server variable, so tests in this
/// collection run one at a time.
/// </summary>
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection { }
