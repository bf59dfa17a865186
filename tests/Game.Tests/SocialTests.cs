/*
 * Runs the menus against an HTTP game server whose base address comes from GAME_SERVER_URL.
 * ServerUp brings the server up, and PostScore or a direct HttpClient call seeds it with other
 * users' scores. Play and Type drive the screens and return the printed view lines that the
 * asserts match. Seeded scores and the scores the game posts from a cleared level or arena run
 * appear together in the ranking lists, best first. The server-down test never calls ServerUp, so
 * its requests fail.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The online services through the host with the game server's stand-in up: Title's Facebook
/// ranking and the result's share, the arena ranking, the server's pop-up message and the levels'
/// posters.
/// </summary>
[Collection("Engine")]
public class SocialTests : HostTest
{
	[Fact]
	public void TheRankingAsksToLogInThenPostsTheClearedLevelsScoreAndListsTheServersScoresInOrderAndTheResultSharesIt()
	{
		ServerUp();
		PostScore("test-ana", "Ana", 700);
		PostScore("test-bo", "Bo", 9000);

		string printed = Play("ButtonRanking");
		Assert.Contains("[view] FacebookLoginPanel: Log in to Facebook to see your friends' scores. [ButtonLogin]", printed);

		var shared = new List<string>();
		// Only feed-share lines are collected. The handler is removed in finally so that later
		// tests don't add to this list.
		Action<LogType, string> log = (type, line) => { if (line.StartsWith("[facebook] feed share")) shared.Add(line); };
		Debug.LogMessageReceived += log;
		// The inputs log in, close the panel, clear level 1 by running right, share the result,
		// quit back to Title and open the ranking again.
		try { printed = Type(Lines(new[] { "ButtonLogin", "ButtonClose" }, ToLevel1, new[] { "right 200", "wait 60", "ButtonShare", "ButtonQuit", "ButtonBack", "ButtonRanking" })); }
		finally { Debug.LogMessageReceived -= log; }

		// Exactly one share was sent, and it carries the level's score of 6200.
		Assert.Equal(new[] { "[facebook] feed share: A new score Scored 6200 on level 1" }, shared);

		// The player's details, then the list, best first.
		Assert.Contains("No. 3 | Local Player | 0 | ", printed);
		// Before the level the local player is third with 0. Afterwards the 6200 places them
		// second, between 9000 and 700.
		Assert.Contains(" | 1 | Bo | 9000 | 2 | Ana | 700 | 3 | Local Player | 0 [", printed);
		Assert.Contains("No. 2 | Local Player | 6200 | ", printed);
		Assert.Contains(" | 1 | Bo | 9000 | 2 | Local Player | 6200 | 3 | Ana | 700 [", printed);
	}

	[Fact]
	public void WithTheServerDownTheRankingSaysItCouldNotLoad()
	{
		// With no server the request fails, so after the log-in the ranking shows 0% and the
		// failure text.
		string printed = Play("ButtonRanking", "ButtonLogin");

		Assert.Contains("| 0% | The ranking could not be loaded. [", printed);

		// Closed and opened again before the log-in, it still gets the answer.
		printed = Play("ButtonRanking", "ButtonClose", "ButtonRanking", "ButtonLogin");
		Assert.Contains("| 0% | The ranking could not be loaded. [", printed);
	}

	[Fact]
	public void TheArenaRankingAsksToLogInThenListsTheServersArenaScoresWithTheRunsScoreOnceItIsOver()
	{
		ServerUp();
		using (var client = new HttpClient())
		{
			// Seeds an arena score of 5000 for another user. EnsureSuccessStatusCode throws if the
			// server refuses it.
			client.PostAsync(Environment.GetEnvironmentVariable("GAME_SERVER_URL") + "/api/1.0/arena/postScores?user_id=test-cy&user_name=Cy&character_id=Ali&arena_id=HexZone&player_level=3&score=5000", new StringContent("")).Result.EnsureSuccessStatusCode();
		}

		string printed = Play("ButtonUnlock", "ButtonArenaMode", "toggle ToggleRanking");
		Assert.Contains("[view] ArenaRankingPanel: Log in to Facebook to see the arena's ranking. [ButtonLogin]", printed);
		printed = Type("ButtonLogin");
		Assert.Contains(" | 1 | Cy | 5000 [", printed);

		// Bakar walks off the floor with 3 crons; back on the Title the ranking has the run.
		printed = Type("ButtonNextCharacter", "ButtonEnter", "ButtonStart", "wait 90", "left 120", "ButtonGiveUp", "wait 60", "ButtonQuit", "n", "ButtonBack", "toggle ToggleRanking");
		// Bakar's run posts 30, which is listed second, below the seeded 5000, only after the run
		// has ended.
		Assert.Contains(" | 1 | Cy | 5000 | 2 | Local Player | 30 [", printed);
	}

	[Fact]
	public void TheServersPopUpMessageShowsItsButtonPaysItsCronsAndGoesToTheStore()
	{
		ServerUp();
		Play();
		// The events before it in Title's order: the game update's (played) and today's daily reward (claimed).
		PlayerPrefs.SetInt("ProceedGameUpdateEvent", 1);
		GameDataManager.gameData.lastDailyRewardClaimTime = DateTime.Now;

		string printed = Type("ButtonStoryMode", "ButtonPlay", "ButtonBack", "ButtonPlay", "ButtonBack");

		Assert.Contains("[view] PopUpMessageView: Visit the store [ButtonPopUp]", printed);
		// Showing the message pays its crons, so a new save that starts at 0 reads 50.
		Assert.Equal(50, GameDataManager.gameData.currency);
		Assert.Contains("[scene] Store", Type("ButtonPopUp"));
	}

	[Fact]
	public void ALevelsPostersShowTheServersPosterForTheLevel()
	{
		ServerUp();
		Play(Lines(ToLevel1, new[] { "wait 45" }));

		foreach (var poster in Object.FindObjectsOfType<PosterObject>())
		{
			// Every poster in level 1 gets the server's 32 by 16 texture, and the level has
			// exactly two posters.
			Assert.Equal((32, 16), (poster.contentRenderer.material.mainTexture.width, poster.contentRenderer.material.mainTexture.height));
		}
		Assert.Equal(2, Object.FindObjectsOfType<PosterObject>().Length);
	}

	[Fact]
	public void TwoLoadsOfAUsersPictureShareOneLiveTexture()
	{
		Play();
		// Logging in makes GetUserId return a user. Both loads are started before any frame runs,
		// yet both callbacks must get the same texture. The check uses Unity's != so that a
		// destroyed texture counts as null.
		FacebookGameServicesManager.Login();
		var pictures = new List<Texture2D>();
		// Two rows of the same user.
		FacebookGameServicesManager.LoadUserPicture(FacebookGameServicesManager.GetUserId(), pictures.Add);
		FacebookGameServicesManager.LoadUserPicture(FacebookGameServicesManager.GetUserId(), pictures.Add);
		EngineHost.RunFrames(5);

		Assert.Equal(2, pictures.Count);
		Assert.True(pictures[0] != null);
		Assert.Same(pictures[0], pictures[1]);
	}

	static void PostScore(string userId, string userName, int score)
	{
		using (var client = new HttpClient())
		{
			// The score is sent as form text under leaderboard 1. Result blocks until the reply
			// arrives, and EnsureSuccessStatusCode fails the test on an error status.
			var form = new FormUrlEncodedContent(new Dictionary<string, string> { { "user_id", userId }, { "user_name", userName }, { "scores", score.ToString() }, { "leaderboard_id", "1" } });
			client.PostAsync(Environment.GetEnvironmentVariable("GAME_SERVER_URL") + "/api/1.0/leaderboard/postScores", form).Result.EnsureSuccessStatusCode();
		}
	}
}
