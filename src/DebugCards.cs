/*
 * Provides the rank-then-suit ordering used by every Sort call in this code, and a test
 * MonoBehaviour that can start the table and deal fixed card lists from a deck.
 */
using System.Collections.Generic;
using UnityEngine;
using Tlmn;

public class CardCompare : IComparer<Card> {
  public int Compare(Card pa, Card pb) {
    // The integer difference orders cards by rank; a negative result puts pa first.
    int rankCompare = pa.getRank() - pb.getRank();
    if (rankCompare != 0) {
      return rankCompare;
    }

    // Suit decides only between cards of equal rank.
    return pa.getSuit() - pb.getSuit();
  }
}

public class DebugCards : MonoBehaviour
{
	public bool userServer = false;
	public Table table;
	
	void Start ()
	 {
		if(userServer)
			table.GameStart(false);
	 }
	
	public List<Card> dealList1(Deck deck){
		return dealList(deck,SPConstant.cardList1,"Deal card test 1");
	}
	
	public List<Card> dealList4(Deck deck){
		return dealList(deck,SPConstant.cardList4,"Deal card test 4");
	}
	
	public List<Card> dealList2(Deck deck){
		return dealList(deck,SPConstant.cardList2,"Deal card test 2");
	}
	
	public List<Card> dealList3(Deck deck){
		return dealList(deck,SPConstant.cardList3,"Deal card test 3");
	}
	
	/// <summary>
	/// Draws each listed rank and suit from the deck; a card the deck cannot supply comes back
	/// null, is logged and skipped, so the result can be shorter than cardList.
	/// </summary>
	private List<Card> dealList(Deck deck, List<SimpleCard> cardList, string message){
		List<Card> res = new List<Card>();
		foreach(SimpleCard sc in cardList){
			Card c = deck.deal(sc.getRank(),sc.getSuit());
			
			if(c == null){
				Debug.LogError(message + " error: " + sc.getRank() + " | " + sc.getSuit());
				continue;
			}
			
			res.Add(c);
		}
		
		return res;
	}
}
