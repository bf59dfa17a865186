/*
 * Builds the game server URLs for bundles, ads, pop-ups and leaderboards from two host constants.
 */
using UnityEngine;

public static class GameServerAPI
{
	private const string Host = "http://game-server.example";
	private const string BundleHost = "http://game-server.example";

	/// <summary>
	/// Appends the current tick count so that repeated requests for the same resource get distinct
	/// URLs.
	/// </summary>
	public static string DummyUrlParam { get { return "?p=" + System.Environment.TickCount; } }
	public static string GameBundleDatasetUrl { get { return Host + "/cache/" + ApplicationInfo.CurrentPlatform + "?p=" + System.Environment.TickCount; } }
	/// <summary>
	/// Bundle downloads use BundleHost and carry no tick-count parameter.
	/// </summary>
	public static string GetAssetBunldeDownloadUrl(int bundleId) { return BundleHost + "/cache/bundle/" + bundleId; }
	public static string GetPosterAdInfoListUrl() { return Host + "/ads_list" + DummyUrlParam; }
	public static string GetPopUpMessageInfoUrl() { return Host + "/api/promo_popup/3d" + DummyUrlParam; }

	public static string PostScoreUrl { get { return GameServerAPI.Host + "/api/1.0/leaderboard/postScores"; } }
	public static string GetScoresUrl { get { return GameServerAPI.Host + "/api/1.0/leaderboard/getScoresFriends"; } }

	/// <summary>
	/// These are format strings. Callers fill the numbered slots with string.Format in the order
	/// shown, for example the user id and then the arena id for top scores.
	/// </summary>
	public static string GetArenaScoresUrlFormat { get { return GameServerAPI.Host + "/api/1.0/arena/getTopScores?user_id={0}&arena_id={1}"; } }
	public static string PostArenaScoreUrlFormat { get { return GameServerAPI.Host + "/api/1.0/arena/postScores?user_id={0}&user_name={1}&character_id={2}&arena_id={3}&player_level={4}&score={5}"; } }            
}
