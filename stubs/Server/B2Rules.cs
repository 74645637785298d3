// Stand-in for the game's server: the B2 rules it rules the table by, as the client's B2Rule and
// B2RuleUtil state them. Cards travel as {suit 1..4 (♦♣♥♠), rank 1..13 (A=1, J=11, Q=12, K=13)};
// in play 3 is the lowest rank and 2 the highest, and the suit breaks ties, ♦ < ♣ < ♥ < ♠.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Server
{
	/// <summary>The client's MsgCard.</summary>
	public class Card
	{
		public int suit;
		public int rank;

		public Card(int suit, int rank)
		{
			this.suit = suit;
			this.rank = rank;
		}

		/// <summary>Rank in play: 3..K as they are, A 14, 2 15.</summary>
		[JsonIgnore]
		public int Order => rank <= 2 ? rank + 13 : rank;

		/// <summary>Single-card order, rank first and suit breaking ties: 3♦ is 31, 2♠ is 154.</summary>
		[JsonIgnore]
		public int Value => Order * 10 + suit;

		public override bool Equals(object obj) => obj is Card card && card.suit == suit && card.rank == rank;

		public override int GetHashCode() => suit * 16 + rank;
	}

	/// <summary>The client's MsgCardSuit {type, cards}, with the key plays of one type compare by.</summary>
	public class Meld
	{
		public string type;
		public List<Card> cards;
		[JsonIgnore]
		public long Key;
	}

	/// <summary>The client's PlayerCardSuit: a seat's play or pass.</summary>
	public class PlayerMeld
	{
		public int player;
		public Meld meld;
	}

	public static class B2Rules
	{
		/// <summary>The opening play of a table's first hand holds 3♦.</summary>
		public static readonly Card FirstCard = new Card(1, 3);

		/// <summary>The five-card ladder, weakest first; any higher step beats a lower one.</summary>
		static readonly string[] Ladder = { "straight", "flush", "full_house", "four_of_a_kind", "straight_flush", "one_dragon" };

		public static Meld Pass() => new Meld { type = "pass", cards = new List<Card>() };

		public static bool IsBomb(Meld meld) => meld.type == "four_of_a_kind" || meld.type == "straight_flush";

		/// <summary>
		/// The play the cards form, or null: a single, a pair or three of one rank, or five cards
		/// (straight, flush, full house, four and one, straight flush), or the thirteen ranks. Four cards form nothing.
		/// </summary>
		public static Meld Classify(List<Card> cards)
		{
			List<Card> sorted = cards.OrderByDescending(c => c.Value).ToList();
			List<List<Card>> groups = sorted.GroupBy(c => c.rank).Select(g => g.ToList()).OrderByDescending(g => g.Count).ToList();
			Meld meld = new Meld { cards = sorted, Key = sorted.Count > 0 ? sorted[0].Value : 0 };
			switch (sorted.Count)
			{
				case 1:
					meld.type = "single";
					return meld;
				case 2:
					meld.type = "pair";
					return groups.Count == 1 ? meld : null;
				case 3:
					meld.type = "three_of_a_kind";
					return groups.Count == 1 ? meld : null;
				case 5:
					bool flush = sorted.All(c => c.suit == sorted[0].suit);
					bool straight = IsStraight(sorted);
					if (straight || flush)
					{
						meld.type = straight && flush ? "straight_flush" : straight ? "straight" : "flush";
						// Ranks from the top card down, then the top card's suit (the client's Summation):
						// A2345 > 23456 > 10JQKA > 9-K > … > 34567.
						meld.Key = sorted.Aggregate(0L, (key, c) => key * 16 + c.Order) * 10 + sorted[0].suit;
						return meld;
					}
					if (groups.Count == 2)
					{
						meld.type = groups[0].Count == 4 ? "four_of_a_kind" : "full_house";
						meld.Key = groups[0][0].Value;
						return meld;
					}
					return null;
				case 13:
					// The dragon: one card of each rank, the whole hand; it beats any five cards.
					meld.type = "one_dragon";
					return groups.Count == 13 ? meld : null;
				default:
					return null;
			}
		}

		/// <summary>Five ranks in a run of the client's table: A2345, 23456 … 10JQKA; no run goes past A.</summary>
		static bool IsStraight(List<Card> cards)
		{
			List<int> ranks = cards.Select(c => c.rank).OrderBy(r => r).ToList();
			return ranks.SequenceEqual(new[] { 1, 10, 11, 12, 13 }) || ranks.Distinct().Count() == 5 && ranks[4] - ranks[0] == 4;
		}

		/// <summary>
		/// Whether next may follow prev: five cards (or the dragon) beat five cards lower on the ladder, or of the
		/// same type and higher; any other play must be of prev's type and higher. Equal never beats.
		/// </summary>
		public static bool Beats(Meld next, Meld prev)
		{
			if (next.cards.Count >= 5 && prev.cards.Count == 5)
			{
				int rise = Array.IndexOf(Ladder, next.type) - Array.IndexOf(Ladder, prev.type);
				return rise > 0 || rise == 0 && next.Key > prev.Key;
			}
			return next.type == prev.type && next.Key > prev.Key;
		}

		/// <summary>The order "lowest play" goes by: up the ladder, then by key.</summary>
		public static long Rank(Meld meld) => Array.IndexOf(Ladder, meld.type) * (1L << 40) + meld.Key;

		/// <summary>Every play of the given size the hand can form.</summary>
		public static IEnumerable<Meld> Melds(List<Card> hand, int size)
		{
			return Combinations(hand, size, 0).Select(Classify).Where(m => m != null);
		}

		static IEnumerable<List<Card>> Combinations(List<Card> cards, int size, int start)
		{
			if (size == 0)
			{
				yield return new List<Card>();
				yield break;
			}
			for (int i = start; i <= cards.Count - size; i++)
			{
				foreach (List<Card> rest in Combinations(cards, size - 1, i + 1))
				{
					rest.Insert(0, cards[i]);
					yield return rest;
				}
			}
		}
	}
}
