// EndScene as its scene file would hold it: the JP/EN titles, the trial texts and its two buttons
// (0 opens the download address, 1 goes back to the title).
using UnityEngine;
using UnityEngine.UI;

public static class EndSceneBuilder
{
	public static void Build()
	{
		var end = SharedScene.Build<EndScene>("End");
		Transform root = end.transform;
		end.m_titleJP = Kit.Image("TitleJP", root, "title_jp").gameObject;
		end.m_titleEN = Kit.Image("TitleEN", root, "title_en").gameObject;
		end.m_touchMask = Kit.Obj("TouchMask", root, false);
		end.m_btn = new[] { Kit.MenuButton<BaseMenuButton>("Download", root), Kit.MenuButton<BaseMenuButton>("Title", root) };
		Text[] texts = Kit.Texts("Text", root, 3);
		end.m_changeText = new[] { texts[0], texts[1], texts[2], Kit.Text("Label", end.m_btn[0].transform), Kit.Text("Label", end.m_btn[1].transform) };
	}
}
