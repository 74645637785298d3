// Stand-in for the game's server: what a user's record keeps of the store, and the rewards the
// store and the mails give.
using System.Collections.Generic;

namespace Server
{
	public partial class UserRecord
	{
		/// <summary>Store goods of type "once" bought, and the day each "time_refresh" good was last bought.</summary>
		public List<int> StoreBoughtOnce = new List<int>();
		public Dictionary<int, int> StoreBoughtDay = new Dictionary<int, int>();
		/// <summary>Race goods bought, by id.</summary>
		public Dictionary<int, int> RaceBought = new Dictionary<int, int>();
		/// <summary>Products paid, by id: none on this stand-in, whose purchases stay unpaid.</summary>
		public Dictionary<int, int> ProductBought = new Dictionary<int, int>();
		/// <summary>Purchases started, by pid, each with its product id.</summary>
		public Dictionary<int, int> PurchasesStarted = new Dictionary<int, int>();

		/// <summary>
		/// Adds a reward to the record: currency 1 is coins, 2 gems; items and treasures go to
		/// the bag; a title is won for good. The caller holds the record's lock.
		/// </summary>
		public void AddReward(RewardRecord reward)
		{
			if (reward.type == "currency" && reward.typeId == 1)
			{
				Coin += reward.quantity;
			}
			else if (reward.type == "currency" && reward.typeId == 2)
			{
				Gem += reward.quantity;
			}
			else if (reward.type == "item")
			{
				ItemRecord item = Items.Find(i => i.TypeId == reward.typeId);
				if (item == null)
				{
					item = new ItemRecord { TypeId = reward.typeId, CreateDateline = GameServer.Now };
					Items.Add(item);
				}
				item.Quantity += reward.quantity;
			}
			else if (reward.type == "title")
			{
				GrantTitle(reward.typeId);
			}
			else if (reward.type == "treasure")
			{
				for (int i = 0; i < reward.quantity; i++)
				{
					AddTreasure(reward.typeId);
				}
			}
			else
			{
				throw new GameError("REWARD_NOT_SUPPORTED", $"no {reward.type} rewards on this stand-in");
			}
		}
	}

	/// <summary>The client's RewardVo.</summary>
	public class RewardRecord
	{
		public string type;
		public int typeId;
		public int quantity;
	}
}
