/*
 * Covers the title scene: its texts, credits, the F5 language switch, key config for keyboard and
 * pad, loading a slot, the broken-save boot window and the 16:9 full-screen rule. In-process tests
 * wait 600 frames for the title. The broken save runs as its own program through Player.Run,
 * because the title reads save.bin once a run.
 */
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using Xunit;

[Collection("loop")]
public class TitleTests
{
	/// <summary>
	/// Indices into the saved key tables, used to read back the bindings of A and B.
	/// </summary>
	const int A = (int)GameInput.INPUT_KEY_ID.INPUT_KEY_A;
	const int B = (int)GameInput.INPUT_KEY_ID.INPUT_KEY_B;

	[Fact]
	public void BootShowsTheTitleTextsFromTheTextTable()
	{
		Player.Boot();
		Player.Do("wait 600");
		Assert.Equal(GlobalData.GetStringData("ST_TITLE001"), Player.Shown("Title/NewGame/Label"));
		Assert.Equal("Continue", Player.Shown("Title/Load/Label"));
		Assert.False(UnityEngine.EngineLoop.FindPath("Title/Logo").activeSelf);
		Assert.True(Player.Reported("[sound] BGM_TITLE (loop)"));
	}

	[Fact]
	public void CreditsOpenWithStartAndCloseWithTheCancelSound()
	{
		Player.Boot();
		Player.Do("wait 600", "START", "wait 30");
		Assert.Equal(GlobalData.GetStringData("ST_CREDIT001"), Player.Shown("Title/Credit/Text1"));
		int sounds = UnityEngine.EngineLoop.Reported.Count;
		Player.Do("A", "wait 5");
		Assert.Null(Player.Shown("Title/Credit/Text1"));
		Assert.Contains("[sound] GLOBAL_SE_CANCEL_NO", UnityEngine.EngineLoop.Reported.GetRange(sounds, UnityEngine.EngineLoop.Reported.Count - sounds));
	}

	[Fact]
	public void F5SwitchesTheTitleBetweenJapaneseAndEnglish()
	{
		Player.Boot();
		Player.Do("wait 600", "key F5", "wait 2");
		Assert.Equal("はじめから", Player.Shown("Title/NewGame/Label"));
		Assert.True(UnityEngine.EngineLoop.FindPath("Title/TitleJP").activeSelf);
		Assert.False(UnityEngine.EngineLoop.FindPath("Title/TitleEN").activeSelf);
		Player.Do("key F5", "wait 2");
		Assert.Equal("New Game", Player.Shown("Title/NewGame/Label"));
	}

	[Fact]
	public void KeyConfigBindsTheNextKeyAndTheNewBindingDrivesTheGame()
	{
		Player.Boot();
		Player.Do("wait 600", "L2", "wait 30", "click Main/KeyConfig/Keyboard/Row10", "wait 2", "key K", "wait 2", "B", "wait 5");
		// Row10 of the keyboard tab is the START binding that opens the credits, so K now opens
		// them.
		Assert.Equal((byte)Key.K, GlobalData.GetSaveKeyboard((int)GameInput.INPUT_KEY_ID.INPUT_KEY_START));
		Assert.Equal("K", Player.Shown("Title/CreditBtn/KeyIcon/Icon/Key"));
		Player.Do("key K", "wait 30");
		Assert.NotNull(Player.Shown("Title/Credit/Text1"));
	}

	[Fact]
	public void KeyConfigSwapsAKeyThatIsBoundElsewhere()
	{
		Player.Boot();
		Player.Do("wait 600", "L2", "wait 30", "A", "wait 2", "key S", "wait 2");
		// Binding S to A moves B onto Key.A: the key that already held S gives it up in a swap.
		Assert.Equal((byte)Key.S, GlobalData.GetSaveKeyboard(A));
		Assert.Equal((byte)Key.A, GlobalData.GetSaveKeyboard(B));
	}

	[Fact]
	public void KeyConfigPadTabBindsTheEastButton()
	{
		Player.Boot();
		// East bound to A leaves South on B, and the closing B input shuts the key config.
		Player.Do("pad RightStick", "wait 600", "L2", "wait 30", "A", "wait 2", "pad East", "wait 2", "B", "wait 5");
		Assert.Equal((byte)GamepadButton.East, GlobalData.GetSaveKey(A));
		Assert.Equal((byte)GamepadButton.South, GlobalData.GetSaveKey(B));
		Assert.False(UnityEngine.EngineLoop.FindPath("Main/KeyConfig").activeSelf);
	}

	[Fact]
	public void LoadGameLoadsTheChosenSlot()
	{
		Player.Boot();
		GlobalData.ResetSaveData();
		GlobalData.SetMoney(5678);
		// The save goes to index 1 and the live data is then reset, so money 5678 can come back
		// only through the load. DOWN picks Slot2, the second row.
		GlobalData.NowDataSave(1);
		GlobalData.ResetSaveData();
		Player.Do("wait 600", "click Title/Load", "click Title/Load", "wait 30");
		Assert.Equal("----/--/-- --:--:--", Player.Shown("Title/SaveLoad/Slot1/Date"));
		Assert.NotEqual("----/--/-- --:--:--", Player.Shown("Title/SaveLoad/Slot2/Date"));
		Player.Do("DOWN", "A", "wait 30");
		Assert.Equal(GlobalData.GetStringData("ST_LOAD_CHECK"), Player.Shown("Main/Window/Panel/Message"));
		Player.Do("A", "wait 60");
		Assert.Equal(5678, GlobalData.GetMoney());
		Assert.Equal(GlobalData.GetStringData("ST_LOAD_END"), Player.Shown("Main/Window/Panel/Message"));
		Player.Do("A", "wait 120");
		Assert.Equal("GameMainScene", UnityEngine.EngineLoop.SceneName);
		Assert.Equal(5678, Player.Number("Workshop/Money/Number"));
	}

	[Fact]
	public void LoadWindowGoesBackToTheTitleWithB()
	{
		Player.Boot();
		Player.Do("wait 600", "click Title/Load", "click Title/Load", "wait 30", "B", "wait 30", "START", "wait 30");
		Assert.False(UnityEngine.EngineLoop.FindPath("Title/SaveLoad").activeSelf);
		Assert.NotNull(Player.Shown("Title/Credit/Text1"));
	}

	[Fact]
	public void BrokenSaveShowsTheBootWindowThenTheTitle()
	{
		// A three-byte save.bin brings the damaged notice. The title label is searched only after
		// the BGM_TITLE report, so it must be printed after the notice is answered.
		string output = Player.Run(new byte[] { 1, 2, 3 }, "wait 60", "screen", "A", "wait 600", "screen");
		Assert.Contains("Main/Window/Panel/Message: The save data is damaged.", output);
		Assert.Contains("[sound] BGM_TITLE (loop)", output);
		Assert.Contains("Title/NewGame/Label: New Game", output.Substring(output.IndexOf("BGM_TITLE")));
	}

	[Fact]
	public void FullScreenIsSetTo16By9()
	{
		Player.Boot();
		UnityEngine.Screen.SetResolution(1024, 768, true);
		Player.Do("wait 2");
		// 1280 * 9 = 11520 = 720 * 16, so a 1024 by 768 full-screen request must end at height
		// 720. The last line sets 1280 by 720 windowed for the tests that follow.
		Assert.Equal(1280 * 9, UnityEngine.Screen.height * 16);
		UnityEngine.Screen.SetResolution(1280, 720, false);
	}
}
