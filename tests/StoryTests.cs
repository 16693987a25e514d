/*
 * Checks the story script player: choices, goto, skip, item checks, waits on triggered animations,
 * sound and BGM functions, and text scrolling. Scripts are reached by a new game from the title,
 * or by loading GameMainScene with SCRIPT1_FLAG set and calling StartScript on its component.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("loop")]
public class StoryTests
{
	const string Line = "Workshop/Story/Script/Window/Text/Line1";

	/// <summary>A new game from the title, up to script 1's choice.</summary>
	static void ToTheFirstChoice()
	{
		Player.Boot();
		Player.Do("wait 600", "A", "wait 200", "A", "wait 60");
	}

	/// <summary>The workshop after the opening, waiting for input.</summary>
	static GameMainScene Workshop()
	{
		Player.Boot();
		GlobalData.ResetSaveData();
		GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT1_FLAG);
		EngineLoop.LoadScene("GameMainScene");
		Player.Do("wait 60");
		return EngineLoop.FindPath("Workshop").GetComponent<GameMainScene>();
	}

	[Fact]
	public void AClickedChoiceJumpsToItsLabel()
	{
		ToTheFirstChoice();
		Player.Do("click Workshop/Story/Script/Choices/Choice2", "wait 10", "A", "wait 2");
		Assert.Equal("Town has a shop and a guild.", Player.Shown(Line));
	}

	[Fact]
	public void GotoSkipsTheOtherChoicesBranch()
	{
		ToTheFirstChoice();
		Player.Do("click Workshop/Story/Script/Choices/Choice1", "wait 100", "A", "wait 150");
		Assert.Equal("Let's go to town first.", Player.Shown(Line));
	}

	[Fact]
	public void SkipRunsTheLinesUpToTheChoice()
	{
		Player.Boot();
		Player.Do("wait 600", "A", "wait 100", "R", "wait 30");
		Assert.Equal("What shall I do first?", Player.Shown(Line));
		Assert.NotNull(Player.Shown("Workshop/Story/Script/Choices/Choice1/Label"));
	}

	[Fact]
	public void ItemCheckJumpsWhenTheCraftedItemIsKept()
	{
		GameMainScene scene = Workshop();
		// Product 1 in the crafted store's first slot is what script 14's item check finds, so the
		// script jumps.
		GlobalData.GetSynthesisItemId()[0] = 1;
		scene.StartScript(14);
		Player.Do("wait 120", "A", "wait 5", "A", "wait 2");
		Assert.Equal("You already made one!", Player.Shown(Line));
	}

	[Fact]
	public void TheScriptWaitsForTheAnimationItTriggers()
	{
		GameMainScene scene = Workshop();
		scene.StartScript(10);
		// The sparkle the line triggers is still active here. Only after 40 more frames does the
		// next A show the following line.
		Player.Do("wait 120", "A", "wait 40");
		Assert.Equal("Town goods arrive in this box.", Player.Shown(Line));
		Assert.True(EngineLoop.FindPath("Workshop/Story/Effect/Sparkle").activeSelf);
		Player.Do("wait 40", "A", "wait 2");
		Assert.Equal("Take them out to the bench.", Player.Shown(Line));
	}


	[Fact]
	public void SoundFunctionPlaysAfterItsDelay()
	{
		GameMainScene scene = Workshop();
		scene.StartScript(3);
		Player.Do("wait 120", "A", "wait 20");
		// Only reports from the last 20 frames are compared, so the delayed sound must come in
		// that window and be the only report there.
		int from = EngineLoop.Reported.Count;
		Player.Do("wait 20");
		Assert.Equal(new[] { "[sound] GLOBAL_SE_CURSOR_NO" }, EngineLoop.Reported.Skip(from));
	}

	[Fact]
	public void BgmFunctionsStopAndPlayTheMusic()
	{
		GameMainScene scene = Workshop();
		int from = EngineLoop.Reported.Count;
		scene.StartScript(9);
		Player.Do("wait 120");
		Assert.False(BGMSoundManager.instance.IsBgmPlay());
		Player.Do("R", "wait 400");
		// Script 9 stops the music. After the skip, the only BGM report since the script began is
		// the game BGM playing again in a loop.
		Assert.Equal(new[] { "[sound] BGM_GAME (loop)" }, EngineLoop.Reported.Skip(from).Where(l => l.Contains("BGM")));
	}

	[Fact]
	public void AfterTheWindowScrollsTheNextLineTypesFromItsStart()
	{
		Player.Boot();
		var text = Kit.Add<AliText>("Text");
		text.m_mainText = Kit.Texts("Line", text.transform, 3);
		text.m_rubyText = Kit.Texts("Ruby", text.transform, 3);
		// Three line objects get four lines of text. Four frames after the click scrolls the
		// window, Line3 holds just "d", the start of "dddd".
		text.SetText("a\nb\nc\ndddd");
		Player.Do("wait 60");
		text.OnClick();
		Player.Do("wait 4");
		Assert.Equal("d", Player.Shown("Text/Line3"));
	}
}
