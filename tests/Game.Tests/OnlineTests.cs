/*
 * Each test starts the game through the host with ServerUp making the game server reachable, or
 * without it for the failure cases. It follows the game bundles through the Preloading prompt, the
 * GameUpdate screen and a level's own download prompt, checking progress, installed state and
 * which scene loads. The cloud-save tests write through the Google Play Games saved game and read
 * it back, and the notification test inspects the scheduled list. WebRequestTests drive the
 * request and download helpers on a runner's coroutines against a file URL that does not exist.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The online services through the host with the game server's stand-in up: the game bundles that
/// Preloading and the GameUpdate scene download, and the levels they hold.
/// </summary>
[Collection("Engine")]
public class OnlineTests : HostTest
{
	[Fact]
	public void TheSecondStartPromptsForTheBundlesAndDownloadsThemWithProgress()
	{
		ServerUp();
		// The first start shows no prompt, and only the second start offers the bundles.
		Assert.DoesNotContain("New content is available", Play());

		string printed = Play("ButtonAccept");
		Assert.Contains("[view] AssetBundleDownloadPanel: New content is available (8.0 MB,", printed);
		// Progress while downloading must show a two-digit percentage from 10 to 99.
		Assert.Matches(@"\[screen\] Preloading: Extra levels \| [1-9][0-9]% \[ButtonCancel\]", printed);
		// The waits cover both bundles in turn. ButtonDone then continues to the Title.
		printed = Type("wait 15", "wait 60", "ButtonDone");
		Assert.Contains("[screen] Preloading: New characters |", printed);
		Assert.Contains("[scene] Title", printed);

		// A start after that loads both from the cache and prompts no more.
		printed = Play();
		Assert.DoesNotContain("[view] AssetBundleDownloadPanel", printed);
		// A later start loads the bundles from the cache without a prompt, and level 31's scene
		// bundle is loaded.
		Assert.True(GameBundleManager.IsSceneBundleLoaded("Level_31"));
	}

	[Fact]
	public void TheUpdateScreenListsBothBundlesAndOneDownloadedHoldsALevelThatThenLoads()
	{
		ServerUp();
		string printed = Play("ButtonDownload");
		Assert.Contains("[scene] GameUpdate", printed);
		// Both bundles appear with their sizes, and their sizes add up to the 8.0 MB of the full
		// offer.
		Assert.Contains("[screen] GameUpdate: Extra levels | Ten new levels to play. | First release of the extra levels. | Extra levels | 5.0 MB | download | New characters | 3.0 MB | download [ButtonDownload, ButtonDownloadAll, ButtonBack, Bundle Extra levels, Bundle New characters]", printed);

		printed = Type("ButtonDownload", "ButtonAccept");
		Assert.Contains("Download Extra levels (5.0 MB)? [ButtonAccept, ButtonDecline]", printed);
		Assert.Matches(@"\[screen\] GameUpdate: Extra levels \| [1-9][0-9]% \|", printed);
		printed = Type("wait 30", "ButtonDone");
		// Once the first bundle is installed, only the second offers a download, and
		// ButtonDownload drops out of the buttons.
		Assert.Contains("| Extra levels | installed | New characters | 3.0 MB | download [ButtonDownloadAll, ButtonBack,", printed);

		// The level's download prompt does not show: its scene is built from the loaded bundle.
		printed = Type(Lines(new[] { "ButtonBack" }, ToLevel(41)));
		Assert.DoesNotContain("This level needs a download", printed);
		Assert.Contains("[scene] GadgetLevel_DashGear", printed);
	}

	[Fact]
	public void ADownloadThatFailsOffersARetryThatThenCompletesAll()
	{
		ServerUp();
		Play("ButtonDownload");
		// The server address is changed after the update screen has listed the bundles, so the
		// list shows but the download that follows fails.
		System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:9");
		string printed = Type("ButtonDownloadAll", "ButtonAccept", "wait 60");
		Assert.Contains("Download all updates (8.0 MB)? [ButtonAccept, ButtonDecline]", printed);
		Assert.Contains("[screen] GameUpdate: The download failed. | ", printed);
		Assert.Contains("[ButtonRetry, ButtonCancel, ", printed);

		ServerUp();
		// With the server reachable again, Retry downloads both bundles.
		printed = Type("ButtonRetry", "wait 120", "ButtonDone");
		Assert.Contains("| Extra levels | installed | New characters | installed [ButtonBack,", printed);
	}

	[Fact]
	public void ALevelInABundleAsksForItsDownloadFirstAndThenLoads()
	{
		ServerUp();
		// Declining leaves the level unstarted. Starting again prompts again, and accepting
		// downloads the bundle and loads the level.
		string printed = Play(Lines(ToLevel(41), new[] { "ButtonDecline", "ButtonStart", "ButtonAccept", "wait 30", "ButtonDone" }));

		Assert.Contains("[view] AssetBundleDownloadPanel: This level needs a download (5.0 MB). Download now? [ButtonAccept, ButtonDecline]", printed);
		// The level's scene must load exactly once, after its download.
		Assert.Equal(1, printed.Split("[scene] GadgetLevel_DashGear").Length - 1);
		// The download's progress appears in the output before the scene loads.
		Assert.True(printed.IndexOf("Extra levels | 50%") < printed.IndexOf("[scene] GadgetLevel_DashGear"));
	}

	[Fact]
	public void ALevelStartedAfterADeclinedDownloadOnAnEarlierVisitStarts()
	{
		ServerUp();
		// After declining level 45's download, going back and choosing PlainLevel must start that
		// level and not the declined one.
		string printed = Play(Lines(ToLevel(45), new[] { "ButtonDecline", "ButtonClose", "ButtonBack", "ButtonPlay", "Level " + PlainLevel, "ButtonStart", "wait 45" }));
		Assert.Contains("This level needs a download (5.0 MB).", printed);
		// Level 17's scene, not the declined level's.
		Assert.Contains("[scene] Level_4\n", printed);
	}

	[Fact]
	public void WithTheServerDownTheUpdateScreenFailsAndALevelInABundleCannotLoad()
	{
		// Without ServerUp, the update screen cannot load its list and offers only reload and
		// back.
		string printed = Play(Lines(new[] { "ButtonDownload" }));
		Assert.Contains("[screen] GameUpdate: Unable to load the updates. [ButtonReload, ButtonBack]", printed);

		// Accepting the unavailable download sends the player to the GameUpdate scene instead of
		// loading the level.
		printed = Type(Lines(new[] { "ButtonBack" }, ToLevel(41), new[] { "ButtonAccept" }));
		Assert.Contains("[view] AssetBundleDownloadPanel: The download is not available now. Go to the game update? [ButtonAccept, ButtonDecline]", printed);
		Assert.DoesNotContain("[scene] GadgetLevel_DashGear", printed);
		Assert.Contains("[scene] GameUpdate", printed);
	}
}

/// <summary>Cloud save through Google Play Games' saved game, and the local notifications the game schedules.</summary>
[Collection("Engine")]
public class CloudSaveAndNotificationTests : HostTest
{
	[Fact]
	public void WithCloudSaveOnASaveIsPushedAndLoadedBackAfterTheLocalSaveIsDeleted()
	{
		// ButtonCloudSync turns cloud save on after the unlock, so there is progress to save.
		Play("ButtonUnlock", "ButtonSettings", "ButtonCloudSync");
		// The quit before the next start saves, and the save goes to the saved game.
		Play();
		string savedGame = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "GooglePlayGames", "Local Player", "SavedGames", "GameData.bin");
		Assert.True(System.IO.File.Exists(savedGame));

		// With the local save deleted, the next start can restore level progress only from the
		// saved game.
		System.IO.File.Delete(System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "GameData.dat"));
		// The cloud-sync panel waits 1 s before it loads.
		string printed = Play("ButtonStoryMode", "ButtonPlay", "wait 45");
		Assert.Contains("[view] LoadingView: 0% | Loading the saved game... []", printed);
		Assert.Contains("[screen] LevelSelection:", printed);
		Assert.Contains("page 1 levels: 1 3*, 2 3*", printed);
	}

	[Fact]
	public void WithCloudSaveOnASaveWhileSignedOutSignsInAndIsPushed()
	{
		Play("ButtonSettings", "ButtonCloudSync");
		string savedGame = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "GooglePlayGames", "Local Player", "SavedGames", "GameData.bin");
		Assert.False(System.IO.File.Exists(savedGame));
		// Signing out first makes the save have to sign in again before it can push the data.
		GooglePlayGames.PlayGamesPlatform.Instance.SignOut();

		GameDataManager.Save();

		Assert.True(System.IO.File.Exists(savedGame));
	}

	/// <summary>A restart with the save given and its mission slots empty: Title's mission manager starts with it.</summary>
	void StartMissionManager(int missionToken, System.DateTime refillEndTime)
	{
		// The mission token and refill time are set on the current save, and the mission records
		// are cleared. The next Play then starts Title's mission manager with free slots.
		GameDataManager.gameData.missionToken = missionToken;
		GameDataManager.gameData.missionTokenRefillEndTime = refillEndTime;
		GameDataManager.gameData.MissionRecords.Clear();
		Play();
	}

	[Fact]
	public void WithAFreeMissionSlotTheNewMissionNotificationIsScheduledForTheTokenRefillOnlyWhileItIsAhead()
	{
		var scheduled = Assets.SimpleAndroidNotifications.NotificationManager.scheduled;
		scheduled.Clear();
		Play();
		// A refill time already past schedules no notification.
		StartMissionManager(0, System.DateTime.Now.AddHours(-1));
		Assert.Empty(scheduled);

		Play();
		StartMissionManager(0, System.DateTime.Now.AddHours(2));
		var notification = Assert.Single(scheduled);
		Assert.Equal((int)NotificationId.NewMission, notification.Id);
		Assert.Equal("New mission", notification.Title);
		// A refill 2 hours ahead is scheduled with a delay of 119 to 120 minutes, allowing for the
		// time the start takes.
		Assert.InRange(notification.Delay.TotalMinutes, 119, 120);
	}
}

/// <summary>The web request and download helpers, on a request that fails (a file that is not there).</summary>
[Collection("Engine")]
public class WebRequestTests : System.IDisposable
{
	const string Missing = "file:///no-such-folder/request";
	/// <summary>
	/// Each test instance gets its own temporary data folder, which Dispose deletes.
	/// </summary>
	readonly string dataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
	readonly MonoBehaviour runner;

	public WebRequestTests()
	{
		EngineHost.Reset();
		Application.persistentDataPath = dataFolder;
		// The TextureDownloader serves only as a MonoBehaviour to run the helpers' coroutines.
		runner = new GameObject("Runner").AddComponent<TextureDownloader>();
	}

	public void Dispose()
	{
		EngineHost.Reset();
		if (System.IO.Directory.Exists(dataFolder)) System.IO.Directory.Delete(dataFolder, true);
	}

	/// <summary>Frames until the condition holds, each once the downloads under way (on their own threads) have ended.</summary>
	static void Until(System.Func<bool> condition)
	{
		// Before each check, the loop spins until no download is under way, then sleeps a
		// millisecond, so results coming from other threads have landed before condition is read.
		SceneKit.FramesUntil(() => { System.Threading.SpinWait.SpinUntil(() => !EngineHost.downloading); System.Threading.Thread.Sleep(1); return condition(); });
	}

	[Fact]
	public void AHandlerThatRetriesFromItsFailureGetsTheRetrysResultAndOneThatStopsGetsTheEvent()
	{
		var retried = new WebRequestHandler(Missing);
		int failures = 0;
		retried.RequestFailedEvent += error => failures++;
		// The third argument is a failure callback that starts the same handler again. Both the
		// first failure and the retry's failure raise RequestFailedEvent, so the count reaches 2.
		runner.StartCoroutine(retried.Start(null, null, error => runner.StartCoroutine(retried.Start(null))));
		Until(() => failures == 2);

		var stopped = new WebRequestHandler(Missing);
		string failed = null;
		stopped.RequestFailedEvent += error => failed = error;
		// The failure callback stops the handler, and the failure event must still reach its
		// subscriber.
		runner.StartCoroutine(stopped.Start(null, null, error => stopped.Stop()));
		Until(() => failed != null);
	}

	[Fact]
	public void ASavedFileLoadedAfterAFailedDownloadHasNoError()
	{
		var task = new DataDownloadTask();
		runner.StartCoroutine(task.DownloadAndSaveData(Missing, "Downloads", "notes.txt", DataDownloadTask.DataType.Text));
		Until(() => task.isDone);
		Assert.NotNull(task.error);

		// The file is written where LoadSavedData is given the folder and name, under the data
		// folder set as persistentDataPath.
		System.IO.Directory.CreateDirectory(PathHelper.Combine(dataFolder, "Downloads"));
		System.IO.File.WriteAllText(PathHelper.Combine(dataFolder, "Downloads/notes.txt"), "saved");
		runner.StartCoroutine(task.LoadSavedData("Downloads", "notes.txt", DataDownloadTask.DataType.Text, 0, 0));

		// The check follows StartCoroutine at once, so the load must set the text and clear the
		// failed download's error before its first yield.
		Assert.Equal(("saved", null), (task.text, task.error));
	}
}
