/*
 * Animates a number shown in a Text or TextMeshProUGUI on the same object, moving it toward EndNum
 * a little each frame; SetInit jumps straight to a value with no animation.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScrollNum : MonoBehaviour
{
    public string TextFormat = string.Empty;
    public int EndNum;
    public float Speed = 3;

    private int m_curNum;
    private Text m_text;
    private TextMeshProUGUI m_txtPro;
    private bool m_bInit = false;
    void Update()
    {
        if(m_curNum == EndNum)
        {
            return;
        }

        int diff = EndNum - m_curNum;
        // Each frame moves by the remaining gap times Time.deltaTime * Speed, truncated: a gap of
        // 100 with Speed 3 and 0.02 s frames gives 6, and once the product falls below 1 it steps
        // by exactly 1 so it still reaches EndNum.
        diff = (int)Mathf.Lerp(0, diff, Time.deltaTime * Speed);
        if(diff == 0)
        {
            diff = EndNum > m_curNum ? 1 : -1;
        }

        int nNum = m_curNum + diff;
        ShowNum(nNum);
        m_curNum = nNum;
    }

    public void SetInit(int val)
    {
        m_curNum = val;
        EndNum = val;
        ShowNum(val);
    }

    private void ShowNum(int val)
    {
        if(!m_bInit)
        {
            m_bInit = true;
            m_text = transform.GetComponent<Text>();
            if(m_text == null)
            {
                m_txtPro = transform.GetComponent<TextMeshProUGUI>();
            }
        }
        if(TextFormat != string.Empty)
        {
            if(m_text != null)
            {
                m_text.text = string.Format(TextFormat, val);
            }
            else
            {
                m_txtPro.text = string.Format(TextFormat, val);
            }
        }
        else
        {
            if (m_text != null)
            {
                m_text.text = val.ToString();
            }
            else
            {
                m_txtPro.text = val.ToString();
            }
        }
    }
}
