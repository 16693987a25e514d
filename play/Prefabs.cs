// The prefabs that the story scripts instantiate by key (Addressables.InstantiateAsync): the
// characters chara<N> and the backgrounds bg<N>. Hooked as Addressables.PrefabBuilder.
using System.Collections.Generic;
using UnityEngine;

public static class Prefabs
{
	/// <summary>Each character and how many faces (face1..faceN) it has.</summary>
	static readonly Dictionary<string, int> Faces = new Dictionary<string, int> { { "chara1", 3 }, { "chara2", 2 } };

	/// <summary>Builds the prefab for a key; null for a key that has none, as a failed load gives.</summary>
	public static GameObject Build(string key)
	{
		if (Faces.TryGetValue(key, out int faces))
		{
			return Chara(key, faces);
		}
		if (key == "bg1" || key == "bg2")
		{
			return Kit.Image(key, null, key).gameObject;
		}
		return null;
	}

	/// <summary>A character: child 0 is the body that the script shows and hides, with its faces under "face".</summary>
	static GameObject Chara(string key, int faces)
	{
		var chara = Kit.Add<AliScriptChara>(key);
		Transform body = Kit.Image("Body", chara.transform, key).transform;
		Transform face = Kit.Obj("face", body).transform;
		for (int i = 1; i <= faces; i++)
		{
			Kit.Image("face" + i, face, key + "_face" + i);
		}
		return chara.gameObject;
	}
}
