/*
 * Defines a card's rank and suit as small integers, and the conversions between them and text,
 * numeric strings, an ordering key and a score. Ranks run 0 to 12 from three up to deuce, so the
 * deuce ranks highest, and suits run 0 to 3 from spades to hearts. Both values index the symbol
 * arrays.
 */
using UnityEngine;
using Tlmn;

namespace Tlmn {
	public class BaseCard : MonoBehaviour {
		#region unity fields
		public string nameCard;
		public const string RANK = "c-rank";
		public const string SUIT = "c-suit";
		
		private int rank;
		private int suit;
		public const int NO_OF_RANKS = 13;
		public const int NO_OF_SUITS = 4;
		
		public const int DEUCE = 12; // rank constants
		public const int ACE = 11;
		public const int KING = 10;
		public const int QUEEN = 9;
		public const int JACK = 8;
		public const int TEN = 7;
		public const int NINE = 6;
		public const int EIGHT = 5;
		public const int SEVEN = 4;
		public const int SIX = 3;
		public const int FIVE = 2;
		public const int FOUR = 1;
		public const int THREE = 0;
		
		public const int SPADES = 0; // suit constants
		public const int CLUBS = 1;
		public const int DIAMONDS = 2;
		public const int HEARTS = 3;
		
		public static string[] RANK_SYMBOLS = { "3", "4", "5", "6", "7", "8", "9", "T", "J", "Q", "K", "A", "2" };
		public static char[] SUIT_SYMBOLS = { 's', 'c', 'd', 'h' };
		
		/// <summary>
		/// Indexed by rank like RANK_SYMBOLS; getScore reads it.
		/// </summary>
		protected static string[] RANK_TEXTURE_SYMBOLS = {"3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "1", "2" };
		protected static char[] SUIT_TEXTURE_SYMBOLS = { 'd', 'c', 'a', 'b' };
		
		#endregion

		/// <summary>
		/// nameCard is refreshed here, so it only tracks values set through this method.
		/// fromStringNumber does not update it.
		/// </summary>
		public void init(int suit, int rank) {
			this.suit = suit;
			this.rank = rank;
			nameCard = toString ();
			
		}

		public int getSuit() {
			return suit;
		}

		public int getRank() {
			return rank;
		}

		/// <summary>
		/// Returns the index into RANK_SYMBOLS, so "T" gives 7; an unknown symbol logs an error and
		/// returns -1.
		/// </summary>
		public static int GetRankBySymbol(string symbol) {
			for (int i = 0; i < BaseCard.RANK_SYMBOLS.Length; i++) {
				if(BaseCard.RANK_SYMBOLS[i].Equals(symbol)) {
					return i;
				}
			}
			Debug.LogError("not found rank by " + symbol);
			return -1;
		}
		
		public static int GetSuitBySymbol(string symbol) {
			for (int i = 0; i < BaseCard.SUIT_SYMBOLS.Length; i++) {
				if(BaseCard.SUIT_SYMBOLS[i].ToString().Equals(symbol)) {
					return i;
				}
			}
			Debug.LogError("not found suit by " + symbol);
			return -1;
		}

		/// <summary>
		/// Gives forms such as 3-s; toCacheString drops the dash, giving 3s.
		/// </summary>
		public string toString() {
			return RANK_SYMBOLS[rank] + "-" + SUIT_SYMBOLS[suit];
		}
		
		public string toCacheString() {
			return RANK_SYMBOLS[rank] + string.Empty + SUIT_SYMBOLS[suit];
		}
		
		/// <summary>
		/// Unique key per card from 0 (three of spades) to 51 (deuce of hearts), so comparing keys
		/// orders by rank first and suit second.
		/// </summary>
		public int hashCode() {
			return ((rank * 4) + suit);
		}

		public int compareTo(Card card) {
			int c1 = hashCode();
			int c2 = card.hashCode();
			if (c1 < c2) {
				return -1;
			} else if (c1 > c2) {
				return 1;
			} else {
				return 0;
			}
		}

		public string toStringNumber() {
			return rank + "-" + suit;
		}

		/// <summary>
		/// On a parse failure, or a string without two parts, rank and suit stay unchanged.
		/// </summary>
		public void fromStringNumber(string str) {
			string[] arrayCard = str.Split(new char[]{'-'});
			int r = rank;
			int s = suit;
			try{
				r = int.Parse(arrayCard[0]);
				s = int.Parse(arrayCard[1]);
			}catch(System.Exception){
				return;
			}
			
			rank = r;
			suit = s;
			
		}
		/// <summary>
		/// The score is the number in RANK_TEXTURE_SYMBOLS, with the ace raised from 1 to 15: a
		/// king scores 13, a deuce 2, an ace 15.
		/// </summary>
		public int getScore() {
			string rankstr = RANK_TEXTURE_SYMBOLS [rank];
			if (rankstr == "1") {
				rankstr = "15";
			}
			return int.Parse(rankstr);
		}
	}
}
