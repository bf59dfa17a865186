using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The economy through the host: rewards granted and shown in the reward panel, the items in the
/// level's item menu, and, through the calls the code offers where it has no screen (no store), the
/// costumes' equipment and the HP upgrade.
/// </summary>
[Collection("Engine")]
public class EconomyTests : HostTest
{
	static readonly Reward Crons = new Reward { type = RewardType.Currency, amount = 100 };
	static readonly Reward HpRecovery = new Reward { type = RewardType.ConsumableItem, id = "InGameItem_HPRecovery", amount = 2 };
	static readonly Reward Ninja = new Reward { type = RewardType.Equipment, id = "costume_ninja", amount = 1 };

	static GameData Save => GameDataManager.gameData;

	[Fact]
	public void RewardsOfCronsAnItemAndACostumeAtALevelsEndReachTheSaveAndTheRewardPanelShowsEach()
	{
		Play(Lines(ToLevel1, new[] { "right 200", "wait 60" }));
		int currency = Save.currency;

		// As a level's ending event grants its reward: given, then shown.
		string printed = "";
		foreach (var reward in new[] { Crons, HpRecovery, Ninja })
		{
			RewardManager.GiveReward(reward);
			RewardPanelController.instance.Show(reward);
			printed += Type("wait 30", "ButtonOk");
		}

		Assert.Contains("[view] RewardPanel(Clone): 100 CR [ButtonOk]", printed);
		Assert.Contains("[view] RewardPanel(Clone): HP Recovery x 2 [ButtonOk]", printed);
		Assert.Contains("[view] RewardPanel(Clone): <size=30>Obtained</size> Ninja Costume [ButtonOk]", printed);

		Play();
		Assert.Equal(currency + 100, Save.currency);
		Assert.Equal(5, Save.playerInventory.GetItem("InGameItem_HPRecovery").quantity);
		Assert.Equal(1, Save.playerInventory.GetItem("costume_ninja").quantity);

		// An item is held up to its limit, and no more is on sale then.
		Save.playerInventory.AddItem("InGameItem_HPRecovery", 200);
		Assert.Equal(PlayerInventory.MaxItemQuantity, Save.playerInventory.GetItem("InGameItem_HPRecovery").quantity);
		Assert.False(ItemDataManager.LoadItemDefinition("InGameItem_HPRecovery").isPurchasable);
	}

	[Fact]
	public void TheDailyRewardIsOfferedOnTheDaysFirstStartOnlyAndItsItemShowsInTheItemMenuWithItsCount()
	{
		Play();
		// As after the start that played the game update event, the one start event before it.
		PlayerPrefs.SetInt("ProceedGameUpdateEvent", 1);
		PlayerPrefs.Save();

		string printed = Play("ButtonReward2", "wait 30", "ButtonOk");
		Assert.Contains("[view] DailyRewardPanel: 100 CR | HP Recovery x 1 | 200 CR [ButtonReward1, ButtonReward2, ButtonReward3]", printed);
		Assert.Contains("[view] RewardPanel(Clone): HP Recovery x 1 [ButtonOk]", printed);

		printed = Play(Lines(ToLevel1, new[] { "wait 45", "ButtonItemMenu" }));
		Assert.DoesNotContain("DailyRewardPanel", printed);
		Assert.Contains("[view] ItemMenu: HP Recovery | 4 | Power Boost | 3", printed);

		// A player past level 5 (the debug save) is offered the later set (at start the game update's
		// and the store's events come first).
		Play("ButtonUnlock");
		Object.FindObjectOfType<DailyRewardPanelController>().Show();
		Assert.Contains("[view] DailyRewardPanel: 300 CR | Power Boost x 1 | 500 CR", Type("wait 30"));
	}

	[Fact]
	public void InMalayTheDailyRewardAndTheItemMenuShowTheItemsMalayNames()
	{
		// Title reloads in Malay, where the daily reward is offered (the game update event played at the first load).
		string printed = Play(Lines(new[] { "ButtonSettings", "ButtonMalay", "wait 30", "ButtonReward2", "wait 30", "ButtonOk" }, ToLevel1, new[] { "ButtonItemMenu" }));
		Assert.Contains("[view] DailyRewardPanel: 100 CR | Pemulihan HP x 1 | 200 CR [ButtonReward1, ButtonReward2, ButtonReward3]", printed);
		Assert.Contains("[view] RewardPanel(Clone): Pemulihan HP x 1 [ButtonOk]", printed);
		Assert.Contains("[view] ItemMenu: Pemulihan HP | 4 | Penggalak Kuasa | 3", printed);
	}

	[Fact]
	public void EquippingACostumeReplacesTheCharactersCostumeInTheSaveAndKeepsOneCopyFromSale()
	{
		Play();
		Save.playerInventory.AddItem("costume_ninja", 2);
		var ninja = (EquipmentDefinition)ItemDataManager.LoadItemDefinition("costume_ninja");
		Save.playerEquipments.GetCharacterEquipmentSet(CharacterId.Ali).Equip(ninja);
		GameDataManager.Save();

		Play();
		var ali = Save.playerEquipments.GetCharacterEquipmentSet(CharacterId.Ali);
		Assert.Equal(new[] { "costume_ninja" }, ali.equipments);
		Assert.Equal("costume_ninja", ali.GetEquipment(EquipmentType.Costume));
		Assert.False(Save.playerEquipments.IsEquip(CharacterId.Bakar, "costume_ninja"));
		Assert.Equal(1, Save.playerInventory.GetDeletableQuantity("costume_ninja"));
		Assert.Equal(0, Save.playerInventory.GetDeletableQuantity("costume_default"));
	}

	[Fact]
	public void AnHpUpgradeTakesItsCostAndRaisesMaxHpByOneAndIsRefusedWithoutTheCronsOrAtItsLimit()
	{
		Play();
		var hp = UpgradeItemInfoManager.LoadUpgradeItem_HP();
		var stats = Save.GetPlayerStatsData(CharacterId.Ali);
		int hpMax = stats.hpMax, cost = hp.upgradeCost;

		Save.currency = cost - 1;
		Assert.False(hp.CanUpgrade());

		// What a store screen does with the upgrade (UpgradeItem_Gadget.Upgrade: callers check and pay).
		Save.currency = cost + 10;
		Assert.True(hp.CanUpgrade());
		Save.SubstractCurrency(hp.upgradeCost);
		hp.Upgrade();
		GameDataManager.Save();

		Play(Lines(ToLevel1, new[] { "wait 45" }));
		Assert.Equal(10, Save.currency);
		Assert.Equal(hpMax + 1, Player(CharacterId.Ali).hpMax);

		Save.currency = GameData.MaxCurrency;
		Save.GetPlayerStatsData(CharacterId.Ali).hpMax = hp.levelLimit;
		Assert.False(hp.CanUpgrade());
	}

	[Fact]
	public void TheNoAdsPackBoughtUnpaidLeavesTheAdsOnAndOnlyAPaidOneRemovesThem()
	{
		Play();
		int currency = Save.currency;
		var log = new System.Text.StringBuilder();
		System.Action<UnityEngine.LogType, string> logged = (type, line) => log.AppendLine(line);
		UnityEngine.Debug.LogMessageReceived += logged;
		try
		{
			// As the arena's result goes on to its next scene.
			AdvertisementSceneController.GoToAdvertisementScene("LevelSelection");
			string printed = Type("y", "");
			Assert.Contains("[message] Remove the ads with No Ads for 0.99 USD? (y/n)", printed);
			Assert.Contains("[message] The purchase did not go through. (press Enter)", printed);
			Assert.Contains("[scene] LevelSelection", printed);
			Assert.Contains("[ads] Unity Ads show video: watched to the end", log.ToString());
			Assert.Contains("[billing] noads declined", log.ToString());
			Assert.False(Save.noAds);
			Assert.Equal(currency, Save.currency);

			UnityEngine.Purchasing.Billing.paid = true;
			AdvertisementSceneController.GoToAdvertisementScene("LevelSelection");
			Assert.Contains("[message] The ads are removed. Thank you! (press Enter)", Type("y", ""));
			Assert.True(Save.noAds);

			log.Clear();
			AdvertisementSceneController.GoToAdvertisementScene("Title");
			Assert.Contains("[scene] Title", Type("wait 1"));
			Assert.DoesNotContain("[ads]", log.ToString());
		}
		finally
		{
			UnityEngine.Purchasing.Billing.paid = false;
			UnityEngine.Debug.LogMessageReceived -= logged;
		}
	}

	[Fact]
	public void AnItemDefinitionFileThatFailsToLoadIsLeftOutOfTheItemLists()
	{
		Play();
		string root = Resources.root, folder = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
		string definitions = Path.Combine(folder, "Items", "Data", "ItemDefinitions");
		Directory.CreateDirectory(definitions);
		File.Copy(Path.Combine(root, "Items", "Data", "ItemDefinitions", "costume_ninja.xml"), Path.Combine(definitions, "costume_ninja.xml"));
		File.WriteAllText(Path.Combine(definitions, "costume_torn.xml"), "<ItemDefinition");
		try
		{
			Resources.root = folder;
			ItemDataManager.Initialize();
			Assert.Equal(new[] { "costume_ninja" }, ItemDataManager.LoadItemDefinitions(ItemType.Equipment).Select(d => d.id));
		}
		finally
		{
			Resources.root = root;
			ItemDataManager.Initialize();
			Directory.Delete(folder, true);
		}
	}
}
