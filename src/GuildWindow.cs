/*
 * One guild request card for a character, showing one of three states read from that character's
 * map and day record. An idle card shows status ranks and the daily cost; a travelling card shows
 * the map and the days left; a returned card is ready to collect. Only idle and returned cards
 * count as pushable, and each of them highlights and animates its own button: m_anim for idle and
 * m_clearBtn for returned. GuildMenu calls ResetDraw after every change to the record.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuildWindow : BaseMenuButton
{
    public Text[] m_text;
    public RankImg[] m_rankImg;
    public MapImg m_mapImg;
    public ImageNumber m_moner;
    public ImageNumber m_day;
    public ButtonSelecAnim m_clearBtn;
    public GameObject m_order;
    public GameObject m_noOrder;
    public GameObject m_onOrder;
    public GameObject m_clear;

    private int m_id;
    private CharaData m_charaData;

    public override bool IsPushAnim()
    {
        // Also counts as busy while the shared touch mask is shown, which OnPush turns on before
        // the press animation.
        if(base.IsPushAnim())
        {
            return true;
        }

        return m_touchMask != null && m_touchMask.activeSelf;
    }

    public void SetStart(int no, int id,
        AliMain.NoReturnArgumentIntOneFunc selectFunc,
        AliMain.NoReturnArgumentIntOneFunc endFunc,
        GameObject touchMask)
    {
        // m_id must be set before ResetDraw, because ResetDraw reads the record for this id.
        m_id = id;

        ResetDraw();

        base.SetStart(no, selectFunc, endFunc, touchMask);
    }

    public void ResetDraw()
    {
        //カードの状態を変更

        short map;
        short day;
        GlobalData.GetCharaMap(m_id, out map, out day);
        // A positive map means a trip has been taken: either still travelling or returned.
        if(map > 0)
        {
            //状態は旅に出るはなし

            m_order.SetActive(true);
            m_noOrder.SetActive(false);

            m_mapImg.SetDraw(map - 1);

            // A day count of 0 or less means the trip has ended and the items can be collected.
            if(day <= 0)
            {
                //旅から帰ってきた

                m_onOrder.SetActive(false);
                m_clear.SetActive(true);

                m_text[1].text = GlobalData.GetStringData("ST_ORDER_CLEAR");
            }
            else
            {
                m_clear.SetActive(false);
                m_onOrder.SetActive(true);

                m_day.SetNumber(day);
            }
        }
        else
        {
            //旅に出てない

            m_order.SetActive(false);
            m_noOrder.SetActive(true);

            //ステータス表示

            int exp = GlobalData.GetCharaExp(m_id);
            // Ranks and cost come from stats rebuilt from the current experience, so they follow
            // level-ups.
            m_charaData = GlobalFileData.GetCharaData(m_id, exp);

            m_rankImg[0].SetDraw(m_charaData.battle);
            m_rankImg[1].SetDraw(m_charaData.move);
            m_rankImg[2].SetDraw(m_charaData.harvest);
            m_rankImg[3].SetDraw(m_charaData.carry);

            m_moner.SetNumber(m_charaData.money);

            m_text[0].text = GlobalData.GetStringData("ST_ORDER");
            // Labels 2 to 5 take ST_STATUS1 to ST_STATUS4, matching the four rank images.
            for(int i = 2; i < 6; ++i)
            {
                m_text[i].text = GlobalData.GetStringData("ST_STATUS" + (i - 1).ToString());
            }
            m_text[6].text = GlobalData.GetStringData("ST_PER_DAY");
        }
    }

    //押せる状態
    public bool IsButton()
    {
        //カードの状態
        if(m_noOrder.activeSelf)
        {
            return true;
        }
        if(m_clear.activeSelf)
        {
            return true;
        }

        // A travelling card is the only state that can't be pushed.
        return false;
    }

    //キャラクタID
    public int GetId()
    {
        return m_id;
    }

    public override void SetSelect(bool select)
    {
        // Highlights whichever button the current state shows.
        m_select = select;
        if(m_noOrder.activeSelf)
        {
            m_anim.SetSelect(select);
        }
        else
        {
            m_clearBtn.SetSelect(select);
        }
    }

    public override void OnPush()
    {
        //状態で動作を変える

        if(m_select)
        {
            if(m_touchMask != null)
            {
                m_touchMask.SetActive(true);
            }

            StaticSE.KetteiSePlay();
            if(m_noOrder.activeSelf)
            {
                m_anim.StartOnAnim(new ButtonSelecAnim.OnAnimEndFunc(OnPushEnd));
            }
            else
            {
                m_clearBtn.StartOnAnim(new ButtonSelecAnim.OnAnimEndFunc(OnPushEnd));
            }
        }
        else
        {
            base.OnPush();
        }
    }
}
