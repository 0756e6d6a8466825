/*
 * Suggests a combination from the player's hand that contains the tapped card and beats the
 * current pot. getCardList sorts the hand in place, reads the pot's type and top card, and calls
 * getOnOfKind, findStraightTwoPair or findStraight. Where a deuce, a pair of deuces, a four of a
 * kind or a 6-card straight pair is on the pot, it falls back to combinations that can kill it. An
 * empty list means no suggestion.
 */
using System.Collections.Generic;
using Tlmn;
using UnityEngine;


public class SuggestionCard
{
	
	/// <summary>
	/// evalueResult must not be null. Only one type branch can match, and a pot of a single
	/// non-deuce card or a ROYAL_FLUSH matches none, so the result is an empty list.
	/// </summary>
	public static List<Card> getCardList(List<Card> sortedCards, Card cardSelected, EvalueResult evalueResult){
		
		List<Card> list = new List<Card>();
		if(sortedCards.Count < 1)
			return list;
		sortedCards.Sort(new CardCompare());
		int type = evalueResult.getHandValueType();
		SimpleCard cardWin = evalueResult.getSimpleCards()[evalueResult.getSimpleCards().Length -1];
		
		int cardNum = cardWin.getRank();	// card số 1k
		int cardSuit = cardWin.getSuit();	// card chất 1k
		
		/// Trường hợp sên heo trở lên
		if(type == HandValueType.HIGH_CARD && cardNum == Card.DEUCE){
			list = findStraightTwoPair(sortedCards,cardSelected, -1,-1,3); 	// tim 3 doi thong
			if(list.Count == 0){ /// tim tu quy
				list = getOnOfKind(sortedCards,cardSelected, -1, -1, 4);
			}
		}
		
		/// Trường hợp đôi trở lên
		if(type == HandValueType.ONE_PAIR){
			
			list = getOnOfKind(sortedCards, cardSelected, cardNum,cardSuit,2); 	/// tim doi lon hon
			
			if(list.Count == 0){
				/// doi heo: tìm 4 đôi thông 
				if(cardNum == Card.DEUCE){
					
					list = findStraightTwoPair(sortedCards, cardSelected, -1,-1,4); 	// tim 4 doi thong
					if(list.Count == 0){ /// tim tu quy
						list = getOnOfKind(sortedCards,cardSelected, -1, -1, 4);
					}
				}
			}
		}
		
		/// ba
		if(type == HandValueType.THREE_OF_A_KIND){
			list = getOnOfKind(sortedCards, cardSelected, cardNum, cardSuit, 3); 	/// tim ba lon hon
		}
		
		//tu quy => so tu quy hoặc 4 đôi thông
		if(type == HandValueType.FOUR_OF_A_KIND){
			list = getOnOfKind(sortedCards, cardSelected, cardNum, cardSuit, 4); 	/// tim tu quy lon hon
			if(list.Count == 0){
				list = findStraightTwoPair(sortedCards, cardSelected, -1,-1,4); 	// tim 4 doi thong
			}
		}
		
		// sanh
		if(type == HandValueType.STRAIGHT){
			list = findStraight(sortedCards, cardSelected,evalueResult.getSimpleCards());
		}
		
		//3 đôi thông, 4 đôi thông
		if(type == HandValueType.STRAIGHT_TWO_PAIR){
			
			// Half the pot's card count is its pair count, so 8 cards asks for a 4-pair run; only
			// a 3-pair pot falls back to four of a kind.
			list = findStraightTwoPair(sortedCards, cardSelected, cardNum, cardSuit,evalueResult.getSimpleCards().Length /2);
			
			if(list.Count == 0 && evalueResult.getSimpleCards().Length /2 == 3){			
				list = getOnOfKind(sortedCards, cardSelected, -1, -1, 4); 	/// tim tu quy
			}
		}
		
		return list;
	
	}
	
	
	/// <summary>
	/// Seeks totalPair consecutive ranks with two cards each and no deuce, and returns the run only
	/// if its last card beats rankTarget/suitTarget by rank then suit and the run contains
	/// cardSelected. With -1,-1 any last card ranked above -1 passes.
	/// </summary>
	public static List<Card> findStraightTwoPair(List<Card> sortedCards, Card cardSelected, int rankTarget, int suitTarget, int totalPair){
		
		List<Card> list = new List<Card>();
		
		int totalCards = sortedCards.Count;
		
		if(totalCards < 6) // 3 doi thong nho nhat
			return list;
		
		int totalPairs = (totalPair * 2); // 3,4,5,6 doi thong
		Card card = sortedCards[0];
		int previousValue = card.getRank();
		list.Add(card);
		for(int i = 1; i < totalCards; i++){
			card = sortedCards[i];
			if(card.getRank() == previousValue && card.getRank() != Card.DEUCE){
				list.Add(card);
			}else{
				list.Clear();
				list.Add(card);
				previousValue = card.getRank();
				continue;
			}
			
			if(list.Count == 2){
				previousValue ++;
				List<Card> futureList = new List<Card>();
				// Cards that do not match the next wanted rank are passed over, such as a third
				// card of a rank already paired.
				for(int k = i + 1; k < totalCards; k++){	// tim 2 la sau
					card = sortedCards[k];
				
					if(card.getRank() == previousValue && card.getRank() != Card.DEUCE){
					
						futureList.Add(card);
						if(futureList.Count == 2){
							previousValue ++;
							list.AddRange(futureList);
							futureList.Clear();
						}
					
						if(list.Count == totalPairs){////////////////found
							
							// && binds tighter than ||, so this means a higher rank, or the same
							// rank with a higher suit.
							if(card.getRank() > rankTarget || card.getRank() == rankTarget && card.getSuit() > suitTarget){
								if(list.Contains(cardSelected)){							
									return list;
								}
							}
							list.Clear();
							break;
						}
					}
				}
			}
			list.Clear();
		}
		
		return new List<Card> ();
	}
	
	/// player can >3 cards to win
	/*
	2d 3d
	2c 3c
	2h 3h 4h
	*/
	protected static List<Card> findStraight(List<Card> sortedCards, Card cardSelected, SimpleCard[] simpleCards){
		
		// Looks for a run as long as the pot's straight that contains cardSelected and whose top
		// card beats the pot's top card; starts below the pot's lowest rank are skipped.
		int targetCount = simpleCards.Length;
		
		int minVal = simpleCards[0].getRank();
		int currentSuit = simpleCards[0].getSuit();
		
		int maxVal = simpleCards[targetCount -1].getRank();
		int maxSuit = simpleCards[targetCount -1].getSuit();
		
		int count = sortedCards.Count;
		if(count < targetCount){
			return new List<Card>();
		}
		int previousValue;
		Card card;
		
		List<Card> straight = new List<Card>();	
		
		for(int i = 0; i < count; i++){
			straight.Add(sortedCards[i]);
			previousValue = sortedCards[i].getRank();
			if(previousValue < minVal){ // card nhỏ hơn
				straight.Clear();
				continue;
			}
			for(int k = i + 1; k < count; k++){
				// giới hạn bức 3, đơn heo, đôi heo
				if(straight.Count > targetCount){
					
					break;
				}
				
				card = sortedCards[k];
				
				if(card.getRank() != Card.DEUCE && card.getRank() == previousValue + 1){
					straight.Add(card);
					previousValue = card.getRank();
				}else if(card.getRank() == previousValue){
					// 2c 2h
					if(straight.Count == targetCount || card == cardSelected){
						straight[straight.Count-1] = card;
					}
				}else{
					straight.Clear();
					
					break;
				}
				if(straight.Count == targetCount){
						
					if(card.getRank() > maxVal || ((card.getRank() == maxVal) && card.getSuit() > maxSuit)){
						
						
						if(straight.Contains(cardSelected)){ /// check targe of selected array
							return straight;
						}
						break;
					}
				}
			}
			straight.Clear();
		}
		
		return new List<Card>();
	}
	
	/// <summary>
	/// Finds totalOfKind cards of one rank that beat the target and include cardSelected; only
	/// cards after a group's first are checked against the target. A full group without the
	/// selected card restarts from its last card, so four 9s with totalOfKind 2 try 9a-9b, 9b-9c,
	/// then 9c-9d.
	/// </summary>
	public static List<Card> getOnOfKind(List<Card> sortedCards, Card cardSelected, int rankTarget, int suitTarget, int totalOfKind){		
		
		List<Card> list = new List<Card>();
		int totalCards = sortedCards.Count;
		
		if(totalCards < totalOfKind)
			return list;
		
		
		Card card = sortedCards[0];
		int previousValue = card.getRank();
		list.Add(card);
		for(int i = 1; i < totalCards; i++){
			card = sortedCards[i];
			if(card.getRank() == previousValue){
				if(previousValue > rankTarget || (rankTarget == previousValue && card.getSuit() > suitTarget)){
					list.Add(card);
					
					if(list.Count == totalOfKind){
						if(list.Contains(cardSelected)){
							return list;							
						}
						
						list.Clear();
						list.Add(card);
						previousValue = card.getRank();
						
					}
					
					continue;
				}
			}
			
			list.Clear();
			list.Add(card);
			previousValue = card.getRank();
		}
		
		
		return new List<Card>();
	}
	
	/// <summary>
	/// Returns the three of spades from the list, or null when it is absent.
	/// </summary>
	public static Card getThreeSpade(List<Card> list){
		foreach(Card card in list){
			if(card.getRank() == Card.THREE && card.getSuit() == Card.SPADES){
				return card;
			}
		}
			
		return null;
	}
	
	public static bool hasCard(List<Card> list, int rank){
		if(list == null)
			return false;
		foreach(Card c in list){
			if(c.getRank() == rank){
				return true;
			}
		
		}
		return false;
	}
	
	public static bool hasCard(List<Card> list, int rank, int suit){
		if(list == null)
			return false;
		foreach(Card c in list){
			if(c.getRank() == rank && c.getSuit() == suit){
				return true;
			}
		}
		return false;
	}
	

	/// <summary>
	/// Same test as hasCard(list, rank) but without the null check, so a null list throws.
	/// </summary>
	public static bool hasCardRank(List<Card> list, int rank){
		foreach(Card c in list){
			if(c.getRank() == rank){
				return true;
			}
		}		
		
		return false;
	}
	
}
