// H3 (wallet, Buy More opens the Shop) and S1 (saved across runs).
using Xunit;

/// <summary>
/// Each Start begins a new run, so values set before a restart must come back from the save.
/// </summary>
public class WalletTests : Play
{
	[Fact]
	public void WalletShowsSavedCurrencyAndPaysOnlyWhatItHolds()
	{
		Start();
		SaveLoad.SoftCurrency = 100; SaveLoad.HardCurrency = 5; SaveLoad.SaveCurrency();
		Start();
		Do("wait 1.5");
		Assert.Contains("text softCurrency_display: 100", Look());
		Assert.Contains("text hardCurrency_display: 5", Look());

		Currency wallet = Currency.Instance;
		// A payment larger than the balance fails and takes nothing: 100 − 40 = 60 soft, and 5 − 2
		// + 10 = 13 hard.
		Assert.False(wallet.PaySoftCurrency(101));
		Assert.True(wallet.PaySoftCurrency(40));
		Assert.False(wallet.PayHardCurrency(6));
		Assert.True(wallet.PayHardCurrency(2));
		wallet.AddHardCurrency(10);
		Assert.Contains("text softCurrency_display: 60", Look());
		Assert.Contains("text hardCurrency_display: 13", Look());
		Do("tap BuyMore");
		Assert.Contains("Shop", Look().Split('\n')[1]);

		// After the restart, 60 and 13 show again, so these payments and additions were saved.
		Start();
		Do("wait 1.5");
		Assert.Contains("text softCurrency_display: 60", Look());
		Assert.Contains("text hardCurrency_display: 13", Look());
	}

	[Fact]
	public void SoftCurrencyAddedOnScreenIsStoredByTheNextPayment()
	{
		Start();
		SaveLoad.SoftCurrency = 100; SaveLoad.SaveCurrency();
		Start();
		// The 30 added here raise the balance to 130 but are stored only by the next payment,
		// which saves 130 − 50 = 80.
		Currency.Instance.AddSoftCurrency(30);
		Assert.True(Currency.Instance.CanPaySoftcurrency(130));
		Assert.True(Currency.Instance.PaySoftCurrency(50));
		Start();
		Do("wait 1.5");
		Assert.Contains("text softCurrency_display: 80", Look());
	}

	[Fact]
	public void LevelRecordSavedInOneRunIsThereInTheNext()
	{
		Start();
		// A level record that was never saved loads as locked; after saving, its fields come back
		// in the next run, along with level number 2.
		LevelData_Save record = SaveLoad.LoadLevelData(1, 2);
		Assert.False(record.IsUnlocked);
		record.IsUnlocked = true; record.LevelTime = 42.5f; record.LevelPickups = 7;
		SaveLoad.SaveLevelData(record);
		Start();
		LevelData_Save loaded = SaveLoad.LoadLevelData(1, 2);
		Assert.True(loaded.IsUnlocked);
		Assert.Equal(42.5f, loaded.LevelTime);
		Assert.Equal(7, loaded.LevelPickups);
		Assert.Equal(2, loaded.Level);
	}
}
