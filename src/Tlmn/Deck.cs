/*
 * Owns a table's 52 card objects and hands them out in order from a moving index. The constructor
 * instantiates each card from the table's prefab under the pot. shuffle reorders the array and
 * rewinds the index, and the deal overloads advance it; reset only rewinds, leaving the order as
 * it was.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using Tlmn;

namespace Tlmn {
	public class Deck {
		#region unity fields
		public const int NO_OF_CARDS = 52;
		#endregion
		private Card[] cards;
		private int nextCardIndex;
		System.Random random = new System.Random();
		
		public Deck(Table table) {
			cards = new Card[NO_OF_CARDS];
			int i = 0;
			// Fills from the deuce of hearts at index 0 down to the three of spades at index 51.
			for (int suit = Card.HEARTS; suit >= Card.SPADES; suit--) {
				for (int rank = Card.DEUCE; rank >= Card.THREE; rank--) {
					Card card = (Card)GameObject.Instantiate (table.CardPref, Vector3.zero, Quaternion.identity);
					card.init(table.potObject.transform, suit, rank);
					cards[i++] = card;
				}
			}
		}
		
		public void shuffle() {
			// Swaps each position with a random one anywhere in the array.
			for (int i = 0; i < NO_OF_CARDS; i++) {
				int j = random.Next(NO_OF_CARDS);
				Card card = cards[i];
				cards[i] = cards[j];
				cards[j] = card;
			}
			nextCardIndex = 0;
		}

		public void resetCard() {
			foreach (Card card in cards) {
				card.reset ();
				card.transform.position = Vector3.one;
			}
		}

		public void reset() {
			nextCardIndex = 0;
		}
	
		public Card deal() {
			if (nextCardIndex >= NO_OF_CARDS) {
				throw new InvalidOperationException("No cards left in deck");
			}
			return cards[nextCardIndex++];
		}

		public List<Card> deal(int noOfCards) {
			if (noOfCards < 1) {
				throw new InvalidOperationException("noOfCards < 1");
			}
			if (nextCardIndex + noOfCards > NO_OF_CARDS) {
				throw new InvalidOperationException("No cards left in deck");
			}
			List<Card> listCards = new List<Card>();
			for (int i = 0; i < noOfCards; i++) {
				listCards.Add(cards[nextCardIndex++]);
			}
			return listCards;
		}

		/// <summary>
		/// Searches only undealt cards; a match is swapped into the next position and dealt, so
		/// dealt cards stay together at the front. Returns null if that card was already dealt.
		/// </summary>
		public Card deal(int rank, int suit) {
			if (nextCardIndex + 1 > NO_OF_CARDS) {
				throw new InvalidOperationException("No cards left in deck");
			}
			Card ret = null;
			int foundIndex = -1;
			for (int i = nextCardIndex; i < NO_OF_CARDS; i++) {
				if (cards[i].getRank() == rank && cards[i].getSuit() == suit) {
					foundIndex = i;
					break;
				}
			}
			if (foundIndex != -1) {
				if (foundIndex != nextCardIndex) {
					Card tmp = cards[nextCardIndex];
					cards[nextCardIndex] = cards[foundIndex];
					cards[foundIndex] = tmp;
				}
				ret = deal();
			}
			return ret;
		}

		public string toString() {
			StringBuilder sb = new StringBuilder();
			foreach (Card card in cards) {
				sb.Append(card.toString());
				sb.Append(' ');
			}
			return sb.ToString().Trim();
		}

		/// <summary>
		/// Returns the internal array itself, so changes made through it reorder the deck.
		/// </summary>
		public Card[] getCards() {
			return cards;
		}

		public int getNextCardIndex() {
			return nextCardIndex;
		}

		public void setNextCardIndex(int nextCardIndex) {
			// Accepts only indexes up to 50.
			if (nextCardIndex + 1 >= NO_OF_CARDS) {
				throw new InvalidOperationException("No cards left in deck");
			}
			this.nextCardIndex = nextCardIndex;
		}
	}
}
