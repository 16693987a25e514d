/*
 * Drives the guild screen: a grid of request cards, one per character, plus a back button, with
 * touch and key input both routed through OnSelect and OnPush. The m_phase field decides where
 * KeyInput goes: WAIT moves between cards, MAP forwards to the map menu, and GET_ITEM waits for A
 * or B on the item window. Pushing an idle card opens the map menu, and its callback MapEndFunc
 * charges the trip cost and stores the map and day count. Pushing a returned card rolls items into
 * the present box, clears the trip, adds experience and shows the item window until it calls
 * MapGetItemEnd. StartDraw must run before any input so the callbacks, image manager and touch
 * mask are set.
 */
using UnityEngine;

//ギルド画面
public class GuildMenu : MonoBehaviour
{
    /// <summary>
    /// Cards are laid out three per row: KeyInput treats index i as column i % 3, and ResetDraw
    /// gives card i the character id i + 1.
    /// </summary>
    public GuildWindow[] m_guildWindow;
    public MainMenuButton m_backBtn;
    public OneTimeText m_oneTText;
    public MainMenuScene m_scene;
    public MapMenu m_mapMenu;
    public ItemGetWindow m_itemGetWindow;
    public MoneyDraw m_moneyDraw;

    private ImageLoadManager m_manager;
    /// <summary>
    /// Starts as WAIT, the enum's first value, until a push opens the map menu or item window.
    /// </summary>
    private PHASE m_phase;
    /// <summary>
    /// Called when the back button is pushed after the intro script has run, to leave the guild
    /// screen.
    /// </summary>
    private AliMain.NoReturnNoArgumentFunc m_endFunc;
    /// <summary>
    /// Character of the card last pushed; MapEndFunc reads it after the map menu closes, so it has
    /// to be set before the map menu opens.
    /// </summary>
    private int m_charaId;
    /// <summary>
    /// Index of the highlighted card, or -1 when the back button is highlighted.
    /// </summary>
    private int m_select;
    private GameObject m_touchMask;

    private enum PHASE
    {
        WAIT,
        MAP,
        GET_ITEM,
        WINDOW,
    }

    public void StartDraw(AliMain.NoReturnNoArgumentFunc endFunc, ImageLoadManager manager, GameObject touchMask)
    {
        m_manager = manager;
        m_endFunc = endFunc;
        m_touchMask = touchMask;

        ResetDraw();
        m_moneyDraw.DrawStart();

        // The back button uses index -1, so OnSelect and OnPush can tell it apart from cards,
        // which use 0 and up.
        m_backBtn.SetStart(-1,
            new AliMain.NoReturnArgumentIntOneFunc(OnSelect),
            new AliMain.NoReturnArgumentIntOneFunc(OnPush),
            touchMask);

        // Start with the back button highlighted.
        OnSelect(-1);
    }

    public void ResetDraw()
    {
        for(int i = 0; i < m_guildWindow.Length; ++i)
        {
            // Slot i shows character i + 1; MapEndFunc relies on this when it refreshes card
            // m_charaId - 1.
            m_guildWindow[i].SetStart(i, i + 1,
                new AliMain.NoReturnArgumentIntOneFunc(OnSelect),
                new AliMain.NoReturnArgumentIntOneFunc(OnPush),
                m_touchMask);
        }
    }

    public void OnSelect(int no)
    {
        // Highlights exactly one target: the card at index no, or the back button when no is
        // negative.
        m_select = no;

        for(int i = 0; i < m_guildWindow.Length; ++i)
        {
            m_guildWindow[i].SetSelect(i == no);
        }

        m_backBtn.SetSelect(no < 0);
    }

    public void OnPush(int no)
    {
        // Until SCRIPT5_FLAG is set (MapEndFunc sets it after the first trip is chosen), back
        // plays script 5 and does not leave, while a card plays script 6 and then carries on with
        // the push.
        if(!GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT5_FLAG))
        {
            if(no < 0)
            {
                m_scene.StartScript(5);
                return;
            }
            else
            {
                m_scene.StartScript(6);
            }
        }

        if(no >= 0)
        {
            //依頼カード

            m_charaId = m_guildWindow[no].GetId();
            short mapId;
            short day;
            // A mapId of 0 means the character is at the guild; a positive mapId with day above 0
            // means it is still travelling, and then the push does nothing here.
            GlobalData.GetCharaMap(m_charaId, out mapId, out day);

            if(mapId > 0)
            {
                //冒険中 日数0で帰還

                if(day <= 0)
                {
                    // The trip is over: rebuild the character's stats from its current experience,
                    // then load the map data for its harvest rank.
                    int charaExp = GlobalData.GetCharaExp(m_charaId);
                    CharaData charaData = GlobalFileData.GetCharaData(m_charaId, charaExp);
                    MapData mapData = GlobalFileData.GetMapData(mapId, charaData.harvest);
                    MapOneData mapOne = GlobalFileData.GetMapOneData(mapId);

                    // The item count starts at 1 and grows with carry rank; for example, carry 3
                    // gives 1 + 1 + GetRandom(2). Any other carry value keeps 1.
                    int count = 1;
                    //キャパでアイテム数が変化する
                    switch(charaData.carry)
                    {
                    case 1: count += AliMain.GetRandom(2); break;
                    case 2: count += AliMain.GetRandom(3); break;
                    case 3: count += 1 + AliMain.GetRandom(2); break;
                    case 4: count += 1 + AliMain.GetRandom(3); break;
                    case 5: count += 2 + AliMain.GetRandom(2); break;
                    }
                    //最大8個
                    if(count > 8)
                    {
                        count = 8;
                    }
                    // An item that doesn't fit in the present box is stored as 0 and sets err;
                    // ItemGetWindow skips ids of 0 and shows its error line when err is true.
                    int[] itemId = new int[count];
                    bool err = false;
                    for(int i = 0; i < itemId.Length; ++i)
                    {
                        itemId[i] = GlobalFileData.GetRandomMapItemId(mapData);
                        //プレゼントボックスに加える,一杯だとfalse
                        if(!GlobalData.AddPresentBoxItem(itemId[i]))
                        {
                            err = true;
                            itemId[i] = 0;
                        }
                    }
                    // Clearing map and days makes the character idle again, so the card shows its
                    // status after ResetDraw.
                    GlobalData.SetCharaMap(m_charaId, 0, 0);

                    //経験値を貯める
                    GlobalData.AddCharaExp(m_charaId, mapOne.exp);

                    //所持金変化はないので表示は変えない

                    m_phase = PHASE.GET_ITEM;
                    // Input goes to the item window until it calls MapGetItemEnd.
                    m_itemGetWindow.StartDraw(m_manager, itemId, err,
                        new AliMain.NoReturnNoArgumentFunc(MapGetItemEnd));

                    // Redraw this card in its idle state and keep it highlighted, because the
                    // highlighted button changes between states.
                    m_guildWindow[no].ResetDraw();
                    m_guildWindow[no].SetSelect(true);

                    return;
                }
            }
            else
            {
                // Idle character: open the map menu to pick a destination; MapEndFunc receives the
                // chosen map.
                m_mapMenu.gameObject.SetActive(true);
                m_mapMenu.StartDraw(m_charaId,
                    new AliMain.NoReturnArgumentIntOneFunc(MapEndFunc),
                    m_touchMask);
                m_phase = PHASE.MAP;

                return;
            }
        }
        else
        {
            // Back button pushed after the intro script has run: leave the screen.
            m_endFunc();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Called by the owner for key input; it acts on the current m_phase.
    /// </summary>
    public void KeyInput()
    {
        switch(m_phase)
        {
        case PHASE.WAIT:
            // Ignore keys while any button is playing its push animation, which for cards also
            // covers the time the touch mask is shown.
            for(int i = 0; i < m_guildWindow.Length; ++i)
            {
                if(m_guildWindow[i].IsPushAnim())
                {
                    return;
                }
            }
            if(m_backBtn.IsPushAnim())
            {
                return;
            }

            //キー入力

            if(GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_A))
            {
                // A pushes the highlighted target.
                if(m_select < 0)
                {
                    m_backBtn.OnPush();
                }
                else
                {
                    m_guildWindow[m_select].OnPush();
                }
            }
            else if(GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_B))
            {
                // B highlights the back button and pushes it.
                OnSelect(-1);
                m_backBtn.OnPush();
            }
            else if(GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_UP))
            {
                // Up from the back button wraps to the last visible, pushable card, scanning from
                // the end; if there is none the key is ignored.
                if(m_select < 0)
                {
                    for(int i = m_guildWindow.Length - 1; i >= 0; --i)
                    {
                        if(m_guildWindow[i].gameObject.activeSelf &&
                            m_guildWindow[i].IsButton())
                        {
                            m_select = i;
                            break;
                        }
                    }
                    if(m_select < 0)
                    {
                        return;
                    }
                }
                else
                {
                    // A card in the top row (0 to 2) moves up to the back button.
                    if(m_select < 3)
                    {
                        m_select = -1;
                    }
                    else
                    {
                        // Otherwise go to the card directly above. If that card can't be pushed,
                        // take the first pushable card in the top row, or the back button if none
                        // is; for example, from 4 with card 1 travelling, it checks 0, 1 and 2.
                        if(m_guildWindow[m_select - 3].IsButton())
                        {
                            m_select -= 3;
                        }
                        else
                        {
                            for(int i = 0; i < 3; ++i)
                            {
                                if(m_guildWindow[i].gameObject.activeSelf &&
                                    m_guildWindow[i].IsButton())
                                {
                                    m_select = i;
                                    break;
                                }
                            }
                            if(m_select >= 3)
                            {
                                m_select = -1;
                            }
                        }
                    }
                }
                // Apply the move by calling OnPush on the new target, with m_select already
                // updated.
                if(m_select < 0)
                {
                    m_backBtn.OnPush();
                }
                else
                {
                    m_guildWindow[m_select].OnPush();
                }
            }
            else if(GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_DOWN))
            {
                // Down from the back button goes to the first visible, pushable card; if there is
                // none the key is ignored.
                if(m_select < 0)
                {
                    for(int i = 0; i < m_guildWindow.Length; ++i)
                    {
                        if(m_guildWindow[i].gameObject.activeSelf &&
                            m_guildWindow[i].IsButton())
                        {
                            m_select = i;
                            break;
                        }
                    }
                    if(m_select < 0)
                    {
                        return;
                    }
                }
                else
                {
                    if(m_select < 3)
                    {
                        // From the top row go to the card below. If that card can't be pushed,
                        // take the first pushable card from index 3 on, or the back button if none
                        // is.
                        if(m_guildWindow[m_select + 3].IsButton())
                        {
                            m_select += 3;
                        }
                        else
                        {
                            for(int i = 3; i < m_guildWindow.Length; ++i)
                            {
                                if(m_guildWindow[i].gameObject.activeSelf &&
                                    m_guildWindow[i].IsButton())
                                {
                                    m_select = i;
                                    break;
                                }
                            }
                            if(m_select < 3)
                            {
                                m_select = -1;
                            }
                        }
                    }
                    else
                    {
                        // Down from any lower row goes to the back button.
                        m_select = -1;
                    }
                }
                if(m_select < 0)
                {
                    m_backBtn.OnPush();
                }
                else
                {
                    m_guildWindow[m_select].OnPush();
                }
            }
            else if(GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_LEFT))
            {
                // Left only moves within a row, using column m_select % 3. It steps one card left,
                // or two when the neighbour can't be pushed; for example, from index 5 with card 4
                // travelling it tries 3. If neither can be pushed the key is ignored.
                if(m_select >= 0 && (m_select % 3) > 0)
                {
                    if(m_guildWindow[m_select - 1].IsButton())
                    {
                        --m_select;
                    }
                    else
                    {
                        if((m_select % 3) > 1)
                        {
                            if(m_guildWindow[m_select - 2].IsButton())
                            {
                                m_select -= 2;
                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                    m_guildWindow[m_select].OnPush();
                }
            }
            else if(GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_RIGHT))
            {
                // Right mirrors left: from column 0 or 1 it steps one card, or two from column 0;
                // for example, from index 3 with card 4 travelling it tries 5.
                if(m_select >= 0 && (m_select % 3) < 2)
                {
                    if(m_guildWindow[m_select + 1].IsButton())
                    {
                        ++m_select;
                    }
                    else
                    {
                        if((m_select % 3) < 1)
                        {
                            if(m_guildWindow[m_select + 2].IsButton())
                            {
                                m_select += 2;
                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                    m_guildWindow[m_select].OnPush();
                }
            }
            break;
        case PHASE.WINDOW:
            // Forward input to the scene's window, and go back to WAIT once the window is gone.
            m_scene.WindowInput();
            if(!m_scene.IsWindow())
            {
                m_phase = PHASE.WAIT;
            }
            break;
        case PHASE.MAP:
            m_mapMenu.KeyInput();
            break;
        case PHASE.GET_ITEM:
            // A or B closes the item window.
            if(GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_A) ||
                GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_B))
            {
                m_itemGetWindow.OnPush();
            }
            break;
        }
    }

    /// <summary>
    /// Callback from the map menu; a map above 0 is the chosen destination, and any other value
    /// closes the menu without changes.
    /// </summary>
    public void MapEndFunc(int map)
    {
        if(map > 0)
        {
            //キャラ状態に旅の情報を入れる

            //所持金,日数情報を得る

            int charaExp = GlobalData.GetCharaExp(m_charaId);
            CharaData charaData = GlobalFileData.GetCharaData(m_charaId, charaExp);
            // Trip length comes from the map data for the character's move rank. Cost is money per
            // day times days; for example, 50 per day over 3 days takes 150.
            MapData mapData = GlobalFileData.GetMapData(map, charaData.move);

            //所持金を引いて終了
            int coin = charaData.money * mapData.day;
            m_moneyDraw.AddMoney(-coin);

            //キャラ状態にマップ,日数を追加
            GlobalData.SetCharaMap(m_charaId, (short)map, (short)mapData.day);
            //依頼カードを更新
            m_guildWindow[m_charaId - 1].ResetDraw();
            OnSelect(-1);

            if(!GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT5_FLAG))
            {
                // Marks the intro as done, so OnPush stops starting scripts 5 and 6.
                GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT5_FLAG);
            }
        }
        m_mapMenu.gameObject.SetActive(false);
        m_phase = PHASE.WAIT;
    }

    /// <summary>
    /// Closes the item window and hands input back to card navigation.
    /// </summary>
    public void MapGetItemEnd()
    {
        m_itemGetWindow.EndDraw();
        m_phase = PHASE.WAIT;
    }
}
