/*
 * Serializable shapes for a daily buff reply: a result that holds a list of buffs. Each buff has
 * an id, a type, one integer parameter, and start and end times.
 */
using System.Collections.Generic;

#pragma warning disable 0649
[System.Serializable]
public class DailyBuffVo
{
    public int id { get; set; }
    public int typeId { get; set; }

    public int param1 { get; set; }
    public int startDateline { get; set; }
    public int endDateline { get; set; }

    public enDailyBuff GetDailyBuffType()
    {
        // The cast does no range check, so an unknown typeId becomes an unnamed enum value.
        return (enDailyBuff)typeId;
    }
}

[System.Serializable]
public class DailyBuffResult
{
    public List<DailyBuffVo> buffs { get; set; }
}
[System.Serializable]
public class DailyBuffRes
{
    public DailyBuffResult result { get; set; }
}
#pragma warning restore 0649
