/// <summary>
/// Scene numbers; the value indexes ParentScene.SCENE_STRING, so the order follows that table.
/// </summary>
public enum SCENE_NO : int
{
	TITLE_SCENE_ID,
	GAME_MAIN_SCENE_ID,
	TOWN_SCENE_ID,
	RELOAD_SCENE_ID,
	END_SCENE_ID,
}
