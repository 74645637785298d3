/*
 * Request and response shapes for the limitActivityDetail and getMoneytreeAward calls sent by
 * LimitActivityProxy; LimitActivityDetailResult carries the activity's start and end times and its
 * MoneyTreeInfo.
 */
using System.Collections.Generic;

 public class LimitActivityDetailReq {
     public int id;
     public LimitActivityDetailReq() { }
  }

 public class LimitActivityDetailRes {
     public LimitActivityDetailResult result;
     public LimitActivityDetailRes() { }
  }

 public class LimitActivityDetailResult {
     public int startDateline;
     public int endDateline;
     public MoneyTreeInfo moneyTree;
     public LimitActivityDetailResult() { }
  }

 public class MoneyTreeInfo {
     /// <summary>
     /// LimitActivityProxy reports award tips only when this equals open.
     /// </summary>
     public string status;
     public MoneyTreeInfoAwardCoin awardCoin;
     public MoneyTreeInfoAwardGift awardGift;
     public List<ItemFormulaServVo> itemFormulas;
     public MoneyTreeInfo() { }
  }

 public class MoneyTreeInfoAwardCoin {
     /// <summary>
     /// Subtracted from server time to measure how much of the cooldown has passed.
     /// </summary>
     public int collectDateline;
     public int treeLevel;
     public int gem;
     public int totalCoin;
     /// <summary>
     /// Indexed by treeLevel - 1, so level 1 reads the first entry.
     /// </summary>
     public List<MoneyTreeInfoAwardCoinCfg> levelList;
     public MoneyTreeInfoAwardCoin() { }
  }

 public class MoneyTreeInfoAwardCoinCfg {
     public int level;
     public int gem;
     public int coolDownTime;
     public int rewardCoin;
     public MoneyTreeInfoAwardCoinCfg() { }
  }

 public class MoneyTreeInfoAwardGift {
     /// <summary>
     /// A gift counts as claimable when curValue reaches its value and rewarded is false.
     /// </summary>
     public int curValue;
     public List<MoneyTreeInfoAwardGiftCfg> giftList;
     public MoneyTreeInfoAwardGift() { }
  }

 public class MoneyTreeInfoAwardGiftCfg {
     public int id;
     public int value;
     public bool rewarded;
     public List<MoneyTreeInfoAwardGiftCfgVo> rewardList;
     public MoneyTreeInfoAwardGiftCfg() { }
  }
 public class MoneyTreeInfoAwardGiftCfgVo {
     public int type_id;
     public int value;
     public int quantity;
     public MoneyTreeInfoAwardGiftCfgVo() { }
  }

 public class MoneyTreeInfoGetAwardReq {
     public int id;
     public string type;
     public MoneyTreeInfoGetAwardReq() { }
  }

 public class MoneyTreeInfoGetAwardRes {
     public List<RewardVo> result;
     public MoneyTreeInfoGetAwardRes() { }
  }
