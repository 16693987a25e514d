/// <summary>
/// Sound effect numbers. The value indexes SESoundManager.m_seData, so the scene's clip list
/// follows this order; script data and animation events pass these values as ints.
/// </summary>
public enum GLOBAL_SE_DEFINE : int
{
	GLOBAL_SE_OK_NO,
	GLOBAL_SE_CANCEL_NO,
	GLOBAL_SE_CURSOR_NO,
	GLOBAL_SE_ERROR_NO,
	GLOBAL_SE_BOX_NO,
	GLOBAL_SE_BUY_NO,
	GLOBAL_SE_USE_ITEM_NO,
	GLOBAL_SE_MERGE_NO,
	GLOBAL_SE_ALCHEMY_START_NO,
	GLOBAL_SE_ALCHEMY_FAIL_NO,
	GLOBAL_SE_ALCHEMY_CLEAR_NO,
	GLOBAL_SE_BED_NO,
	GLOBAL_SE_QUEST_FAIL_NO,
	GLOBAL_SE_QUEST_CLEAR_NO,
	GLOBAL_SE_GO_MAP_NO,
	GLOBAL_SE_SAVE_NO,
	GLOBAL_SE_PAGE_NO,
}
