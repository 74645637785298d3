/*
 * Message shapes for the compound call: a formula id and item ids go out, and a reward list comes
 * back.
 */
using System.Collections.Generic;

public class ItemCompoundReq
{
    public int formulaId;
    public List<int> items;

    public ItemCompoundReq()
    {

    }
}

public class ItemCompoundRes
{
    public List<RewardVo> result;

    public ItemCompoundRes()
    {

    }
}
