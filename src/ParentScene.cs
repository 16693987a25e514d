/*
 * Base scene component that forwards fades, BGM, sound effects, message windows and save file
 * reads and writes to the MainScene in m_main, and adds scene loading and text lookup helpers.
 * Start sets up GameInput for the fixed platform and registers this scene with StaticSE and
 * StaticWindow. It then initializes global data and hands PurposeWindowSePlay to m_main as its
 * sound callback. Update polls input each frame, so a subclass that hides Start or Update, as
 * ReloadScene does, must call base.Start and base.Update to keep that setup.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ParentScene : MonoBehaviour {
    public SCENE_NO m_nowSceneNo;
    /// <summary>
    /// GetSceneString indexes this array by the integer value of a SCENE_NO, so the entry order
    /// must follow that enum's values.
    /// </summary>
    private string[] SCENE_STRING = {"TitleScene" ,
			"GameMainScene" ,
			"MainMenuScene" ,
			"ReloadScene" ,
            "EndScene",
            "TestScene"
	};

    public enum ALI_PLATFORM : int{
		ALI_PLATFORM_UNKNOWN	,
		ALI_PLATFORM_WINDOWS	,
		ALI_PLATFORM_ANDROID	,
		ALI_PLATFORM_IOS		,
	}

	public enum BGM_NO : int
    {
        BGM_TITLE   ,
        BGM_GAME    ,
        BGM_ENDING  ,
        BGM_HAPPYENDING ,
    }
    /// <summary>
    /// Start casts this to int before passing it to GameInput.Initialize, so WINDOWS arrives as 1.
    /// </summary>
    public const ALI_PLATFORM g_Platform = ALI_PLATFORM.ALI_PLATFORM_WINDOWS;
    private const bool m_debug = false;



    public MainScene m_main;

    public void BWIn(float timer = 0.5f) {
        m_main.BWIn(timer);
    }
    public void BlackOut(float timer = 0.5f) {
        m_main.BlackOut(timer);
    }
    public void WhiteOut(float timer = 0.5f) {
        m_main.WhiteOut(timer);
    }
    public bool IsBWOIEnd() {
        return m_main.IsBWOIEnd();
    }

    // 指定したNoのシーンを読み込む
    protected void NextScene( SCENE_NO scene )
    {
        SceneManager.LoadSceneAsync(GetSceneString(scene));
    }

    // ローディングオブジェクトの表示設定
    public void SetLoadingVisible(bool visible)
    {
        // ローディング表示設定
        m_main.SetLoadingVisible(visible);
    }

    // デバッグ文字列設定
    public void SetDebugText( string text ){
        m_main.SetDebugText(text);
    }

    public void SetBGMVolume(float vol) {
         m_main.SetBGMVolume(vol);
    }
    public bool IsBGMPlay(int no = 0) {
        return m_main.IsBgmPlay(no);
    }
    public void BGMPlay(int no = 0)
    {
        m_main.BGMPlay(no);
    }
    public void BGMPlay(BGM_NO no  ){
        // BGM_NO values start at 0, so BGM_TITLE plays track 0 and BGM_HAPPYENDING plays track 3.
        m_main.BGMPlay((int)no);
    }
    public bool IsSePlay(int no) {
        return m_main.IsSePlay(no);

    }
    public bool IsAllSePlay() { return m_main.IsAllSePlay(); }
    public void SEPlay(int no , AudioClip clip)
    {
        m_main.SEPlay(no , clip);
    }
    public void SEPlay(int no , GLOBAL_SE_DEFINE seNo)
    {
        m_main.SEPlay(no, seNo);
    }
    public bool SEPlay(AudioClip clip) { return m_main.SEPlay(clip); }
    public bool SEPlay(GLOBAL_SE_DEFINE seNo) { return m_main.SEPlay(seNo); }
    public bool SEPlay(GLOBAL_SE_DEFINE seNo, bool loop) { return m_main.SEPlay(seNo , loop); }
    public int GetSeNo(){
       return  m_main.GetSeNo();
    }
    public void SeAllLoopStop()
    {
        m_main.SeAllLoopStop();
    }

    //キャンセル音再生
    public void CancelSePlay()
    {
        SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_CANCEL_NO);
    }
    public void KetteiSePlay()
    {
        SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_OK_NO);
    }
    public void CursorSePlay() {
        SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_CURSOR_NO);
    }
    
    public void SetSEVolume(float vol)
    {
        m_main.SetSEVolume(vol);
    }

    public delegate void KetteiSePlayFunc();
    /// <summary>
    /// Start hands this to m_main as its sound callback. 2 plays the cursor sound and 0 the OK
    /// sound; any other value, such as 1 or -1, plays the cancel sound.
    /// </summary>
    public void PurposeWindowSePlay(int no)
    {
        if (no == 2) CursorSePlay();
        else if(no == 0)KetteiSePlay();
        else CancelSePlay();
    }
    protected void StartLoadData( string fileName = "save.bin")
    {
        m_main.StartLoadSaveData(fileName);
    }
    public virtual void StartGameSave() { }


    public void StartMenuSaveData()
    {
        StartSaveData();
    }

	public void StartSaveData(){
        // This always writes save.bin, the same name StartLoadData reads by default, with the
        // bytes from GlobalData.GetSaveBin.
        m_main.StartSaveSaveData("save.bin" , GlobalData.GetSaveBin() );
	}
    protected void StartSaveData(string fileName, byte[] data , bool timer = true)
    {
        m_main.StartSaveSaveData(fileName, data , timer);
    }

    /// <summary>
    /// The field is static, so its value survives scene changes and is shared by every ParentScene.
    /// It starts at 0, and once set the shown code only stores 1 (loaded, or no data) or -1 (the
    /// bytes failed to parse).
    /// </summary>
    static int m_saveDataLoadFlag;
    /// <summary>
    /// Returns 0 while m_main is still loading. On the first call after loading ends, it reads the
    /// bytes once. Null data counts as success and gives 1, a null parse result gives -1, and
    /// parsed data goes to GlobalData. Later calls return the cached value without reading again.
    /// </summary>
    protected int CheckLoadData() {
        if (m_main.IsSaveDataEnd()) {
            if (m_saveDataLoadFlag != 0) return m_saveDataLoadFlag;
            {
                byte[] saveData = m_main.GetSaveData();
                m_saveDataLoadFlag = 1;
                if (saveData != null) {
                    SaveData data = SaveData.SaveDataFromByte(saveData);
                    if (data == null) {
                        m_saveDataLoadFlag = -1;
                    }
                    else {
                        GlobalData.SetSaveData(data);
                    }
                }
                return m_saveDataLoadFlag;
            }
        }
        return 0;
    }
    protected  void ResetSaveDataFlag()
    {
        // Overwrites any cached result, including -1, so later CheckLoadData calls report 1 as
        // soon as loading has ended, without parsing again.
        m_saveDataLoadFlag = 1;
    }

    public byte[] GetSaveData()
    {
        return m_main.GetSaveData();
    }
    public bool IsSaveDataEnd()
    {
        return m_main.IsSaveDataEnd();
    }
    public bool IsSaveDataOk()
    {
        return m_main.IsSaveDataOk();
    }

    // Use this for initialization

    protected void Start()
    {
        
        GameInput.Initialize((int)g_Platform);

        StaticSE.SetScene(this);
        StaticWindow.SetScene(this);

        // Any exception here is swallowed. If GlobalDataInit throws, the item init and the sound
        // callback registration are skipped with no error reported.
        try {
            m_main.GlobalDataInit();
            GlobalFileData.StaticItemInit();

            m_main.SetSePlay(PurposeWindowSePlay);

        } catch (Exception) { }
    }
    protected bool IsInit()
    {
        return m_main.IsGlobalDataInit();
    }
    public void StartWindow(string text ,int buttonNum = 0, string[] buttonText = null   , PurposeWindow.SelectEndFunc endFunc = null )
    {
        m_main.StartWindow(text , buttonNum , buttonText , endFunc   );
    }

    public void StartYNWindow( string text)
    {
        // Yes is button 0 and No is button 1, so callers such as SaveLoadWindow treat
        // GetWindowSelectButton() == 0 as yes.
        StartWindow(text , 2 ,
            new string[] { GlobalData.GetStringData("ST_YES") , GlobalData.GetStringData("ST_NO")  }
            );
    }
    public bool IsWindow()
    {
        return m_main.IsWindow(); 
    }
    public int GetWindowSelectButton()
    {
        return m_main.GetWindowSelectButton();
    }
    public void WindowInput(){
        m_main.WindowInput();
    }
    // Update is called once per frame
    protected void Update()
    {
        
        GameInput.InputUpdate();
    }

    private string GetSceneString( SCENE_NO scene )
	{
            // The array has six entries, so a value that is negative or 6 and above throws
            // IndexOutOfRangeException.
            return SCENE_STRING[(int)scene];
	}

	static public void SetText( string nodeName , string textId )
	{
		// Returns quietly when no object has that name or the object has no Text component.
		GameObject textObj = GameObject.Find(nodeName);
		if(textObj == null)return;
		Text textComp = textObj.GetComponent<Text>();
		if(textComp == null)return;
		SetText(textComp , textId);
	}
	static public void SetText( Text text , string textId )
	{
        text.text = GlobalData.GetStringData(textId);
	}
	static public void SetText( TextMesh text , string textId )
	{
        text.text = GlobalData.GetStringData(textId);
	}
    public virtual void ToTitle() { } 

}
