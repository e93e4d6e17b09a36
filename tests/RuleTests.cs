/*
 * Tests game rules through public members: level unlocking and saving in GameData, GlobalSettings
 * defaults, CoinCount's text and event, and Scaler fitting a child to a share of its parent. The
 * save tests write one instance, then load or construct a fresh one to read the values back. The
 * Scaler test calls Loop.Frame before each scale check.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZendaTra;

public class RuleTests : GameTest {
	[Fact]
	public void GameDataOpensALevelOnceThePreviousIsClearedAndKeepsItWhenSaved() {
		GameData data = GameData.loadGameData();
		Assert.True(data.isLevelUnlocked(1));
		Assert.False(data.isLevelUnlocked(2));
		data.addLevel(new LevelData { level = 0, score = 12, coins = 3 });
		// Adding level 0 without marking it cleared leaves level 2 locked.
		Assert.False(data.isLevelUnlocked(2));
		data.getLevel(0).cleared = true;
		data.save();

		GameData loaded = GameData.loadGameData();
		Assert.Equal(12, loaded.getLevel(0).score);
		Assert.Null(loaded.getLevel(1));
		// No level 1 record exists, yet clearing stored level 0 opens level 2 but not 3.
		Assert.True(loaded.isLevelUnlocked(2));
		Assert.False(loaded.isLevelUnlocked(3));
		Assert.True(loaded._showAds);

		loaded.unlockAll();
		Assert.True(GameData.loadGameData().isLevelUnlocked(5));
	}

	[Fact]
	public void SettingsAreOnUntilSavedOff() {
		GlobalSettings settings = new GlobalSettings();
		Assert.True(settings.music && settings.sound);
		settings.music = false;
		settings.save();

		GlobalSettings read = new GlobalSettings();
		Assert.False(read.music);
		Assert.True(read.sound);
	}

	[Fact]
	public void CoinCountRaisesItsEventOnTheLastCoinAndStopsAtTheTotal() {
		CoinCount count = new GameObject("CoinCount").AddComponent<CoinCount>();
		count._text = count.gameObject.AddComponent<Text>();
		count._totalCoins = 3;
		count._coins = 1;
		int collected = 0;
		count.CoinsCollected += () => collected++;

		count.addCoins(1);
		Assert.Equal("2/3", count._text.text);
		Assert.Equal(0, collected);
		count.addCoins(1);
		count.addCoins(1);
		Assert.Equal("3/3", count._text.text);
		// The third add stays at "3/3" but still raises the event, so collected reaches 2.
		Assert.Equal(2, collected);
	}

	[Fact]
	public void ScalerShrinksToItsShareOfTheParentKeepingTheAspect() {
		GameObject parent = new GameObject("canvas");
		parent.AddComponent<RectTransform>().rect = new Rect(0, 0, 800, 600);
		GameObject child = new GameObject("panel");
		child.transform.parent = parent.transform;
		child.AddComponent<RectTransform>().rect = new Rect(0, 0, 1000, 200);
		child.AddComponent<Scaler>().maxWidth = 0.5f;

		Loop.Frame();
		// Half of 800 is 400, and 400 / 1000 gives 0.4 on both axes.
		Assert.Equal(new Vector3(0.4f, 0.4f, 1), child.transform.localScale);

		child.GetComponent<RectTransform>().rect = new Rect(0, 0, 300, 200);
		Loop.Frame();
		// A width of 300 already fits within 400, so the scale goes back to 1 and is never
		// enlarged.
		Assert.Equal(new Vector3(1, 1, 1), child.transform.localScale);
	}
}
