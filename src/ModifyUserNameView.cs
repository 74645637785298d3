/*
 * Rename panel with a name input, a rename button and a card-count label placed on that button.
 * Assigning NameCardQuantity updates the label. The button sends VIEW_USER_RENAME_ON_CLICK with
 * the typed text only when the nickname check passes.
 */
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ModifyUserNameView : MonoBehaviour {

    private InputField m_nameInput;
    private TextMeshProUGUI m_nameCards;
    private TButton m_reName;

    private int m_nameCardQuantity;

    public int NameCardQuantity
    {
        get { return m_nameCardQuantity; }
        set
        {
            // Stores the count and refreshes the label, so setting the property is enough to
            // update the display.
            m_nameCardQuantity = value;
            UIHelper.SetText(m_nameCards, value.ToString());
        }
    }


    public void Initwidget()
    {
        m_nameInput = GoHelper.Get<InputField>(transform, "img_bg_name");
        m_nameInput.keyboardType = TouchScreenKeyboardType.Default;
        m_nameInput.onValueChanged.AddListener((string text) =>
        {
            // Each edit logs the length, then strips every UTF-16 surrogate code unit (category
            // Cs). This removes characters outside the Basic Multilingual Plane.
            Debug.Log("----" + Engine.StringHelper.GetLength(m_nameInput.text));

            //匹配Emoji表情
            m_nameInput.text = Regex.Replace(m_nameInput.text, @"\p{Cs}", string.Empty);
        });
        m_reName = GoHelper.Get<TButton>(transform, "btn_modify");
        m_nameCards= GoHelper.Get<TextMeshProUGUI>(m_reName.transform, "txt_modify");

        m_reName.onClick.AddListener(() =>
        {
            Debug.Log(m_nameInput.text.Length);
            // If the nickname check fails, nothing is sent and the mediator never sees the
            // request.
            if (DataWrapperHelper.UserNicknameTip(m_nameInput.text) == false)
            {
                return;
            }

            AppFacade.Instance.SendNotification("VIEW_USER_RENAME_ON_CLICK", m_nameInput.text);
        });
    }
}
