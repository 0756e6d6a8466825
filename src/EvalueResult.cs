/*
 * Holds a played combination as a hand type plus rank/suit copies of its cards, and turns it into
 * and back from the cached text type,card-card-... used by CacheUtils.
 */
using UnityEngine;
using Tlmn;
using System.Collections.Generic;
using System;

public class EvalueResult
{

	//HandValueType
	private int handValueType;
	
	private SimpleCard[] simpleCards;
		
	public EvalueResult (int handValueType, List<Card> cardList)
	{
		this.handValueType = handValueType;
		 simpleCards = new SimpleCard[cardList.Count];
		for(int i =0; i < simpleCards.Length; i++){
			Card c = cardList[i];
			simpleCards[i] = new SimpleCard(c.getRank(),c.getSuit());
		}
	}
	
	/// <summary>
	/// Needs at least one card after the comma, and reads only the first two characters of each
	/// card code, as rank symbol and suit symbol.
	/// </summary>
	public EvalueResult(string data){
		string[] info = data.Trim().Split(new char[]{','});
		handValueType = int.Parse(info[0].Trim());
		
		string[] arrayData = info[1].Trim().Split(new char[]{'-'});
		simpleCards = new SimpleCard[arrayData.Length];
		for(int i =0; i < simpleCards.Length; i++){
			string cardInfo = arrayData[i];
			simpleCards[i] = new SimpleCard(BaseCard.GetRankBySymbol(cardInfo[0].ToString()),BaseCard.GetSuitBySymbol(cardInfo[1].ToString()));
		}
	}
	
	public string toCacheString(){
		
		string typeInfo = handValueType + ",";
		string cardInfo = string.Empty;
		foreach(SimpleCard c in simpleCards){
			
			cardInfo += c.toCacheString() + "-";
		}
		
		// An empty card array would give Substring length -1 and throw.
		return typeInfo + cardInfo.Substring(0, cardInfo.Length - 1);
	}
	
	public int getHandValueType(){
		return handValueType;
	}
	
	/// <summary>
	/// Returns the array itself, so callers share and can change it.
	/// </summary>
	public SimpleCard[] getSimpleCards(){
		return simpleCards;
	}
}
