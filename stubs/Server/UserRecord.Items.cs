// Stand-in for the game's server: what a user's record keeps of the bag and the treasures, and
// what a new user starts with.
using Newtonsoft.Json.Linq;

namespace Server
{
	public partial class UserRecord
	{
		/// <summary>The end of the double-exp buff, a dateline (0 for none).</summary>
		public int DoubleExp;
		public int NextTreasureId = 1;

		/// <summary>
		/// A new user's bag: boxes, double-exp cards, items to sell, compound materials, and
		/// treasures with the three empty treasure slots (1 coins, 2 items, 3 exp) at level 1.
		/// </summary>
		void GiveStartItems()
		{
			foreach (int[] item in new[] { new[] { 11, 2 }, new[] { 8, 2 }, new[] { 16, 2 }, new[] { 24, 3 }, new[] { 101, 6 } })
			{
				AddReward(new RewardRecord { type = "item", typeId = item[0], quantity = item[1] });
			}
			for (int type = 1; type <= 3; type++)
			{
				EquippedTreasures.Add(new JObject { ["type"] = type, ["level"] = 1, ["treasure"] = null, ["evolveRarityGemTimes"] = 0 });
			}
			foreach (int treasureTypeId in new[] { 105, 105, 101, 201 })
			{
				AddTreasure(treasureTypeId);
			}
		}

		public int ItemCount(int typeId)
		{
			ItemRecord item = Items.Find(i => i.TypeId == typeId);
			return item == null ? 0 : item.Quantity;
		}

		/// <summary>Takes items out of the bag, or refuses when there are fewer. The caller holds the record's lock.</summary>
		public void TakeItems(int typeId, int quantity)
		{
			if (quantity <= 0 || ItemCount(typeId) < quantity)
			{
				throw new GameError("ITEM_NOT_ENOUGH", $"{quantity} of item {typeId} wanted, {ItemCount(typeId)} owned");
			}
			ItemRecord item = Items.Find(i => i.TypeId == typeId);
			item.Quantity -= quantity;
			if (item.Quantity == 0)
			{
				Items.Remove(item);
			}
		}

		/// <summary>A new treasure in the client's TreasureInfo shape, not yet evolved.</summary>
		public JObject AddTreasure(int treasureTypeId)
		{
			JObject treasure = new JObject { ["treasureId"] = NextTreasureId++, ["treasureTypeId"] = treasureTypeId, ["exLevel"] = 0, ["attr"] = new JArray() };
			Treasures.Add(treasure);
			return treasure;
		}
	}
}
