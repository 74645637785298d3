/*
 * Data objects for the theme messages. ThemeInfoRes wraps a ThemeInfoResult that holds the theme
 * list and current theme, ThemeSetReq carries the theme id to set, and ThemeSetRes returns a bool.
 */
using System.Collections.Generic;

public class ThemeVo
{
    public ThemeVo() { }

    public int id { get; set; }

    public int uid { get; set; }

    public int themeId { get; set; }

    public int dateline { get; set; }
}

public class ThemeInfoResult
{
    public ThemeInfoResult() { }

    public List<ThemeVo> list { get; set; }

    public int theme { get; set; }
}

public class ThemeInfoRes
{
    public ThemeInfoRes() { }

    public ThemeInfoResult result { get; set; }
}

public class ThemeSetReq
{
    public ThemeSetReq() { }
    public int id { get; set; }
}

public class ThemeSetRes
{

    public ThemeSetRes() { }

    public bool result { get; set; }
}
