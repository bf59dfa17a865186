using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The arena mode and the Hari Raya special through the host: their locks on the Title, the arena's
/// entrance fee, rounds and result, the Hari Raya level's green packets, LEDs and ending rewards.
/// </summary>
[Collection("Engine")]
public class ArenaTests : HostTest
{
	static readonly string[] ToHariRaya = { "ButtonUnlock", "ButtonHariRaya", "wait 45" };

	[Fact]
	public void TheHariRayaModeIsLockedBeforeItsLevelItsPacketsAreCountedAndItsEndingPaysAndGoesToLevelSelection()
	{
		string printed = Play(Lines(new[] { "ButtonHariRaya", "" }, ToHariRaya, new[] { "right 100" }));
		Assert.Contains("[message] Clear level " + LevelScene.HariRayaTargetLevel + " to unlock the Hari Raya special.", printed);
		Assert.Contains("[scene] HariRayaLevel", printed);
		Assert.Contains("| 2/3 [", printed);
		Assert.All(Object.FindObjectsOfType<RayaLED>(), led => Assert.True(led.isOn));

		printed = Type("right 200", "wait 100");
		Assert.Contains("[view] RewardPanel: " + LevelScene.StandardReward + " CR", printed);
		Assert.Contains("[scene] LevelSelection", printed);
		Assert.Equal(99999 + LevelScene.StandardReward, GameDataManager.gameData.currency);
	}

	[Fact]
	public void AllTheGreenPacketsGiveTheRayaCostumeOnceThenTheAlternativeReward()
	{
		// Ali takes the two packets in his row, Comot the one in his and reaches the ending.
		string[] allPackets = { "right 100", "switch", "switch", "right 300", "wait 100" };
		string printed = Play(Lines(ToHariRaya, allPackets));
		Assert.Contains("[view] RewardPanel: <size=30>Obtained</size> Raya Costume", printed);
		Assert.True(GameDataManager.gameData.playerInventory.ContainsItem(LevelScene.GreenPacketReward));
		Assert.Equal(99999, GameDataManager.gameData.currency);

		printed = Type(Lines(new[] { "ButtonBack", "ButtonHariRaya", "wait 45" }, allPackets));
		Assert.Contains("[view] RewardPanel: " + LevelScene.AlternativeGreenPacketReward + " CR", printed);
		Assert.Equal(99999 + LevelScene.AlternativeGreenPacketReward, GameDataManager.gameData.currency);
	}
}
