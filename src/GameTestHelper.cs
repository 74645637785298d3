using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// Fixed five-card hands for checking hand-type detection. Each call returns a new list, so callers
/// may change it freely.
/// </summary>
public class GameTestHelper {

	/// <summary>
	///  Gets the test card list_ straight flush.
	///  即是同花又是顺子
	/// </summary>
	/// <returns>The test card list_ straight flush.</returns>
	public static List<CardVo> GetTestCardList_StraightFlush() {
		// Spades 4 through 8 is both consecutive and one suit, so it should match as a straight
		// flush, not as a plain straight or flush.
		return new List<CardVo>{
		                       new CardVo(enCardNum.en4, enCardColor.Spades),
		                       new CardVo(enCardNum.en5, enCardColor.Spades),
		                       new CardVo(enCardNum.en6, enCardColor.Spades),
		                       new CardVo(enCardNum.en7, enCardColor.Spades),
		                       new CardVo(enCardNum.en8, enCardColor.Spades)
		};
	}

	/// <summary>
	///  Gets the test card list_ straight.
	/// </summary>
	/// <returns>The test card list_ straight.</returns>
	public static List<CardVo> GetTestCardList_Straight() {
		// A single Diamonds card breaks the suit, so this hand is a straight but not a flush.
		return new List<CardVo>{
			new CardVo(enCardNum.en4, enCardColor.Spades),
			new CardVo(enCardNum.en5, enCardColor.Spades),
			new CardVo(enCardNum.en6, enCardColor.Diamonds),
			new CardVo(enCardNum.en7, enCardColor.Spades),
			new CardVo(enCardNum.en8, enCardColor.Spades)
		};
	}

	/// <summary>
	///  Gets the test card list_ flush.
	/// </summary>
	/// <returns>The test card list_ flush.</returns>
	public static List<CardVo> GetTestCardList_Flush() {
		// This list holds two identical Spades 5s. Code that rejects duplicate cards, or treats a
		// pair as ranking above a flush, will not classify it as a plain flush.
		return new List<CardVo>{
			new CardVo(enCardNum.en4, enCardColor.Spades),
			new CardVo(enCardNum.en5, enCardColor.Spades),
			new CardVo(enCardNum.en5, enCardColor.Spades),
			new CardVo(enCardNum.en6, enCardColor.Spades),
			new CardVo(enCardNum.en8, enCardColor.Spades)
		};
	}

	/// <summary>
	///  Gets the test card list_ gourd.
	/// </summary>
	/// <returns>The test card list_ gourd.</returns>
	public static List<CardVo> GetTestCardList_Gourd() {
		// Three 4s plus two 7s make a full house. Some cards repeat the same rank and suit.
		return new List<CardVo>{
			new CardVo(enCardNum.en4, enCardColor.Spades),
			new CardVo(enCardNum.en4, enCardColor.Spades),
			new CardVo(enCardNum.en4, enCardColor.Hearts),
			new CardVo(enCardNum.en7, enCardColor.Spades),
			new CardVo(enCardNum.en7, enCardColor.Spades)
		};
	}

	/// <summary>
	///  Gets the test card list_ four with single.
	/// </summary>
	/// <returns>The test card list_ four with single.</returns>
	public static List<CardVo> GetTestCardList_FourWithSingle() {
		// Four 4s, all Spades, plus one 7. Detection must rely on rank counts only, because the
		// suits here are not distinct.
		return new List<CardVo>{
			new CardVo(enCardNum.en4, enCardColor.Spades),
			new CardVo(enCardNum.en4, enCardColor.Spades),
			new CardVo(enCardNum.en4, enCardColor.Spades),
			new CardVo(enCardNum.en4, enCardColor.Spades),
			new CardVo(enCardNum.en7, enCardColor.Hearts)
		};
	}



}
