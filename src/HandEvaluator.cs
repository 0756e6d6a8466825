/*
 * Sorts the cards of a play into a HandValueType, decides whether a play beats the pot, applies
 * kill rewards and penalties, and finds instant-win hands. getEvalueCard sorts with CardCompare
 * and relies on findStraight and findStraightTwoPair to type the cards. checkValid classifies the
 * new play through getEvalueCard and compares it with the pot's EvalueResult. playerKillOrFault
 * runs after a play has been made, taking the old and the new results. checkValid, getEvalueCard
 * and checkForWinST all sort the caller's list in place.
 */
using UnityEngine;

using Tlmn;
using System.Collections.Generic;

public class HandEvaluator {
	
	/// <summary>
	/// Kiểm tra bộ bài đánh ra có chặn được lượt trước không.
	/// </summary>
	/// <param name='sortedCards'>
	/// Sorted cards.
	/// </param>
	public static bool checkValid(List<Card> sortedCards,EvalueResult e){
		if(sortedCards == null || sortedCards.Count < 1)
			return false;
		
		// After sorting, the last card is the highest, which the top-card comparisons below rely
		// on.
		sortedCards.Sort(new CardCompare());
		
		EvalueResult ePlayer = getEvalueCard(sortedCards);
		
		
		if(ePlayer == null) // not valid
			return false;
		if(e == null) // player được đánh tự do nên không cần so sánh
			return true;
					

		int typePlayer = ePlayer.getHandValueType();	// type
		int typePre = e.getHandValueType();
		
		int plCount = sortedCards.Count;
		int preCount = e.getSimpleCards().Length;
		
		Card cardPlayer = sortedCards[plCount -1];
		// Assumes the pot's cards are in ascending order, as getEvalueCard leaves them.
		SimpleCard cardPre = e.getSimpleCards()[preCount - 1];
		

		//Case 1: cùng loại, cùng số lá -> lá cuối lớn hơn
		if(typePlayer == typePre && plCount == preCount){
				// Example: a pair whose top card has the same rank as the pot's top card wins only
				// if its suit value is higher.
				if(cardPlayer.getRank() > cardPre.getRank() || (cardPlayer.getRank() == cardPre.getRank() && cardPlayer.getSuit() > cardPre.getSuit())){
					return true;
				}
		}
		
		
		//~~~ Case 2: cùng lá đơn cùng số, chất lớn hơn
		if(typePre == HandValueType.HIGH_CARD && typePlayer == HandValueType.HIGH_CARD && cardPlayer.getRank() == cardPre.getRank()){
			if(cardPlayer.getSuit() > cardPre.getSuit()){
				return true;
			}
		}
		
		/// Case 3: pre đánh heo đơn, player đôi thông or tứ quý.
		if(typePre == HandValueType.HIGH_CARD && cardPre.getRank() == Card.DEUCE){
			if(typePlayer == HandValueType.STRAIGHT_TWO_PAIR || typePlayer == HandValueType.FOUR_OF_A_KIND){
				return true;	// TH 1 heo
			}
		}
		
		
		/// Case 4: pre đánh đôi heo, player 4 đôi thông or tứ quý.
		if(typePre == HandValueType.ONE_PAIR && cardPre.getRank() == Card.DEUCE){
			if((typePlayer == HandValueType.STRAIGHT_TWO_PAIR && plCount == 8) || typePlayer == HandValueType.FOUR_OF_A_KIND){
				return true;	// TH đôi heo
			}
		}
		
		/// Case 5: pre 3 đôi thông - player tứ quý/ 4 đôi thông
		if(typePre == HandValueType.STRAIGHT_TWO_PAIR && preCount == 6){
			if(typePlayer == HandValueType.FOUR_OF_A_KIND || (typePlayer == HandValueType.STRAIGHT_TWO_PAIR && plCount == 8)){
				return true;
			}
		}
		
		/// Case 6: 4 đôi thông chặt tứ quý
		if(typePlayer == HandValueType.STRAIGHT_TWO_PAIR && plCount == 8 && typePre == HandValueType.FOUR_OF_A_KIND){
			return true;
		}
		
		
		return false;
		
	}
	
	/// call sau khi đánh xong
	public static void playerKillOrFault(EvalueResult e, EvalueResult e2, Player actor, Player oldPlayer){
		
		// e is the beaten pot and e2 the new play. The blocks test different pot/play type pairs,
		// so each call runs at most one reward/penalty pair.
		if(e == null || e2 == null){
			return;
		}
		
		int typePlayer = e2.getHandValueType();	// type
		int typePre = e.getHandValueType();
		
		int plCount = e2.getSimpleCards().Length;
		int preCount = e.getSimpleCards().Length;
		
		SimpleCard cardPlayer = e2.getSimpleCards()[plCount -1];
		SimpleCard cardPre = e.getSimpleCards()[preCount - 1];

		
		/// Chặt bottom đơn heo
		if(typePre == HandValueType.HIGH_CARD && cardPre.getRank() == Card.DEUCE){
			if(typePlayer == HandValueType.STRAIGHT_TWO_PAIR || typePlayer == HandValueType.FOUR_OF_A_KIND){
				// Rewards and penalties apply only while the beaten player still holds cards.
				if(oldPlayer.getCardList().Count > 0){
					actor.KillDeuce(cardPre.getSuit());
					oldPlayer.FailKillDeuce(cardPre.getSuit());
				}
			}
		}
		
		
		/// Chặt bottom đôi heo
		if(typePre == HandValueType.ONE_PAIR && cardPre.getRank() == Card.DEUCE){
			if((typePlayer == HandValueType.STRAIGHT_TWO_PAIR && plCount == 8) || typePlayer == HandValueType.FOUR_OF_A_KIND){
				if(oldPlayer.getCardList().Count > 0){
					actor.KillPairDeuce();
					oldPlayer.FailKillPairDeuce();
				}
			}
		}
		
		/// Chặt bottom 3 đôi thông
		if(typePre == HandValueType.STRAIGHT_TWO_PAIR && preCount == 6){
			if(typePlayer == HandValueType.FOUR_OF_A_KIND || (typePlayer == HandValueType.STRAIGHT_TWO_PAIR && plCount == 8)){
				if(oldPlayer.getCardList().Count > 0){
					actor.KillStraightPair();
					oldPlayer.FailKillStraightPair();
				}
			}
		}
		
		/// Chặt bottom tứ quý bằng tứ quý
		if(typePre == HandValueType.FOUR_OF_A_KIND && typePlayer == HandValueType.FOUR_OF_A_KIND && oldPlayer.getCardList().Count > 0 && BaseTable.isDeuce){
			actor.KillFourDeuce();
			oldPlayer.FailKillFourDeuce();
			
			
		}
		
		/// Chặt bottom tứ quý bằng 4 đôi thông
		if(typePre == HandValueType.FOUR_OF_A_KIND && typePlayer == HandValueType.STRAIGHT_TWO_PAIR && plCount == 8 && oldPlayer.getCardList().Count > 0){
			actor.KillFourDeuce();
			oldPlayer.FailKillFourDeuce();
			
		}
		
		
	}
	
	/// <summary>
	/// Types by card count: 1 card is HIGH_CARD, 2 of equal rank ONE_PAIR, 3 or 4 of one rank THREE
	/// or FOUR_OF_A_KIND, otherwise every card must form one run or one straight pair; anything
	/// else returns null.
	/// </summary>
	public static EvalueResult getEvalueCard(List<Card> sortedCards){
		
		if(sortedCards == null || sortedCards.Count < 1){
			Debug.LogError("wtf??");
			return null;
		}
		
		sortedCards.Sort(new CardCompare());
		
		int count = sortedCards.Count;
		if(count == 1){			
			return new EvalueResult(HandValueType.HIGH_CARD,sortedCards);
		}else if(count == 2){		

			Card c1 = sortedCards[0];
			Card c2 = sortedCards[1];
			if(c1.getRank() == c2.getRank()){

			return new EvalueResult(HandValueType.ONE_PAIR, sortedCards);
			}

		}else if(count == 3){		

			Card c1 = sortedCards[0];
			Card c3 = sortedCards[2];
			
			// Since the list is sorted, equal first and last ranks mean all three share one rank.
			if(c1.getRank() == c3.getRank()){
				return new EvalueResult(HandValueType.THREE_OF_A_KIND, sortedCards);
			}
			

			List<Card> s = findStraight(sortedCards);
			if(s != null && s.Count == count){		
				return new EvalueResult(HandValueType.STRAIGHT, sortedCards);
			}
		}else if(count == 4){

			Card c1 = sortedCards[0];
			Card c4 = sortedCards[3];

			if(c1.getRank() == c4.getRank()){
				return new EvalueResult(HandValueType.FOUR_OF_A_KIND, sortedCards);
			}else{
				List<Card> s = findStraight(sortedCards);
				// The run must use every card: 3,3,4,5 yields the run 3,4,5 of length 3, which is
				// not 4, so the hand returns null.
				if(s != null && s.Count == count){
					return new EvalueResult(HandValueType.STRAIGHT, sortedCards);
				}
			}
		}else{
			List<Card> s = findStraight(sortedCards);
			if(s != null && s.Count == count){
				// A 12-card run is typed ROYAL_FLUSH instead of STRAIGHT.
				return new EvalueResult(count == 12 ? HandValueType.ROYAL_FLUSH : HandValueType.STRAIGHT, sortedCards);
			}else{
				s = findStraightTwoPair(sortedCards);
				if(s != null && s.Count == count){
					return new EvalueResult(HandValueType.STRAIGHT_TWO_PAIR, sortedCards);
				}
			}
		}
		return null;
	}
	

	
	/// <summary>
	/// Tries each start from the lowest card and returns the first run of at least three
	/// consecutive ranks; repeated cards of a rank already in the run are skipped, and a deuce
	/// never extends a run.
	/// </summary>
	private static List<Card> findStraight(List<Card> sortedCards){
		
		int targetCount = sortedCards.Count;
		if(targetCount < 3){
			return null;
		}
		
		int previousValue;
		Card card;
		List<Card> straight = new List<Card>();
		for(int i = 0; i < targetCount; i++){
			
			straight.Add(sortedCards[i]);
			previousValue = sortedCards[i].getRank();
			for(int k = i + 1; k < targetCount; k++){
				card = sortedCards[k];
				if(card.getRank() != Card.DEUCE && card.getRank() == previousValue + 1){
					straight.Add(card);
					previousValue = card.getRank();
				}else{
					if(card.getRank() == previousValue){
						continue;
					}
					// The run ends here; it counts if it already holds three cards, so a 3-to-ace
					// straight beside a two still wins at once.
					break;
				}
			}
			if(straight.Count >= 3){
								
				return straight;
			}
			straight.Clear();
		}
		return null;
	}
	
	
	/// <summary>
	/// Finds at least three consecutive ranks that each hold two or more cards, with deuce never
	/// extending the run, and returns two cards per rank. The outer loop runs only when there are
	/// six or more cards.
	/// </summary>
	private static List<Card> findStraightTwoPair(List<Card> sortedCards){
		
		int targetCount = sortedCards.Count;
		
		int totalPair = 0;
		int pairCount;
		Card card;
		int previousRank;
		
		int startPosition = 0;	// to skip check
		for(int i = 0; i < targetCount - 5; i++){
		
			if(i < startPosition){
				continue; // đã kiểm tra, skip
			}
			
			totalPair = 0;
		
			pairCount = 0;
			previousRank = sortedCards[i].getRank();
		
			for(int k = i; k < targetCount; k++){
				// startPosition records how far the scan reached, so starts inside a stretch
				// already scanned are skipped.
				startPosition = k;
				card = sortedCards[k];
			
				if(card.getRank() == previousRank){
				
					pairCount++;
					if(pairCount == 2){
						totalPair++;
				
					}
				}else{
					if(pairCount < 2)
						break;
					
					pairCount = 0;
					if(card.getRank() != Card.DEUCE && card.getRank() - previousRank == 1){
						pairCount ++;
						previousRank = card.getRank();
						
					}else{
						break;
					}
				}
		
			}
		
			// Example: 3,3,3,4,4,5,5 counts three pairs, and the rebuild keeps only two 3s, giving
			// 6 cards, which getEvalueCard rejects because the hand has 7.
			if(totalPair > 2){
				List<Card> twoPair = new List<Card>();
			
				pairCount = 0;
				int twoPairCount = 0;
				previousRank = sortedCards[i].getRank();
				for(int k1 = i; k1 < targetCount; k1++){
					card = sortedCards[k1];
					if(card.getRank() == previousRank){
				
						pairCount++;
					
						if(pairCount < 3){
							twoPair.Add(card);
							twoPairCount ++;
						}
					
					}else{
						if(pairCount < 2)
							break;
					
					
						pairCount = 0;
						// The twoPairCount bound stops the rebuild at the number of pairs the
						// first pass counted.
						if(card.getRank() != Card.DEUCE && card.getRank() - previousRank == 1 && twoPairCount < 2 * totalPair){
							pairCount ++;
							previousRank = card.getRank();
							twoPair.Add(card);
							twoPairCount++;
						}else{
							break;
						}
					}
				}
			
			
				return twoPair;
			}
		}
		
		return null;
	}
	
	
	/// <summary>
	/// Instant-win check: a straight pair of at least 10 cards, a run of at least 12, exactly six
	/// pairs of any ranks, or four deuces or four threes; null when none is found.
	/// </summary>
	public static List<Card> checkForWinST(List<Card> sortedCards){
		sortedCards.Sort(new CardCompare());
		
		List<Card> result = findStraightTwoPair(sortedCards);
		if(result != null && result.Count >= 10){		
			
			return result;
		}
		
		result = findStraight(sortedCards);
		if(result != null && result.Count >= 12){		
			return result;
		}
		
		result = findSixTwoPair(sortedCards);
		if(result.Count == 12)		
			return result;
		
		
		result = findFourOfKind(sortedCards);
		
		if(result.Count == 4){
			if(result[0].getRank() == Card.DEUCE || result[0].getRank() == Card.THREE){
				return result;
			}
		}
		
		return null;
	}
	// pham tu quy
	private static List<Card> findFourOfKind(List<Card> sortedCards){
		
		// Returns the first four cards of one rank, found by matching each card with the one three
		// places later, or an empty list rather than null so checkForWinST can read Count
		// directly.
		List<Card> result = new List<Card>();
		int targetCount = sortedCards.Count;
		if(targetCount < 4){
			return result;
		}
		
		Card firstCard;
		Card targetCard;
		
	
		for(int i = 0; i < targetCount - 3; i++){
			
			firstCard = sortedCards[i];
			targetCard = sortedCards[i+3];
			// pham tu quy
			if(targetCard.getRank() == firstCard.getRank()){
				result.Add(firstCard);
				result.Add(targetCard);
				result.Add(sortedCards[i+2]);
				result.Add(sortedCards[i+1]);
				
				return result;
			}
		}
		
		
		return result;
		
	}
	
	/// tìm các đôi (6 đôi)
	private static List<Card> findSixTwoPair(List<Card> sortedCards){
		
		List<Card> result = new List<Card>();
		int targetCount = sortedCards.Count;
		if(targetCount == 0){
			return result;
		}
		
		// currentCount resets to 0 after each pair, so four of a rank give two pairs and three
		// give one; 3,3,3,3,4 returns the four 3s.
		int pairCount = 0;
		int currentCount = 1;
		Card card = sortedCards[0];
		int previousRank = card.getRank();
		List<Card> pair = new List<Card>();
		pair.Add(card);	// the lowest card can start a pair too
		for(int i = 1; i < targetCount; i++){
			card = sortedCards[i];
			if(card.getRank() == previousRank){
				currentCount ++;
				pair.Add(card);
				if(currentCount == 2){
					pairCount++;
					currentCount = 0;
					result.AddRange(pair);
					pair.Clear();
				}
			}else{
				pair.Clear();
				pair.Add(card);
				currentCount = 1;
				previousRank = card.getRank();
			}
		}
		
		return result;
	}
	
}
