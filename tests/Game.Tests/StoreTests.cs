/*
 * Store tests open a fresh data folder under a unique temp root, build the data file from its SQL
 * source, load player data, then spawn the SDK prefab and step frames until its init event reports
 * success. Each test works against the IAP service that init yields, and mostly checks balances
 * after changes made through Store. Dispose resets the engine, closes the data file and deletes
 * the root, so no test sees another's saves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Fentaza.Framework;
using Soomla;
using Soomla.Store;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// The data file and player data loaded (PlayerDataManager.Load) as before the game spawns the SDK, in a fresh data folder.
	internal static class GameData
	{
		internal static void Open(string root)
		{
			HostRun.Fresh();
			Application.SetDataPaths(Path.Combine(root, "persistent"), Path.Combine(root, "streaming"));
			// The database is rebuilt from the SQL script on every open, into this root's
			// streaming folder.
			DataFile.Build(Path.Combine(AppContext.BaseDirectory, "assets", "StreamingAssets", "base_data.sql"), Path.Combine(Application.streamingAssetsPath, "base_data.db"));
			PlayerDataManager.Instance.Load();
		}

		internal static void Close(string root)
		{
			Engine.Reset();
			SQLite.Close();
			Directory.Delete(root, true);
		}
	}

	public class StoreTests : IDisposable
	{
		readonly string root = Path.Combine(Path.GetTempPath(), "store-" + Guid.NewGuid().ToString("N"));
		readonly SoomlaService iap;

		public StoreTests()
		{
			Engine.Reset();
			GameData.Open(root);
			iap = StartSdk();
		}

		public void Dispose()
		{
			GameData.Close(root);
		}

		static SoomlaService StartSdk()
		{
			bool started = false;
			// The handler only records the init result; a false result leaves started false and
			// fails the assert below.
			FentazaSDKDelegate.delegateInitComplete handler = ok => started = ok;
			FentazaSDK.onInitCompleteEvent += handler;
			Host.Boot.FentazaSdkPrefab().Spawn();
			// Up to 10 engine frames are stepped, stopping at the first one that completes init.
			for (int frame = 0; frame < 10 && !started; frame++)
				Engine.Step();
			// The handler comes off the static event before the assert, so it is removed even when
			// init failed.
			FentazaSDK.onInitCompleteEvent -= handler;
			Assert.True(started);
			return FentazaSDK.Instance.iapService;
		}

		[Fact]
		public void CoinsAndGemsAreGivenAndTakenAndTheSdkReportsEachChange()
		{
			var coinChanges = new List<string>();
			var gemChanges = new List<string>();
			iap.onCoinChanged += (balance, diff) => coinChanges.Add(balance + " " + diff);
			iap.onGemChanged += (balance, diff) => gemChanges.Add(balance + " " + diff);

			Store.AddCoin(500);
			Store.AddGem(20);
			Store.Take(StoreAsset.CURRENCY_GEM_ID, 5);
			Store.SetCoin(120);

			Assert.Equal(120, Store.coin);
			Assert.Equal(15, Store.gem);
			// Each entry is balance then difference: AddCoin(500) on 0 gives "500 500", and
			// SetCoin(120) from 500 gives "120 -380".
			Assert.Equal(new[] { "500 500", "120 -380" }, coinChanges);
			// Taking 5 of 20 gems reports the new balance 15 with difference -5.
			Assert.Equal(new[] { "20 20", "15 -5" }, gemChanges);
			// The store's currencies asked for again, as a second init does, are the same two.
			Assert.Equal(2, new StoreAsset().GetCurrencies().Length);
		}

		[Fact]
		public void AChestBoughtWithCoinsWhenShortPaysTheShortfallInGems()
		{
			var ui = new GameObject("UI Root");
			ui.AddComponent<Coroutiner>();
			UIController controller = ui.AddComponent<UIController>();
			controller.enabled = false;
			GameObject dialog = Prefab.Create("Buy Gem Confirmation");
			BuyGemConfirmation confirm = dialog.AddComponent<BuyGemConfirmation>();
			confirm.title = Prefab.Child(dialog, "Title").AddComponent<UILabel>();
			confirm.message = Prefab.Child(dialog, "Message").AddComponent<UILabel>();
			confirm.coin = Prefab.Child(dialog, "Coin").AddComponent<UILabel>();
			confirm.gem = Prefab.Child(dialog, "Gem").AddComponent<UILabel>();
			controller.confirmGemDialog = dialog;
			Store.AddCoin(300);
			Store.AddGem(10);
			int price = RelicManager.chests[0].price;
			bool paid = false;

			new NonStoreRequest(RelicManager.chests[0].priceType, price, () => paid = true).Buy();
			BuyGemConfirmation shown = ui.GetComponentInChildren<BuyGemConfirmation>();
			// The dialog shows the shortfall, price minus the 300 on hand, with thousands
			// separators.
			Assert.Equal((price - 300).ToString("#,0"), shown.coin.text);
			Assert.Equal(Store.ConvertToGem(price - 300).ToString(), shown.gem.text);
			shown.Yes();

			// 1000 coins with 300 on hand: 700 converted at 75 coins a gem above 500 (5 gems) is 7 gems.
			Assert.True(paid);
			Assert.Equal(0, Store.coin);
			Assert.Equal(10 - 7, Store.gem);
		}

		[Fact]
		public void ARealMoneyPurchaseAnswersUnpaidAndChangesNoBalance()
		{
			var failed = new List<string>();
			iap.onPurchaseFailed += failed.Add;
			CurrencyPack pack = Store.GetCurrencyPacks()[0];

			Store.Buy(pack, "shop");
			// The purchase stays in process until a frame is stepped and the market answers.
			Assert.True(iap.isIAPinProcess);
			Engine.Step();

			// The failure is reported with the pack's store id, and neither the gem balance nor
			// the purchase count changes.
			Assert.Equal(new[] { pack.storeId }, failed);
			Assert.False(iap.isIAPinProcess);
			Assert.Equal(0, Store.gem);
			Assert.Equal(0, (int)SecurePrefs.GetInt("purchase_count", 0));
		}

		[Fact]
		public void AMarketPurchaseATestPaysForGivesThePackAndIsCounted()
		{
			CurrencyPack pack = Store.GetCurrencyPacks()[0];

			// Only the next market purchase is paid, so the following Buy succeeds after one
			// frame.
			SoomlaStore.PayNextMarketPurchase();
			Store.Buy(pack, "shop");
			Engine.Step();

			Assert.Equal((int)pack.value, Store.gem);
			Assert.Equal(1, (int)SecurePrefs.GetInt("purchase_count", 0));
		}

		[Fact]
		public void AOnceOnlyRewardIsGivenOnceAndStaysGivenAfterARestart()
		{
			var reward = new RewardGroup("reward_once", "Welcome", new[] { StoreAsset.CURRENCY_COIN_ID, StoreAsset.CURRENCY_GEM_ID }, new[] { 100, 5 }, Schedule.AnyTimeOnce());

			Assert.True(reward.Give());
			Assert.False(reward.Give());
			Assert.Equal(100, Store.coin);
			Assert.Equal(5, Store.gem);

			// A restart is imitated by copying the saved files into a new folder and reading from
			// there.
			string restarted = Path.Combine(root, "restarted");
			Directory.CreateDirectory(restarted);
			foreach (string file in Directory.GetFiles(Application.persistentDataPath))
				File.Copy(file, Path.Combine(restarted, Path.GetFileName(file)));
			Application.SetDataPaths(restarted, Application.streamingAssetsPath);
			// The once-only state was saved with the files, so the reward still counts as given
			// after the copy.
			Assert.False(reward.CanGive());
			Assert.Equal(100, Store.coin);
		}
	}
}
