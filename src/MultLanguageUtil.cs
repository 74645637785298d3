/*
 * Holds one text in four language variants and offers helpers that concatenate or format all
 * variants at once, or pick the variant for the current language setting. Append and AppendStr
 * build new objects. Every Format overload rewrites the fields of the object passed in and returns
 * that same object. Get reads SettingUtil.GetLang and falls back to the hk variant.
 */
using System;
using UnityEngine;

[Serializable]
public class LanguageVo
{
    [SerializeField]
    public string cn;
    [SerializeField]
    public string hk;
    [SerializeField]
    public string tw;
    [SerializeField]
    public string en;
    /// <summary>
    /// A call to new LanguageVo() binds to this constructor rather than the one with default
    /// arguments below, so all four fields stay null.
    /// </summary>
    public LanguageVo()
    {
        
    }

    public LanguageVo(LanguageVo vo)
    {
        cn = vo.cn;
        hk = vo.hk;
        tw = vo.tw;
        en = vo.en;
    }

    /// <summary>
    /// When ahk is empty, acn is written into every field, even if atw or aen were given. For
    /// example, new LanguageVo("x") yields "x" in all four languages.
    /// </summary>
    public LanguageVo(string acn = "", string ahk = "", string atw = "", string aen = "")
    {
        cn = acn;
        hk = ahk;
        tw = atw;
        en = aen;
        if (ahk == string.Empty)
        {
            cn = acn;
            hk = acn;
            tw = acn;
            en = acn;
        }
    }

    public void Set(string txt)
    {
        cn = txt;
        hk = txt;
        tw = txt;
        en = txt;
    }

    /// <summary>
    /// Formats this object in place, as MultLanguageUtil.Format does, and returns it.
    /// </summary>
    public LanguageVo Format(params object[] args)
    {
        return MultLanguageUtil.Format(this, args);
    }

    /// <summary>
    /// Returns a new object; this one is left unchanged.
    /// </summary>
    public LanguageVo Append(LanguageVo suffix)
    {
        return MultLanguageUtil.Append(this, suffix);
    }
}

public class MultLanguageUtil
{
    /// <summary>
    /// Concatenates each language pair into a new object. String concatenation treats a null field
    /// as empty, so a null prefix.cn plus "b" gives "b".
    /// </summary>
    public static LanguageVo Append(LanguageVo prefix, LanguageVo suffix)
    {
        return new LanguageVo()
        {
           cn = prefix.cn + suffix.cn,
           hk = prefix.hk + suffix.hk,
           en = prefix.en + suffix.en,
           tw = prefix.tw + suffix.tw,
        };

    }

    public static LanguageVo AppendStr(LanguageVo prefix, string suffix)
    {
        return new LanguageVo()
        {
            cn = prefix.cn + suffix,
            hk = prefix.hk + suffix,
            en = prefix.en + suffix,
            tw = prefix.tw + suffix,
        };
    }

    /// <summary>
    /// Rewrites lang in place, so every holder of this object sees the formatted text. Formatting
    /// the same object twice applies string.Format again to the already formatted result.
    /// </summary>
    public static LanguageVo Format(LanguageVo lang, params object[] args)
    {
        lang.hk = string.Format(lang.hk, args);
        lang.tw = string.Format(lang.tw, args);
        lang.cn = string.Format(lang.cn, args);
        lang.en = string.Format(lang.en, args);
        return lang;
    }

    /// <summary>
    /// The matching variant of lang2 becomes {0} and the args shift up by one. Example: en "{0}
    /// x{1}" with lang2.en "Gold" and args {3} gives "Gold x3".
    /// </summary>
    public static LanguageVo Format(LanguageVo lang,LanguageVo lang2, params object[] args)
    {
        var argsHk = new object[args.Length + 1];
        var argsTw = new object[args.Length + 1];
        var argsCn = new object[args.Length + 1];
        var argsEn = new object[args.Length + 1];

        argsHk[0] = lang2.hk;
        for (int i = 0; i < args.Length; ++i)
        {
            argsHk[i + 1] = args[i];
        }

        argsTw[0] = lang2.tw;
        for (int i = 0; i < args.Length; ++i)
        {
            argsTw[i + 1] = args[i];
        }

        argsCn[0] = lang2.cn;
        for (int i = 0; i < args.Length; ++i)
        {
            argsCn[i + 1] = args[i];
        }

        argsEn[0] = lang2.en;
        for (int i = 0; i < args.Length; ++i)
        {
            argsEn[i + 1] = args[i];
        }


        lang.hk = string.Format(lang.hk, argsHk);
        lang.tw = string.Format(lang.tw, argsTw);
        lang.cn = string.Format(lang.cn, argsCn);
        lang.en = string.Format(lang.en, argsEn);

        return lang;
    }

    public static LanguageVo Format(LanguageVo lang, LanguageVo lang2)
    {
        // Each variant of lang is formatted with the variant of lang2 in the same language as {0}.
        lang.hk = string.Format(lang.hk, lang2.hk);
        lang.tw = string.Format(lang.tw, lang2.tw);
        lang.cn = string.Format(lang.cn, lang2.cn);
        lang.en = string.Format(lang.en, lang2.en);
        return lang;
    }

    public static LanguageVo Format(LanguageVo lang, LanguageVo lang2, LanguageVo lang3)
    {
        lang.hk = string.Format(lang.hk, lang2.hk, lang3.hk);
        lang.tw = string.Format(lang.tw, lang2.tw, lang3.tw);
        lang.cn = string.Format(lang.cn, lang2.cn, lang3.cn);
        lang.en = string.Format(lang.en, lang2.en, lang3.en);
        return lang;
    }

    /// <summary>
    /// The string args fills {0} in every language, and the matching variant of lang2 fills {1}.
    /// </summary>
    public static LanguageVo Format(LanguageVo lang, string args, LanguageVo lang2)
    {
        lang.hk = string.Format(lang.hk, args, lang2.hk);
        lang.tw = string.Format(lang.tw, args, lang2.tw);
        lang.cn = string.Format(lang.cn, args, lang2.cn);
        lang.en = string.Format(lang.en, args, lang2.en);
        return lang;
    }

    public static string Get(LanguageVo vo)
    {
        string temp = string.Empty;

        // A language value that no case matches leaves temp empty, so the hk fallback below
        // applies.
        switch (SettingUtil.GetLang())
        {
            case enLang.EN:
                temp = vo.en;
                break;

            case enLang.Zh_HK:
                temp = vo.hk;
                break;

            case enLang.Zh_CN:
                temp = vo.cn;
                break;

            case enLang.Zh_TW:
                temp = vo.tw;
                break;

            default:
                break;
        }
        // Only an empty string falls back to hk. A null field is not equal to string.Empty and is
        // returned as null.
        if (temp == string.Empty)
        {
            temp = vo.hk;
        }

        return temp;
    }
}
