/*
 * Shows the cup help screen and highlights the panel for the cup's current race stage. Awake binds
 * three highlight panels and their animators once, and each Active call reads the stage from
 * CupProxy and turns on at most one highlight. BindWidgets must run before ShowInfo, because
 * ShowInfo indexes the arrays that BindWidgets fills.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;



public class CupHelpView : UIView
{
    Text m_txtTimeDesc;
    Transform[] m_panEff;
    Animator[] m_ani;


    public CupHelpView() : base(UIType.Normal, UIMode.HideOther, UICollider.None)
    {
        UIName = "UI_CupHelp";
        UIPath = PathUtil.GetUIPath(UIName);
        m_ani = new Animator[4];
        m_panEff = new Transform[4];
    }

    private void ShowInfo()
    {
        CupProxy cupProxy = (CupProxy)AppFacade.Instance.RetrieveProxy(CupProxy.NAME);
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;

        enCupRaceStage showingRaceStage = cupProxy.m_cupRaceStage;
        // Stage integer values 3 through 5 map to slots 0 to 2. A slot's animator runs and its
        // highlight shows only when the slot's number equals the current stage's value and the cup
        // is not Closed. Every other slot is frozen at speed 0 and hidden.
        for (int i = 3; i <= 5; i++)
        {
            int index = i - 3;
            Transform panEff = m_panEff[index];

            if (i == (int)showingRaceStage && showingRaceStage != enCupRaceStage.Closed)
            {
                m_ani[index].speed = 1;
                panEff.gameObject.SetActive(true);
            }
            else
            {
                m_ani[index].speed = 0;
                panEff.gameObject.SetActive(false);
            }
         
        }
    }



    string GetNumString(int num)
    {
        // Pads to two digits: 7 becomes "07", while 12 stays "12".
        if (num < 10)
        {
            return "0" + num;
        }
        else
        {
            return num.ToString();
        }

    }




    public override void Awake(GameObject go)
    {
        base.Awake(go);
        BindWidgets();
    }



    public override void Active()
    {
        base.Active();
        ShowInfo();
    }



    void BindWidgets()
    {
        m_txtTimeDesc = GoHelper.Get<Text>(transform, "txt_rule_1", false);

        string[] goName = { "img_bg_out", "img_bg_top", "img_bg_finals" };
        for (int i = 0; i < 3; i++)
        {
            Transform parent = GoHelper.Get<Transform>(transform, goName[i], false);
            // Highlight objects carry a 1-based suffix, so slot 0 binds img_bg_current1. The
            // slot's animator comes from the matching background object in goName.
            m_panEff[i] = GoHelper.Get<Transform>(transform, "img_bg_current" + (i + 1), false);
            m_ani[i] = parent.GetComponent<Animator>();
        }
    }



    public override void Hide()
    {
        base.Hide();
    }

}
