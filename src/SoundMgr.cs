using UnityEngine;

/// <summary>
/// Background music, interface effects and the characters' voices at the table, each on its own
/// AudioSource. Clips load from Resources/Sound; the music and effect switches in settings are read
/// at each call, and the voices follow the voice pack chosen in settings.
/// </summary>
public class SoundMgr : MonoBehaviour
{
    private AudioSource m_bgSource;
    private AudioSource m_effectSource;
    private AudioSource m_gameSource;

    private int m_lastBgMusicId;
    private bool m_lastBgMusicLoop;

    void Awake()
    {
        m_bgSource = gameObject.AddComponent<AudioSource>();
        m_effectSource = gameObject.AddComponent<AudioSource>();
        m_gameSource = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// The id is remembered even with music switched off, so turning it on plays it.
    /// </summary>
    public void PlayBgMusic(int id, bool loop)
    {
        m_lastBgMusicId = id;
        m_lastBgMusicLoop = loop;
        if (!SettingUtil.GetMusic())
        {
            return;
        }
        Play(m_bgSource, "Sound/Music/bgm_" + id, loop);
    }

    public void PlayLastBgMusic()
    {
        if (m_lastBgMusicId > 0)
        {
            PlayBgMusic(m_lastBgMusicId, m_lastBgMusicLoop);
        }
    }

    public void StopBgMusic()
    {
        m_bgSource.Stop();
    }

    /// <summary>
    /// Applies the music switch again: the last music plays when it is on and stops when it is off.
    /// </summary>
    public void LoadBgMusic()
    {
        if (SettingUtil.GetMusic())
        {
            PlayLastBgMusic();
        }
        else
        {
            StopBgMusic();
        }
    }

    public void PlayOnClick()
    {
        PlayEffect(m_effectSource, "Sound/Effect/sfx_click");
    }

    public void PlayGetItem()
    {
        PlayEffect(m_effectSource, "Sound/Effect/sfx_get_item");
    }

    public void PlayCommonEffect(int id)
    {
        PlayEffect(m_effectSource, "Sound/Effect/sfx_" + id);
    }

    /// <summary>
    /// A role of -1 is the player's own role.
    /// </summary>
    public void PlayRoleEffect(int role, int type)
    {
        PlayEffect(m_gameSource, GetRoleVoicePath(role, type));
    }

    /// <summary>
    /// A and B are two readings of the same call, which the table alternates.
    /// </summary>
    public void PlayRoleEffectA(int role, int type)
    {
        PlayEffect(m_gameSource, GetRoleVoicePath(role, type) + "_a");
    }

    public void PlayRoleEffectB(int role, int type)
    {
        PlayEffect(m_gameSource, GetRoleVoicePath(role, type) + "_b");
    }

    public void StopEfffect()
    {
        m_effectSource.Stop();
        m_gameSource.Stop();
    }

    public void StopGameEffect()
    {
        m_gameSource.Stop();
    }

    private string GetRoleVoicePath(int role, int type)
    {
        if (role == -1)
        {
            UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            role = userProxy.UserInfo.role;
        }
        return string.Format("Sound/Role/{0}/role_{1}_{2}", SettingUtil.GetUseVoice(), role, type);
    }

    private void PlayEffect(AudioSource source, string path)
    {
        if (!SettingUtil.GetSfx())
        {
            return;
        }
        Play(source, path, false);
    }

    private void Play(AudioSource source, string path, bool loop)
    {
        AudioClip clip = MgrHelper.Res.Load<AudioClip>(path);
        if (clip == null)
        {
            Debug.LogWarning("no sound at " + path);
            return;
        }
        source.clip = clip;
        source.loop = loop;
        source.Play();
    }
}
