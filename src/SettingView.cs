/*
 * Drives the settings panel: it binds its widgets on Awake, fills account, toggle and user-id
 * state when InitView is called, and sends user choices out as notifications, SettingUtil writes
 * or direct manager calls. Awake first sends command_setting, which runs SettingViewCommand to
 * register a SettingMediator holding this view. It then caches the account buttons and the bottom
 * widgets. Active and Hide wrap the base lifecycle in popup and fade animations. The account
 * buttons and the logout button check the game state and refuse to act while a game is running.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;


public class SettingView : UIView
{
  Transform m_bindExplanImage;
  /// <summary>
  /// Panel explaining account binding. It is hidden at bind time and shown only while m_explanState
  /// is On.
  /// </summary>
  Transform m_bindExplan;

  TButton m_googlePlay;
  TButton m_facebook;
  TButton m_gamecenter;

  TextMeshProUGUI m_version;
  TextMeshProUGUI m_gpAccount;
  TextMeshProUGUI m_fbAccount;
  TextMeshProUGUI m_uid;

  TextMeshProUGUI m_useVoice;
  TextMeshProUGUI m_useLanguage;

  TButton m_logout;
  TButton m_exit;

  /// <summary>
  /// Starts as Normal, which the explanation button treats the same as Off, so the first click
  /// opens the panel.
  /// </summary>
  enExplanState m_explanState;


  /// <summary>
  /// SettingViewCommand is registered under command_setting here, before Awake sends that
  /// notification, so the notification has a handler when Awake runs.
  /// </summary>
  public SettingView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
  {
    UIName = "UI_Set";
    UIPath = PathUtil.GetUIPath(UIName);

    AppFacade.Instance.RegisterCommand("command_setting", typeof(SettingViewCommand));
  }

  public override void Awake(GameObject go)
  {
    base.Awake(go);
    go.AddComponent<ScreenSafeAreaAdapter>();

    // Passes this view as the notification body; SettingViewCommand casts it back and wraps it in
    // a new SettingMediator.
    AppFacade.Instance.SendNotification("command_setting", this);

    // Caches m_googlePlay, m_facebook, m_gpAccount and m_fbAccount, which UpdateBtnState and
    // InitView read later.
    BindState();

    // Caches m_uid, m_logout and m_exit; UpdateBtnState and LogoutState use the last two, so they
    // depend on this having run.
    BindButtomWidgets();
  }

  //the whole ui is active and view is playing popup frender 
  public override void Active()
  {
    base.Active();
    // Announces that the view needs its data filled in, before the popup animation starts.
    AppFacade.Instance.SendNotification("view_setting_init_view");

    PopupHelper.Popup(this, transform.Find("pan_content"));

    // An otherwise empty DOTween sequence acts as a 0.5-second timer, so background music is
    // reloaded after that delay from the popup start.
    Sequence seq = DOTween.Sequence();
    seq.PrependInterval(0.5f);

    seq.OnComplete(() =>
    {
      MgrHelper.Sound.LoadBgMusic();
    });
  }

  public override void Refresh()
  {
    base.Refresh();
  }
  //superclass hide's callback aim to end hide lifecycle
  public override void Hide()
  {
    // base.Hide runs only in the fade's completion callback, so the hide lifecycle ends only after
    // the fade finishes.
    PopupHelper.Fade(this, transform.Find("pan_content"), () =>
    {
      base.Hide();
    });

    // Runs at once without waiting for the fade, restoring the normal materials and the exit
    // button.
    UpdateBtnState(true);
  }

  /// <summary>
  /// Passing false greys out the Google Play, Facebook and logout images with the shared gray
  /// material and hides the exit button. Passing true sets the material back to null, so each image
  /// falls back to Unity's default UI material, and shows exit again. Only the look changes; the
  /// click listeners stay attached.
  /// </summary>
  public void UpdateBtnState(bool interactable)
  {
    if (m_googlePlay != null)
    {
      Image googlePlayImg = m_googlePlay.GetComponent<Image>();
      if (googlePlayImg != null) googlePlayImg.material = interactable ? null : PathUtil.GetGrayMaterial();
    }

    if (m_facebook != null)
    {
      Image facebookImg = m_facebook.GetComponent<Image>();
      if (facebookImg != null) facebookImg.material = interactable ? null : PathUtil.GetGrayMaterial();
    }

    if (m_logout != null)
    {
      Image logoutImg = m_logout.GetComponent<Image>();
      if (logoutImg != null) logoutImg.material = interactable ? null : PathUtil.GetGrayMaterial();
    }

    m_exit.gameObject.SetActive(interactable);
  }

  //initialize some variable in this ui , info to updata the ui
  public void InitView(TouchUser user ,UserResResult info)
  {
    Debug.LogFormat("Init SettingView, google = {0}, facebook = {1}, gamecneter = {2}", user.googleId, user.facebookId, user.gamecenterId);

    //the state of this button of toggle,music
    ToggleState("tog_music", SettingUtil.GetMusic(), (bool value) =>
     {
       // The flag is saved through SettingUtil first, and then the new value is sent as the
       // notification body.
       SettingUtil.SetMusic(value);

       AppFacade.Instance.SendNotification("view_setting_stop_bg_music", value);
     });

    //the state of this button of toggle,sound
    ToggleState("tog_sound", SettingUtil.GetSfx(), (bool value) =>
    {
      SettingUtil.SetSfx(value);
      AppFacade.Instance.SendNotification("view_setting_stop_effect", value);
    });

    // Push and auto-next-game are not stored locally. Their starting state comes from info, and
    // any change is only sent as a notification.
    ToggleState("tog_push", info.enableNotification, (bool value) =>
    {
      AppFacade.Instance.SendNotification("VIEW_SETTING_PUSH", value);
    });

    ToggleState("tog_reset", info.autoNextGame, (bool value) =>
    {
      AppFacade.Instance.SendNotification("VIEW_SETTING_UPATE_AUTO_NEXT_GAME", value);
    });

    if (m_gpAccount != null)
    {
      string gameCenterId = string.Empty;

      // The value tested is user.googleId. Null and empty both count as not bound.
      gameCenterId = user.googleId;

      if (gameCenterId == null || gameCenterId.Equals(string.Empty))
      {
        Debug.Log("googleId / gamecenterIdis empty");

        UIHelper.SetText(m_gpAccount, I18nCfg.GetI18n("txt_setting_not_bind"));
      }
      else
      {
        Debug.Log("googleId / gamecenterId is valid");
        UIHelper.SetText(m_gpAccount, I18nCfg.GetI18n("txt_setting_bind"));
      }
    }

    //set facebook account state
    if (m_fbAccount != null)
    {
      // Null or empty facebookId shows the not-bound text, and any other value shows the bound
      // text.
      string facebookId = user.facebookId;
      if (facebookId == null || facebookId.Equals(string.Empty))
      {
        Debug.Log("facebookId is empty");
        UIHelper.SetText(m_fbAccount, I18nCfg.GetI18n("txt_setting_not_bind"));
      }
      else
      {
        Debug.Log("facebookId is valid");
        UIHelper.SetText(m_fbAccount, I18nCfg.GetI18n("txt_setting_bind"));
      }
    }

    //setting player uid numb
    if (m_uid != null)
    {
      // info.uid is substituted into the localized user-id template.
      UIHelper.SetText(m_uid, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_setting_user_id"), new object[] { info.uid }));
    }
  }

  private void BindState()
  {
    m_bindExplan = GoHelper.Get<Transform>(transform, "bind_explan");
    m_bindExplan.gameObject.SetActive(false);

    Animator animExplan = GoHelper.Get<Animator>(transform, "node_left");
    // Starts the rotating indicator in its off pose to match the hidden panel.
    animExplan.Play("Anim_Set_rotates_off");

    m_explanState = enExplanState.Normal;

    TButton btnExplan = GoHelper.Get<TButton>(transform, "btn_explan");
    // On switches to Off and hides the panel. Normal or Off switches to On, shows the panel and
    // refreshes its multi-language text.
    btnExplan.onClick.AddListener(() =>
    {
      if (m_explanState == enExplanState.On)
      {
        animExplan.Play("Anim_Set_rotates_off");
        m_explanState = enExplanState.Off;
        m_bindExplan.gameObject.SetActive(false);
      }
      else
      {
        animExplan.Play("Anim_Set_rotates_on");
        m_explanState = enExplanState.On;
        m_bindExplan.gameObject.SetActive(true);

        MultiLangText multi = m_bindExplan.GetComponent<MultiLangText>();
        multi.SetMultiLang();
      }
    });

    m_gamecenter = GoHelper.Get<TButton>(transform, "btn_gamecenter");
    m_googlePlay = GoHelper.Get<TButton>(transform, "btn_googleplay");
    // The Game Center button is cached but hidden, and nothing in this class shows it again.
    m_gamecenter.gameObject.SetActive(false);

    if (m_googlePlay != null)
    {
      m_googlePlay.onClick.AddListener(() =>
      {
        // Binding or login is refused while the game state is Game, and a green tip is shown
        // instead.
        if (MgrHelper.Game.State != enGameState.Game)
        {
          AppFacade.Instance.SendNotification("view_setting_bind_or_login", BindingType.GoolgePaly);
        }
        else
        {
          TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_in_game_not_operate"));
        }
      });
    }

    m_facebook = GoHelper.Get<TButton>(transform, "btn_facebook");
    if (m_facebook != null)
    {
      m_facebook.onClick.AddListener(() =>
      {
        if (MgrHelper.Game.State != enGameState.Game)
        {
          AppFacade.Instance.SendNotification("view_setting_bind_or_login", BindingType.Facebook);
        }
        else
        {
          TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_in_game_not_operate"));
        }
      });
    }

    // txt_bind_2 holds the Google status and txt_bind_1 the Facebook status. InitView replaces
    // these starting labels with bound or not-bound text.
    m_gpAccount = GoHelper.Get<TextMeshProUGUI>(transform, "txt_bind_2");
    m_fbAccount = GoHelper.Get<TextMeshProUGUI>(transform, "txt_bind_1");

    UIHelper.SetText(m_gpAccount, new LanguageVo("google", string.Empty, string.Empty, string.Empty));
    UIHelper.SetText(m_fbAccount, new LanguageVo("facebook", string.Empty, string.Empty, string.Empty));
  }

  /// <summary>
  /// Sets up one animated on/off switch. btnStateOn only picks the idle animation at first, but the
  /// click lambda captures it and flips it on each click, so it becomes the switch's live state.
  /// Example: started true, the first click plays the off animation and calls callback(false), and
  /// the second plays on and calls callback(true). RemoveAllListeners keeps repeated InitView calls
  /// from stacking handlers on the same button.
  /// </summary>
  private void ToggleState(string nodeName, bool btnStateOn, SettingToggleCallback callback)
  {
    Transform set = GoHelper.Get<Transform>(transform, nodeName);
    Animator musicAnim = set.GetComponent<Animator>();

    string stateInfo = btnStateOn ? "Anim_Set_bnt_tog_on_normal" : "Anim_Set_bnt_tog_off_normal";
    musicAnim.Play(stateInfo);

    TButton btn = set.GetComponent<TButton>();
    btn.onClick.RemoveAllListeners();
    btn.onClick.AddListener(() =>
    {
      if (btnStateOn)
      {
        musicAnim.Play("Anim_Set_bnt_tog_off");
        callback(false);
        btnStateOn = false;
      }
      else
      {
        musicAnim.Play("Anim_Set_bnt_tog_on");
        callback(true);
        btnStateOn = true;
      }
    });
  }

  /// <summary>
  /// Needs m_logout, which BindButtomWidgets caches.
  /// </summary>
  public void LogoutState(bool isActive)
  {
    m_logout.gameObject.SetActive(isActive);
  }


  private void BindButtomWidgets()
  {
    m_version = GoHelper.Get<TextMeshProUGUI>(transform, "txt_version");
    m_uid = GoHelper.Get<TextMeshProUGUI>(transform, "txt_id");
    if (m_version != null)
    {
      // The version text comes from SettingUtil.GetResVer and is filled once, at bind time.
      UIHelper.SetText(m_version, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_setting_version"), SettingUtil.GetResVer()));
    }

    Button btnGameExplan = GoHelper.Get<Button>(transform, "btn_game_explan");
    if (btnGameExplan != null)
    {
      btnGameExplan.onClick.AddListener(() =>
      {
        UIMgr.Instance.Show<GameHelpView>();
      });
    }
    Button btnService = GoHelper.Get<Button>(transform, "btn_service");
    if (btnService != null)
    {
      btnService.onClick.AddListener(() =>
      {
        ElvoBexBridgingMgr.Instance.ContactCs();
      });
    }
    m_logout = GoHelper.Get<TButton>(transform, "btn_signout");
    m_logout.onClick.RemoveAllListeners();
    m_logout.onClick.AddListener(() =>
    {
      // Logout is refused while the game state is Game.
      if (MgrHelper.Game.State == enGameState.Game)
      {
        TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_in_game_not_operate"));
        return;
      }

      MessageBoxCallback callback = new MessageBoxCallback();
      callback.content = I18nCfg.GetI18nWithLang("txt_logout_tips");
      callback.leftBtnCb = () =>
      {
      };
      // Confirm path: logs out at once and shows the success tip, then after a 2-second DOTween
      // delay resets settings and restarts the game.
      callback.rightBtnCb = () =>
      {
        ElvoBexBridgingMgr.Instance.SetUserNullAndLogout();

        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(2f);
        seq.OnComplete(() =>
        {
          SettingUtil.ResetSetting();
          MgrHelper.Game.RestartGame(true);
        });

        TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_loguot_success"));
      };
      UIMgr.Instance.Show<MessageBoxView>(callback);
    });

    m_exit = GoHelper.Get<TButton>(transform, "btn_exit");
    m_exit.onClick.RemoveAllListeners();
    m_exit.onClick.AddListener(()=>
    {
      MessageBoxCallback callback = new MessageBoxCallback();
      callback.content = I18nCfg.GetI18nWithLang("txt_will_exit_game");
      callback.leftName = I18nCfg.GetI18nWithLang("txt_cancel");
      callback.leftBtnCb = () =>
      {
      };
      callback.rightName = I18nCfg.GetI18nWithLang("txt_sure");
      callback.rightBtnCb = () =>
      {
        // Application.Quit is ignored when running in the Unity Editor.
        Application.Quit();
      };

      UIMgr.Instance.Show<MessageBoxView>(callback);
    });

    // Voice picker: btn_voice opens a panel of three toggles with a mask button behind it. Tapping
    // the mask or choosing an option closes both.
    Transform nodeVoice = GoHelper.Get<Transform>(transform, "node_voice");
    Transform voiceTogNode = GoHelper.Get<Transform>(nodeVoice.transform, "tog_voice");
    voiceTogNode.gameObject.SetActive(false);
    Button voiceMaskBtn = GoHelper.Get<Button>(nodeVoice.transform, "img_mask");
    voiceMaskBtn.gameObject.SetActive(false);
    voiceMaskBtn.onClick.RemoveAllListeners();
    voiceMaskBtn.onClick.AddListener(() =>
    {
      voiceTogNode.gameObject.SetActive(false);
      voiceMaskBtn.gameObject.SetActive(false);
    });
    Button btnVoice = GoHelper.Get<Button>(nodeVoice.transform, "btn_voice");
    m_useVoice = GoHelper.Get<TextMeshProUGUI>(btnVoice.transform, "txt_voice");
    btnVoice.onClick.RemoveAllListeners();
    btnVoice.onClick.AddListener(() =>
    {
      voiceTogNode.gameObject.SetActive(true);
      voiceMaskBtn.gameObject.SetActive(true);
    });
    Toggle togInfo1 = GoHelper.Get<Toggle>(voiceTogNode.transform, "tog_1");
    togInfo1.onValueChanged.RemoveAllListeners();
    // Only the change to on is handled; turning a toggle off does nothing.
    togInfo1.onValueChanged.AddListener((value) =>
    {
      if (value)
      {
        SettingUtil.SetUseVoice(enVoiceType.Zh_HK);
        voiceTogNode.gameObject.SetActive(false);
        voiceMaskBtn.gameObject.SetActive(false);
        UIHelper.SetText(m_useVoice, I18nCfg.GetI18n("txt_setting_sfx_hk"));
        MgrHelper.Sound.PlayOnClick();
      }
    });

    Toggle togInfo2 = GoHelper.Get<Toggle>(voiceTogNode.transform, "tog_2");
    togInfo2.onValueChanged.RemoveAllListeners();
    togInfo2.onValueChanged.AddListener((value) =>
    {
      if (value)
      {
        SettingUtil.SetUseVoice(enVoiceType.Zh_TW);
        voiceTogNode.gameObject.SetActive(false);
        voiceMaskBtn.gameObject.SetActive(false);
        UIHelper.SetText(m_useVoice, I18nCfg.GetI18n("txt_setting_sfx_tw"));
        MgrHelper.Sound.PlayOnClick();
      }
    });

    Toggle togInfo3 = GoHelper.Get<Toggle>(voiceTogNode.transform, "tog_3");
    togInfo3.onValueChanged.RemoveAllListeners();
    togInfo3.onValueChanged.AddListener((value) =>
    {
      if (value)
      {
        SettingUtil.SetUseVoice(enVoiceType.Zh_CN);
        voiceTogNode.gameObject.SetActive(false);
        voiceMaskBtn.gameObject.SetActive(false);
        UIHelper.SetText(m_useVoice, I18nCfg.GetI18n("txt_setting_sfx_cn"));
        MgrHelper.Sound.PlayOnClick();
      }
    });

    // Restores the saved voice. Setting isOn to a different value fires onValueChanged, so a
    // toggle that was off runs its listener above: it saves the same voice again, sets the
    // m_useVoice label and plays the click sound. EN matches no toggle and leaves all three
    // unchanged, so the label is not set here.
    enVoiceType voiceData = SettingUtil.GetUseVoice();
    switch (voiceData)
    {
      case enVoiceType.Zh_CN:
        togInfo3.isOn = true;
        togInfo1.isOn = false;
        togInfo2.isOn = false;
        break;
      case enVoiceType.EN:
        break;
      case enVoiceType.Zh_HK:
        togInfo1.isOn = true;
        togInfo2.isOn = false;
        togInfo3.isOn = false;
        break;
      case enVoiceType.Zh_TW:
        togInfo2.isOn = true;
        togInfo3.isOn = false;
        togInfo1.isOn = false;
        break;
    }

    // Language picker, built the same way as the voice picker with its own panel and mask.
    Transform nodeLanguage = GoHelper.Get<Transform>(transform, "node_language");
    Transform languageTogNode = GoHelper.Get<Transform>(nodeLanguage.transform, "tog_language");
    languageTogNode.gameObject.SetActive(false);
    Button languageMaskBtn = GoHelper.Get<Button>(nodeLanguage.transform, "img_mask");
    languageMaskBtn.gameObject.SetActive(false);
    languageMaskBtn.onClick.RemoveAllListeners();
    languageMaskBtn.onClick.AddListener(() =>
    {
      languageTogNode.gameObject.SetActive(false);
      languageMaskBtn.gameObject.SetActive(false);
    });
    TButton btnLanguage = GoHelper.Get<TButton>(nodeLanguage.transform, "btn_language");
    m_useLanguage = GoHelper.Get<TextMeshProUGUI>(btnLanguage.transform, "txt_language");
    btnLanguage.onClick.RemoveAllListeners();
    btnLanguage.onClick.AddListener(() =>
    {
      languageTogNode.gameObject.SetActive(true);
      languageMaskBtn.gameObject.SetActive(true);
    });

    // Fetched once at bind time and captured by the three language listeners below, which send the
    // chosen locale through it.
    UserProxy proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;

    Toggle togInfo4 = GoHelper.Get<Toggle>(languageTogNode.transform, "tog_1");
    togInfo4.onValueChanged.RemoveAllListeners();
    togInfo4.onValueChanged.AddListener((value) =>
    {
      if (value)
      {
        SettingUtil.SetLang(enLang.Zh_HK);
        languageTogNode.gameObject.SetActive(false);
        languageMaskBtn.gameObject.SetActive(false);
        // Order: save the language, call SetLanguage, set the label, then send GetLangStr in the
        // locale update request.
        SetLanguage();
        UIHelper.SetText(m_useLanguage, I18nCfg.GetI18n("txt_setting_lang_hk"));
        proxy.SendUpdateLocaleReq(SettingUtil.GetLangStr());
        MgrHelper.Sound.PlayOnClick();
      }
    });

    Toggle togInfo5 = GoHelper.Get<Toggle>(languageTogNode.transform, "tog_2");
    togInfo5.onValueChanged.RemoveAllListeners();
    togInfo5.onValueChanged.AddListener((value) =>
    {
      if (value)
      {
        SettingUtil.SetLang(enLang.Zh_TW);
        languageTogNode.gameObject.SetActive(false);
        languageMaskBtn.gameObject.SetActive(false);
        SetLanguage();
        UIHelper.SetText(m_useLanguage, I18nCfg.GetI18n("txt_setting_lang_tw"));
        proxy.SendUpdateLocaleReq(SettingUtil.GetLangStr());
        MgrHelper.Sound.PlayOnClick();
      }
    });

    Toggle togInfo6 = GoHelper.Get<Toggle>(languageTogNode.transform, "tog_3");
    togInfo6.onValueChanged.RemoveAllListeners();
    togInfo6.onValueChanged.AddListener((value) =>
    {
      if (value)
      {
        SettingUtil.SetLang(enLang.Zh_CN);
        languageTogNode.gameObject.SetActive(false);
        languageMaskBtn.gameObject.SetActive(false);
        SetLanguage();
        UIHelper.SetText(m_useLanguage, I18nCfg.GetI18n("txt_setting_lang_cn"));
        proxy.SendUpdateLocaleReq(SettingUtil.GetLangStr());
        MgrHelper.Sound.PlayOnClick();
      }
    });

    // Restores the saved language the same way as the voice. Because an isOn change fires the
    // listener, a toggle that was off also sends a locale update request and plays the click sound
    // at bind time. EN changes nothing.
    enLang lang = SettingUtil.GetLang();
    switch (lang)
    {
      case enLang.Zh_CN:
        togInfo6.isOn = true;
        togInfo4.isOn = false;
        togInfo5.isOn = false;
        break;
      case enLang.EN:
        break;
      case enLang.Zh_HK:
        togInfo4.isOn = true;
        togInfo5.isOn = false;
        togInfo6.isOn = false;
        break;
      case enLang.Zh_TW:
        togInfo5.isOn = true;
        togInfo6.isOn = false;
        togInfo4.isOn = false;
        break;
    }
    }
  }
