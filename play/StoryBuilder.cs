// The story part of a scene as its scene file would hold it: ScriptMove with its AliScript, the
// text window (name, typed lines with their ruby lines, skip icon), the choice buttons, the nodes
// that the loaded backgrounds and characters go under, and the animator that the scripts trigger.
// The workshop (GameMainScene) and the town (MainMenuScene) build it with Build.
using UnityEngine;
using UnityEngine.UI;

public static class StoryBuilder
{
	const int Lines = 3;
	const int Choices = 2;

	public static ScriptMove Build(Transform parent)
	{
		var move = Kit.Add<ScriptMove>("Story", parent);
		// The scripts load their characters (chara<N>) and backgrounds (bg<N>) by key, so the
		// scene registers none of its own.
		move.m_chara = new AliScriptChara[0];
		move.m_scriptBg = new GameObject[0];

		var script = Kit.Add<AliScript>("Script", move.transform);
		move.m_script = script;
		script.m_bgNode = Kit.Obj("Bgs", script.transform).transform;
		script.m_charaNode = Kit.Obj("Charas", script.transform).transform;

		// The window shows while the animator's "Start" is on; a click on it is a touch.
		GameObject window = Kit.Obj("Window", script.transform, false);
		script.gameObject.AddComponent<Kit.ClipActive>().m_target = window;
		script.gameObject.AddComponent<Animator>()
			.AddState("Hide", 1, true)
			.AddState("Show", 1, true)
			.AddTransition("Hide", "Show", "Start", 1)
			.AddTransition("Show", "Hide", "Start", 0)
			.AddEvent("Show", 0, "OnShow", 1)
			.AddEvent("Hide", 0, "OnShow", 0);
		Kit.Click(window, script.TouchFunc);
		script.m_nameText = Kit.Text("Name", window.transform);
		var text = Kit.Add<AliText>("Text", window.transform);
		text.m_mainText = new Text[Lines];
		text.m_rubyText = new Text[Lines];
		for (int i = 0; i < Lines; i++)
		{
			text.m_rubyText[i] = Kit.Text("Ruby" + (i + 1), text.transform);
			text.m_rubyText[i].fontSize = 14;
			text.m_rubyText[i].rectTransform.sizeDelta = new Vector2(800, 20);
			text.m_mainText[i] = Kit.Text("Line" + (i + 1), text.transform);
			text.m_mainText[i].fontSize = 28;
			text.m_mainText[i].rectTransform.sizeDelta = new Vector2(800, 40);
		}
		script.m_windowText = text;
		move.m_skipBtn = Kit.SwitchIcon("Skip", window.transform);
		Kit.Click(move.m_skipBtn.gameObject, move.OnScriptSkip);

		// The choice buttons: the animator's "Button" is how many show, 0 closes them.
		var select = Kit.Add<AliScriptSelectButton>("Choices", script.transform);
		script.m_selectButton = select;
		select.m_buttonText = new Text[Choices];
		var shown = select.gameObject.AddComponent<Kit.ClipCount>();
		shown.m_targets = new GameObject[Choices];
		Animator choices = select.gameObject.AddComponent<Animator>()
			.AddState("Closed", 1, true)
			.AddEvent("Closed", 0, "OnShow", 0);
		for (int i = 0; i < Choices; i++)
		{
			GameObject b = Kit.Obj("Choice" + (i + 1), select.transform, false);
			select.m_buttonText[i] = Kit.Text("Label", b.transform);
			int no = i;
			Kit.Click(b, () => select.OnClick(no));
			shown.m_targets[i] = b;
			string open = "Open" + (i + 1);
			choices.AddState(open, 1, true)
				.AddTransition("Closed", open, "Button", i + 1)
				.AddTransition(open, "Closed", "Button", 0)
				.AddEvent(open, 0, "OnShow", i + 1);
		}

		// The animator that functions 2 and 3 trigger and wait for: "Start" and "Start1" each play
		// a finite clip that stays at its end.
		GameObject effect = Kit.Obj("Effect", move.transform);
		GameObject sparkle = Kit.Image("Sparkle", effect.transform, "effect").gameObject;
		sparkle.SetActive(false);
		effect.AddComponent<Kit.ClipActive>().m_target = sparkle;
		Animator anim = effect.AddComponent<Animator>().AddState("Idle", 1, true);
		foreach (string n in new[] { "", "1" })
		{
			anim.AddState("Anim" + n, 1)
				.AddTransition(null, "Anim" + n, "Start" + n)
				.AddEvent("Anim" + n, 0, "OnShow", 1)
				.AddEvent("Anim" + n, 1, "OnShow", 0);
		}
		move.m_scriptAnim = new[] { anim };
		return move;
	}
}
