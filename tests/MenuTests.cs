/*
 * Drives the menu-side scripts through the stepped player loop and checks four things: what they
 * print, which buttons and panels they show, what they save to PlayerPrefs, and which scene they
 * load after how many seconds. Each test builds its objects by hand with the SceneTest helpers,
 * runs one frame so their startup code fires, then calls their button handlers directly. Splash,
 * LevelSelect and Shop rebuild the same rig after a scene change, so one test can cover both a
 * first visit and a later one. Log captures the printed ad and analytics calls as text so their
 * arguments can be checked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
	/// <summary>
	/// Read fresh on each use, so an assert sees whatever scene the last Run actually switched to.
	/// </summary>
	static string Scene => SceneManager.GetActiveScene().name;

	[Fact]
	public void MainMenuLogsItsScreenTogglesMusicAndLoadsLevelSelectTenSecondsAfterPlay()
	{
		// Time is set to zero first so that the check below proves the menu's startup restores
		// normal speed.
		Time.timeScale = 0f;
		var music = Add<AudioSource>("SoundManager");
		var menu = Add<MainMenuManager>("Menu");
		var tap = menu.gameObject.AddComponent<AudioSource>();
		menu.soundBtn = Add<Button>("Sound");
		menu.muteBtn = Add<Button>("Mute");
		menu.loadingImg = Obj("Loading", active: false);
		// One short frame is enough for the menu's startup to log its screen and reset time.
		Assert.Contains("LogScreen MainMenu", Log(() => Run(0.02f)));
		Assert.Equal(1f, Time.timeScale);

		menu.ToggleSound(true);
		Assert.True(menu.soundBtn.gameObject.activeSelf && !menu.muteBtn.gameObject.activeSelf && music.isPlaying);
		menu.ToggleSound(false);
		Assert.True(!menu.soundBtn.gameObject.activeSelf && menu.muteBtn.gameObject.activeSelf && !music.isPlaying);
		string pages = Log(() => { menu.More(); menu.RateUs(); });
		// Splitting on the store prefix and subtracting one counts the store pages opened, so More
		// and RateUs must open one each.
		Assert.Equal(2, pages.Split("OpenURL: https://play.google.com/store/apps/").Length - 1);

		Assert.Contains("ShowInterstitial 1", Log(menu.PlayGame));
		Assert.True(tap.isPlaying && menu.loadingImg.activeSelf);
		// The level select loads ten seconds after PlayGame: at 9.9 s the scene is still Test, and
		// 0.2 s later it has changed.
		Run(9.9f);
		Assert.Equal("Test", Scene);
		Run(0.2f);
		Assert.Equal("LevelSelect", Scene);
	}

	[Fact]
	public void FirstSoundManagerIsKeptAndStartsMusicLaterCopiesDestroyThemselves()
	{
		var first = Obj("SoundManager");
		var music = first.AddComponent<AudioSource>();
		first.AddComponent<SoundManager>();
		// The first copy starts its music between 6.4 and 6.6 seconds after it is made.
		Run(6.4f);
		Assert.False(music.isPlaying);
		Run(0.2f);
		Assert.True(music.isPlaying);

		SceneManager.LoadScene("MainMenu");
		var copy = Obj("SoundManager");
		var copyMusic = copy.AddComponent<AudioSource>();
		copy.AddComponent<SoundManager>();
		Run(7f);
		// The first copy survives the scene load, while the copy made in the new scene destroys
		// itself within seven seconds without ever playing its music.
		Assert.True(first && copy == null && !copyMusic.isPlaying);
		// The first copy outlived one scene load, so it would outlive the next test's load too; it
		// is destroyed here by hand.
		Destroy(first);
	}

	/// <summary>
	/// Builds a timer under a Splash parent plus one disabled tween button; EndAnimation is
	/// expected to hide that parent and enable the tween.
	/// </summary>
	static LoadingTimer Splash(out TweenPosition tween)
	{
		var timer = Add<LoadingTimer>("Timer", Obj("Splash"));
		timer.gameObject.AddComponent<AudioSource>();
		timer.Sound = new AudioClip();
		tween = Add<TweenPosition>("Button");
		tween.enabled = false;
		timer.tweenBtns = new[] { tween.gameObject };
		return timer;
	}

	[Fact]
	public void SplashShowsItsAdAfterThreeSecondsOnTheFirstVisitAndAtOnceLater()
	{
		var timer = Splash(out TweenPosition tween);
		// On the first visit the interstitial comes between 2.9 and 3.1 seconds in.
		Assert.DoesNotContain("ShowInterstitial", Log(() => Run(2.9f)));
		Assert.Contains("ShowInterstitial 7", Log(() => Run(0.2f)));
		var audio = timer.GetComponent<AudioSource>();
		timer.Sound1();
		Assert.True(audio.isPlaying);
		timer.Sound2();
		Assert.Same(timer.Sound, audio.clip);
		timer.SlowVolume();
		Assert.Equal(0.3f, audio.volume);
		timer.Stop();
		Assert.False(audio.isPlaying);
		timer.EndAnimation();
		Assert.True(!timer.transform.parent.gameObject.activeSelf && tween.enabled);
		// EndAnimation counts the visit in the static iterator, which the base constructor resets
		// for each test.
		Assert.Equal(1, LoadingTimer.iterator);

		SceneManager.LoadScene("MainMenu");
		timer = Splash(out tween);
		// With iterator already at 1, the second splash shows its ad and ends its animation within
		// the first frame.
		Assert.Contains("ShowInterstitial 0", Log(() => Run(0.02f)));
		Assert.True(!timer.transform.parent.gameObject.activeSelf && tween.enabled);
	}

	/// <summary>
	/// Builds twelve lock children under Locks and ten hidden level buttons; lockBtns is never
	/// assigned here, so the manager has to fill it itself.
	/// </summary>
	static LevelSelectManager LevelSelect(out Button[] buttons)
	{
		var locks = Obj("Locks");
		for (int i = 0; i < 12; i++)
			Obj("Lock", locks);
		buttons = Enumerable.Range(0, 10).Select(i => Add<Button>("Level")).ToArray();
		foreach (Button b in buttons)
			b.gameObject.SetActive(false);
		var select = Add<LevelSelectManager>("LevelSelect");
		select.gameObject.AddComponent<AudioSource>();
		select.levelBtns = buttons;
		select.loadingImage = Obj("Loading", active: false);
		return select;
	}

	[Fact]
	public void LevelSelectUnlocksTheSavedLevelsUpToTenAndLoadsTheChosenOne()
	{
		LevelSelect(out Button[] buttons);
		Run(0.02f);
		// With no UnlockedLevels saved, no button is shown.
		Assert.DoesNotContain(buttons, b => b.gameObject.activeSelf);

		SceneManager.LoadScene("LevelSelect");
		PlayerPrefs.SetInt("UnlockedLevels", 4);
		var select = LevelSelect(out buttons);
		Assert.Contains("LogScreen LevelSelection", Log(() => Run(0.02f)));
		// With 4 saved, the first three buttons show and the fourth stays hidden, while the locks
		// show the opposite pattern.
		Assert.Equal(new[] { true, true, true, false }, buttons.Take(4).Select(b => b.gameObject.activeSelf));
		Assert.Equal(new[] { false, false, false, true }, select.lockBtns.Take(4).Select(l => l.activeSelf));

		// SelectLevel saves the level number and shows the loading image, and the scene switches
		// one frame later; level 3 goes to MainGame.
		Assert.Contains("ShowInterstitial 2", Log(() => select.SelectLevel(3)));
		Assert.Equal(3, PlayerPrefs.GetInt("level"));
		Assert.True(select.loadingImage.activeSelf);
		Run(0.02f);
		Assert.Equal("MainGame", Scene);

		// No LoadScene is needed here, because the rig is built fresh in the MainGame scene that
		// is now active.
		PlayerPrefs.SetInt("UnlockedLevels", 25);
		select = LevelSelect(out buttons);
		Run(0.02f);
		// With 25 saved, only nine buttons show and the tenth lock stays on.
		Assert.Equal(9, buttons.Count(b => b.gameObject.activeSelf));
		Assert.True(select.lockBtns[9].activeSelf);
		select.SelectLevel(1);
		Run(0.02f);
		// Level 1 loads its own scene, named level1, instead of MainGame.
		Assert.Equal("level1", Scene);

		select = LevelSelect(out buttons);
		Run(0.02f);
		select.BackToMain();
		// BackToMain switches scene without waiting for a frame.
		Assert.Equal("MainMenu", Scene);
	}

	/// <summary>
	/// The coin total is saved before the shop exists so that its startup, run by the frame below,
	/// reads it.
	/// </summary>
	static PowerUpHandlerScript Shop(int coins)
	{
		PlayerPrefs.SetInt("TotalCoins", coins);
		var shop = Add<PowerUpHandlerScript>("Shop");
		shop.coinsText = Add<Text>("Coins");
		shop.warningPanel = Obj("Warning", active: false);
		shop.loading = Obj("Loading", active: false);
		// Each Lock is made with a new PowerUp as its parent, and that parent is kept, so every
		// button's first child is its lock.
		shop.powerUpBtns = Enumerable.Range(0, 4).Select(i => Obj("Lock", Obj("PowerUp")).transform.parent.gameObject).ToArray();
		Run(0.02f);
		return shop;
	}

	[Fact]
	public void ShopResetsEveryPowerUpAndPurchaseSpendsCoinsOrWarns()
	{
		string[] keys = { "PowerupHealth", "PowerupGrenade", "PowerupMissile", "PowerupArmor" };
		foreach (string key in keys)
			PlayerPrefs.SetInt(key, 1);
		var shop = Shop(100);
		// The shop's startup zeroes every power-up flag, even ones that were set beforehand.
		Assert.All(keys, key => Assert.Equal(0, PlayerPrefs.GetInt(key)));
		Assert.Equal("100", shop.coinsText.text);

		// In these calls the last number is one more than the index of the button being checked: 2
		// clears the lock on button 1, and the cost of 50 takes 100 down to 50.
		shop.Purchase("Grenade 50 2");
		Assert.Equal(1, PlayerPrefs.GetInt("PowerupGrenade"));
		Assert.Equal(50, PlayerPrefs.GetInt("TotalCoins"));
		Assert.Equal("50", shop.coinsText.text);
		Assert.False(shop.powerUpBtns[1].transform.GetChild(0).gameObject.activeSelf);
		// A cost of 60 against 50 coins shows the warning, keeps the lock on button 2 and saves
		// nothing.
		shop.Purchase("Armor 60 3");
		Assert.True(shop.warningPanel.activeSelf && shop.powerUpBtns[2].transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("PowerupArmor"));
		shop.OkPressed();
		Assert.False(shop.warningPanel.activeSelf);
		Assert.Contains("ShowRewardedVideo 6", Log(shop.WatchRewardedVideo));
		Assert.Contains("ShowInterstitial 2", Log(shop.StartGame));
		// With no level saved, StartGame loads Level1; with level 4 it loads MainGame.
		Assert.Equal("Level1", Scene);

		PlayerPrefs.SetInt("level", 4);
		Shop(0).StartGame();
		Assert.Equal("MainGame", Scene);
		Shop(0).BacktoLevelSelect();
		Assert.Equal("LevelSelect", Scene);
	}

	[Fact]
	public void HudShowsTheObjectiveStartsTheLevelAndPausesAndLeaves()
	{
		// Level 3 should turn on the third entry of levels, at index 2.
		PlayerPrefs.SetInt("level", 3);
		var manager = Manager();
		manager.levels = Enumerable.Range(0, 3).Select(i => Obj("Level", active: false)).ToArray();
		// The manager starts inactive so that the check after OkPressed shows it is the HUD that
		// turns it on.
		manager.gameObject.SetActive(false);
		var camera = Add<TPSA_PlayerCamera>("Main Camera");
		var hud = Add<ButtonControls>("Controls");
		hud.pauseContainer = Obj("Pause", active: false);
		hud.gameUIContainer = manager.gameUIContainer;
		hud.gameUIContainer.SetActive(false);
		hud.loadingImage = Obj("Loading", active: false);
		hud.objectiveContainer = Obj("Objectives");
		hud.mobileRig = Obj("MobileRig", active: false);
		hud.GM = manager.gameObject;
		hud.objectiveText = Add<Text>("Objective");
		Run(0.02f);
		// The HUD's startup freezes time while the objective for level 3 is on screen.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("Sneak attack the policemen and loot their weapons.", hud.objectiveText.text);

		hud.OkPressed();
		Assert.True(!hud.objectiveContainer.activeSelf && hud.gameUIContainer.activeSelf && hud.mobileRig.activeSelf);
		Assert.True(manager.gameObject.activeSelf && manager.levels[2].activeSelf && !manager.levels[0].activeSelf);
		Assert.Equal(1f, Time.timeScale);

		// Pausing freezes time, turns off the player camera and the manager's audio, and swaps the
		// game HUD for the pause panel.
		Assert.Contains("ShowInterstitial 3", Log(() => hud.TogglePauseScreen(true)));
		Assert.True(Time.timeScale == 0f && !camera.enabled && !manager.GetComponent<AudioSource>().enabled);
		Assert.True(hud.pauseContainer.activeSelf && !hud.gameUIContainer.activeSelf && !hud.mobileRig.activeSelf);
		hud.TogglePauseScreen(false);
		Assert.True(Time.timeScale == 1f && manager.GetComponent<AudioSource>().enabled && !hud.pauseContainer.activeSelf && hud.gameUIContainer.activeSelf);
		// Unpausing turns the camera back on only after a delay of between 0.4 and 0.6 seconds.
		Run(0.4f);
		Assert.False(camera.enabled);
		Run(0.2f);
		Assert.True(camera.enabled);

		hud.Restart();
		Run(0.04f);
		// Restart reloads the active scene, here Test, within two frames, and the reload destroys
		// the HUD.
		Assert.True(hud == null && Scene == "Test");

		var music = Add<AudioSource>("SoundManager");
		Add<ButtonControls>("Controls").LoadMenu();
		// LoadMenu starts the SoundManager's music and switches scene without waiting.
		Assert.True(music.isPlaying && Scene == "MainMenu");

		hud = Add<ButtonControls>("Controls");
		hud.loadingImage = Obj("Loading", active: false);
		Run(0.02f);
		hud.NextLevel();
		// NextLevel shows its ad between 2.9 and 3.1 seconds later, and by then the level select
		// has loaded.
		Assert.DoesNotContain("ShowInterstitial", Log(() => Run(2.9f)));
		Assert.Contains("ShowInterstitial 1", Log(() => Run(0.2f)));
		Assert.Equal("LevelSelect", Scene);
	}

	[Fact]
	public void TutorialHighlightsEachControlInTurnOnlyUntilItIsDone()
	{
		var tutorial = Add<CreateTutorial>("Tutorial");
		tutorial.tutorialUI = Obj("TutorialUI", active: false);
		tutorial.touchImage = Obj("Touch");
		tutorial.description = Add<Text>("Description").gameObject;
		tutorial.readyBtn = Add<TweenScale>("Ready").gameObject;
		tutorial.readyBtn.SetActive(false);
		// Every TweenScale starts disabled, so a component that becomes enabled shows that the
		// tutorial highlighted it.
		tutorial.tweenScaledObjects = Enumerable.Range(0, 3).Select(i => Add<TweenScale>("Control").gameObject).ToArray();
		foreach (GameObject o in tutorial.tweenScaledObjects.Append(tutorial.readyBtn))
			o.GetComponent<TweenScale>().enabled = false;
		Run(0.02f);
		tutorial.StartTutorial();
		Assert.True(tutorial.tutorialUI.activeSelf);
		// The touch hint is gone by 5.1 s, and the first control is highlighted by 6.3 s.
		Run(5.1f);
		Assert.False(tutorial.touchImage.activeSelf);
		Run(1.2f);
		Assert.True(tutorial.tweenScaledObjects[0].GetComponent<TweenScale>().enabled);
		Assert.Equal("Press this to start attack when carrying a weapon.", tutorial.description.GetComponent<Text>().text);
		// By 13.5 s the first control's tween is off and the text describes the next control; by
		// 28 s the ready button is shown and pulsing.
		Run(7.2f);
		Assert.False(tutorial.tweenScaledObjects[0].GetComponent<TweenScale>().enabled);
		Assert.Equal("Press to couch the player.", tutorial.description.GetComponent<Text>().text);
		Run(14.5f);
		Assert.True(tutorial.readyBtn.activeSelf && tutorial.readyBtn.GetComponent<TweenScale>().enabled);

		var finished = Add<TutorialFinished>("Ready");
		finished.tutorialUI = tutorial.tutorialUI;
		finished.PlayGame();
		Assert.False(tutorial.tutorialUI.activeSelf);
		// Finishing saves TutorialDone, after which StartTutorial leaves the UI hidden.
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialDone"));
		tutorial.StartTutorial();
		Assert.False(tutorial.tutorialUI.activeSelf);
	}

	[Fact]
	public void LevelCompleteSavesTheNextLevelAsUnlockedAndAReplayNeverLowersIt()
	{
		PlayerPrefs.SetInt("level", 3);
		var manager = Manager();
		// Completing level 3 unlocks 4, and replaying level 1 afterwards leaves 4 in place.
		manager.LevelComplete();
		Assert.Equal(4, PlayerPrefs.GetInt("UnlockedLevels"));
		PlayerPrefs.SetInt("level", 1);
		manager.LevelComplete();
		Assert.Equal(4, PlayerPrefs.GetInt("UnlockedLevels"));
	}
}
