/*
 * Drives the game through typed commands from a first launch or a save folder, and checks screen
 * texts, player fields, saved values and audio sources. Game.Start and Game.FirstLaunch reset the
 * game's static fields, so what a test checks after a restart has to come back from the save
 * folder. OneShots and Music look up the AudioManager again on each read.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The menus, popups, saving, the remote and sound, driven through the example's scene.</summary>
public class MenuTests
{
	/// <summary>
	/// Null marks a source with no one-shot yet, so Contains and DoesNotContain ask whether any
	/// source last played the named clip.
	/// </summary>
	static string[] OneShots { get { return Object.FindObjectOfType<AudioManager>().GetComponents<AudioSource>().Select(s => s.lastOneShot?.name).ToArray(); } }

	static AudioSource Music { get { return Object.FindObjectOfType<AudioManager>().GetMusicSource(0); } }

	[Fact]
	public void ACodeFromTheGameDataCreditsOnceAndOtherwiseSaysWhy()
	{
		// The asserts put FirstLaunch at 25000 chips, so the code's 5000 makes 30000.
		Game.FirstLaunch();
		Game.Do("click CodeButton", "type CodeField Playslots", "click CodeOKButton");
		Assert.Equal("Congratulations!\n\nYou have earned\n5000\nchips!", Game.Text("StatusText"));
		Assert.Equal(30000ul, Game.Player.Chips);
		Game.Do("click CodeOKButton");
		Assert.Equal("Code has already been redeemed.\n\nPlease try another code.", Game.Text("StatusText"));
		// An unknown code and a blank one of spaces give the same message and credit nothing.
		foreach (string code in new[] { "nosuchcode", "   " })
		{
			Game.Do("type CodeField " + code, "click CodeOKButton");
			Assert.Equal("Code invalid\n\nPlease check the code and try again.", Game.Text("StatusText"));
		}
		Assert.Equal(30000ul, Game.Player.Chips);
	}

	[Fact]
	public void SettingsMuteAndLanguagesChangeTheTextsTheScreensShow()
	{
		Game.FirstLaunch();
		Game.Do("click SettingsButton");
		Assert.Equal("v1.0", Game.Text("VersionText"));
		Assert.True(Music.isPlaying);
		Game.Do("click MusicToggle");
		Assert.False(Music.isPlaying);
		Game.Do("click MusicToggle");
		Assert.Equal(("music 0", true), (Music.clip.name, Music.isPlaying));
		Game.Do("click SoundToggle", "click SettingsCloseButton", "click HelpButton");
		Assert.True(GlobalVars.Instance.GameData.SFXMute);
		// With effects muted, the clicks that followed left no source's last one-shot as sound 7.
		Assert.DoesNotContain("sound 7", OneShots);

		Game.Do("click LanguagesButton", "click LanguageSpanish");
		Assert.NotNull(Game.Find("LanguageSpanishCheck"));
		Assert.Null(Game.Find("LanguageEnglishCheck"));
		Assert.Equal(5, SaveManager.GetInt("Lang", 0));
		Game.Do("click LanguagesCloseButton", "click BackButton", "click HelpButton");
		Assert.Equal("Escalera real", Game.Text("menu1_royalflush"));
		Game.Do("click BackButton");
		// Set directly so the store shows the unlock-credits line, whose text must come out in
		// Spanish.
		GlobalVars.Instance.Player.MachinesToUnlock = 1;
		Game.Do("click StoreButton", "click BackButton");
		Assert.StartsWith("Créditos de desbloqueo: 1", Game.Text("MachinesToUnlock"));
	}

	[Fact]
	public void HelpPagesTurnWithTheArrowsAndPayoutsShowTheMachinesPaysAtTheBet()
	{
		Game.FirstLaunch();
		Game.Do("click HelpButton");
		Assert.Equal("Royal Flush", Game.Text("menu1_royalflush"));
		// Page one has no back arrow, and page two's description can't be found until the right
		// arrow is pressed.
		Assert.Null(Game.Find("menu2_desc"));
		Assert.Null(Game.Find("HelpLeftArrow"));
		Game.Do("click HelpRightArrow");
		Assert.NotNull(Game.Find("menu2_desc"));
		Game.Do("click HelpLeftArrow", "click HelpLeftArrow", "click BackButton");

		// The bet is changed before payouts open, so the listed pays are those at the new bet; the
		// first symbol's fourth row is empty.
		Game.Do("click MachineCard(Clone)", "click BetUpButton", "click PayoutsButton");
		Assert.Equal(("Payout1Icon: [Cherry]", "5 - 800", "3 - 100", ""), (Game.Do("screen").Split('\n').First(l => l.StartsWith("Payout1Icon")), Game.Text("Payout1Text1"), Game.Text("Payout1Text3"), Game.Text("Payout1Text4")));
		Assert.Equal(9, Game.Do("screen").Split('\n').Count(l => l.StartsWith("Payout") && l.Contains("Icon")));
		Game.Do("click PayoutsCloseButton", "click HomeButton");

		Game.Player.MachinesToUnlock = 1;
		// With one credit the first click unlocks the third card and the second opens it; this
		// poker machine's payouts list pay lines instead of symbol rows.
		Game.Do("click MachineCard(Clone)#3", "click MachineCard(Clone)#3", "click PayoutsButton");
		string screen = Game.Do("screen");
		Assert.Contains("PayoutLines9: [9 pay lines]", screen);
		Assert.DoesNotContain("Payout1Icon", screen);
	}

	[Fact]
	public void PauseAndQuitSaveWhatTheNextLaunchStartsWith()
	{
		string save = Game.NewSaveFolder();
		Game.FirstLaunch(save);
		// Pause alone must save: the next Start reads the same folder and must find the chips left
		// after the spin.
		Game.Do("click MachineCard(Clone)", "click SpinButton", "wait 8", "pause");
		ulong chips = Game.Player.Chips;
		Game.Start(save);
		Assert.Equal(chips, Game.Player.Chips);

		Game.Do("click MachineCard(Clone)", "click SpinButton", "wait 8", "click HomeButton");
		Game.Do("click LanguagesButton", "click LanguageGerman", "click LanguagesCloseButton");
		Game.Do("click SettingsButton", "click MusicToggle", "click SettingsCloseButton");
		// Redeeming a code here lets the next launch check that redeemed codes are saved too.
		Game.Do("click CodeButton", "type CodeField summerfun", "click CodeOKButton", "click CodeCloseButton");
		Game.Player.MachinesToUnlock = 1;
		Game.Do("click MachineCard(Clone)#3");
		var before = (Game.Player.Chips, Game.Player.Experience, Game.Player.Level);
		Game.Do("quit");

		Game.Start(save);
		Assert.False(GlobalVars.Instance.IsFirstLogin());
		Assert.Null(Game.Find("CollectButton"));
		Assert.Equal(before, (Game.Player.Chips, Game.Player.Experience, Game.Player.Level));
		Assert.Equal(new[] { 0, 1, 2 }, Game.Player.UnlockedMachines);
		Assert.True(GlobalVars.Instance.GameData.MusicMute);
		Assert.Equal(Language.German, LanguageManager.Instance.Language);
		Game.Do("click CodeButton", "type CodeField summerfun", "click CodeOKButton");
		Assert.StartsWith("Code has already been redeemed.", Game.Text("StatusText"));
	}

	[Fact]
	public void OnAFireTvTheRemoteSelectsMovesClicksAndEscapeCloses()
	{
		// AFTMM as the device model puts the game in remote mode, where the welcome's
		// CollectButton starts selected.
		Game.Start(device: "AFTMM");
		GameObject Selected() => EventSystem.current.currentSelectedGameObject;
		Assert.Equal("CollectButton", Selected().name);
		Game.Do("key Return", "wait 3");
		// After the welcome closes, selection passes to the first machine card, and RightArrow
		// moves it to the second.
		Assert.Same(Game.Find("MachineCard(Clone)"), Selected());
		Game.Do("key RightArrow");
		Assert.Same(Game.Find("MachineCard(Clone)#2"), Selected());
		Game.Do("key Return");
		// Return on the second card opens machine index 1 and selects SpinButton, so Return now
		// spins.
		Assert.Equal((1, "SpinButton"), (Game.Player.SelectedMachine, Selected().name));
		// Three spins raise the player to level 2; Escape must close that popup and leave the
		// machine animating its lines.
		Game.Do("key Return", "wait 8", "key Return", "wait 8", "key Return", "wait 8");
		Assert.Equal(2, Game.Player.Level);
		Game.Do("key Escape");
		Assert.Null(Game.Find("LevelUp"));
		Assert.Equal(SlotMachineController.SlotMachineState.AnimateEachLine, Object.FindObjectOfType<SlotMachineController>().GetMachineState());

		Game.Do("click SettingsButton", "key Escape");
		Assert.Null(Game.Find("Settings"));
		Game.Do("click GameHelpButton", "key Escape");
		Assert.NotNull(Game.Find("SpinButton"));
		Game.Do("click HomeButton", "click StoreButton", "key Escape");
		Assert.NotNull(Game.Find("MainMenu"));
	}

	[Fact]
	public void MusicFollowsTheScreensEffectsPlayAndTheMusicRampsAroundASpin()
	{
		Game.FirstLaunch();
		Assert.Equal(("music 0", true), (Music.clip.name, Music.isPlaying));
		// Seed 7 fixes the spins that follow, so their sounds and music state repeat.
		Random.InitState(7);
		Game.Do("click MachineCard(Clone)#2");
		Assert.Equal(("music 2", true), (Music.clip.name, Music.isPlaying));
		Assert.Contains("sound 7", OneShots);
		Game.Do("click SpinButton");
		Assert.Contains("sound 1", OneShots);
		Game.Do("wait 8");
		Assert.Contains("sound 16", OneShots);
		// Once the reels stop the music fades, ending stopped at no more than 0.2 volume.
		Assert.False(Music.isPlaying);
		Assert.InRange(Music.volume, 0f, 0.2f);
		Game.Do("click SpinButton", "wait 1");
		Assert.True(Music.isPlaying);
		Assert.InRange(Music.volume, 0.8f, 1f);

		// A spin during the fade-out keeps the music; a new track after a pause plays at full volume.
		var slot = Object.FindObjectOfType<SlotMachineController>();
		while (slot.GetMachineState() != SlotMachineController.SlotMachineState.AnimateEachLine) Game.Do("wait 0.05");
		Game.Do("click SpinButton", "wait 1");
		Assert.True(Music.isPlaying);
		// Closing the level-up from the third spin and going home must start music 0 at full
		// volume.
		Game.Do("wait 8", "click LevelUpCloseButton", "wait 1", "click HomeButton");
		Assert.Equal(("music 0", true, 1f), (Music.clip.name, Music.isPlaying, Music.volume));
	}
}
