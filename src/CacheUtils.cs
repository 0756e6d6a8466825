/*
 * Saves a game table to Unity PlayerPrefs so it can be rebuilt after a reload, and keeps play and
 * win counters. save writes the pot, the focus and actor names, the actor position, each player's
 * score under that player's name, and one packed string for the players still in the turn.
 * getPlayer, getEvalueResult and the name getters read those keys back. The stored positions are
 * indices into the actives array given to save, so getPlayer needs an activePlayer array laid out
 * the same way.
 */
using UnityEngine;

using System.Collections.Generic;
using System;
using Tlmn;



/**
 * Class  hỗ trợ reload lại bàn chơi cho player.
 * Simple version cache 
 */

/*
 * pos|focus name|actor name|evalue| player list
 */
 
public class CacheUtils
{
	private const string POSITION = "p1-pos";
	private const string PLAYER_FOCUS_NAME = "p1-focus-name";
	private const string ACTOR_NAME = "p1-actor-name";
	private const string EVALUE = "p1-evalue";
	private const string PLAYER = "p1-info";
	private const string TOTAL_PLAYED = "p1-played";
	private const string TOTAL_WON = "p1-won";
	
	/// <summary>
	/// Reads, adds one and writes back; a missing key counts as 0, so the first call stores 1.
	/// </summary>
	public static void plusTotalPlayed(){
		PlayerPrefs.SetInt(TOTAL_PLAYED,PlayerPrefs.GetInt(TOTAL_PLAYED,0) + 1);
	}
	
	public static void plusTotalWon(){
		PlayerPrefs.SetInt(TOTAL_WON,PlayerPrefs.GetInt(TOTAL_WON,0) + 1);
	}
	
	public static int getEvalue(){
		return PlayerPrefs.GetInt("EVALUE");
	}
	
	public static int getWon(){
		return PlayerPrefs.GetInt(TOTAL_WON,0);
	}
	
	public static int getPlayed(){
		return PlayerPrefs.GetInt(TOTAL_PLAYED,0);
	}

	public static void Delete(){
		PlayerPrefs.DeleteKey(EVALUE);
		PlayerPrefs.DeleteKey(PLAYER);
		PlayerPrefs.DeleteKey(ACTOR_NAME);
	}
	
	/// <summary>
	/// Removes the score keys that save and saveScore write under each name; unnamed players are
	/// skipped because no score was stored for them.
	/// </summary>
	public static void deleteScore(Player[] list){
		if(list == null || list.Length < 1)
			return;
		foreach(Player p in list){
			if(!string.IsNullOrEmpty(p.name)){
				PlayerPrefs.DeleteKey(p.name);
			}
		}
	}
	
	public static void saveScore(params Player[] list){
		if(list == null || list.Length < 1)
			return;
		foreach(Player p in list){
			if(!string.IsNullOrEmpty(p.name)){
				PlayerPrefs.SetInt(p.name,p.score);
			}
		}
	}
	
	/// <summary>
	/// True once plusTotalPlayed has run at least once; the saved table keys are not consulted.
	/// </summary>
	public static bool hasCache(){
		return PlayerPrefs.GetInt(TOTAL_PLAYED,0) > 0;
	}

	/// <summary>
	/// Any exception is logged and swallowed, so keys written before the failure stay in
	/// PlayerPrefs.
	/// </summary>
	public static void save(Player[] actives,List<Player> hasTurnPlayers,Player actor,EvalueResult evalue, int actorPosition,Player hasFocusPlayer){
		try{
			
			string playerInfo = string.Empty;
			int pos = 0;
			// With no actor given, the first player still in the turn is used; an empty
			// hasTurnPlayers throws here, before anything is written.
			if(actor == null)
				actor = hasTurnPlayers[0];
			
			for(int i = 0; i < actives.Length;i++){
				Player p = actives[i];
							
				/// save score
				if(!string.IsNullOrEmpty(p.name))
					PlayerPrefs.SetInt(p.name,p.score);
				
				// Takes the pot's cards out of every active hand before that hand is serialized
				// below, which also changes the live Player objects.
				if(evalue != null)
					p.removeCard(evalue.getSimpleCards());
					
				// Only players still in the turn are packed, and each entry records i, its index
				// in actives.
				if(hasTurnPlayers.Contains(p)){
					playerInfo += getPlayerInfo(p,i) + "@";	// format p1@p2@p3...
				}
				if(actor == p){
					pos = i;
				}				
			}
			
			if(evalue !=null){
				PlayerPrefs.SetString(EVALUE,evalue.toCacheString()); // format: type,card-card...
			}else{
				PlayerPrefs.DeleteKey(EVALUE);	// an empty pot must not bring back an older one
			}
			
			if(hasFocusPlayer != null)
				PlayerPrefs.SetString(PLAYER_FOCUS_NAME,hasFocusPlayer.getNickName());
				
			PlayerPrefs.SetInt(POSITION,actorPosition);
			PlayerPrefs.SetString(ACTOR_NAME,actor.getNickName());
			
			// If no active player is in hasTurnPlayers, playerInfo is empty, Substring gets length
			// -1 and throws, after the other keys have already been written.
			PlayerPrefs.SetString(PLAYER,playerInfo.Substring(0,playerInfo.Length - 1)); // remove last @
		}catch(Exception ex){
			Debug.LogError(ex);
		}
	}
	
	public static string getActorName(){
		return PlayerPrefs.GetString(ACTOR_NAME);
	}
	
	public static string getHasFocusPlayerName(){
		return PlayerPrefs.GetString(PLAYER_FOCUS_NAME);
	}
	
	public static int getActorPosition(){
		return PlayerPrefs.GetInt(POSITION,0);
	}
	
	public static EvalueResult getEvalueResult(){
		string cacheEvalue = PlayerPrefs.GetString(EVALUE);
		
		
		if(string.IsNullOrEmpty(cacheEvalue)){
			return null;
		}
		
		return new EvalueResult(cacheEvalue);
	}
	
	private static string getPlayerInfo(Player p, int i){
		
		// IsPassTurn becomes bool.ToString text (True or False), which bool.Parse in getPlayer
		// reads back.
		string info = i + "," + p.getNickName() + "," + p.IsPassTurn + string.Empty;
		string cardInfo = string.Empty;
		foreach(Card c in p.getCardList()){
			cardInfo += c.toCacheString() + "-";
		}
		
		if(cardInfo.Length > 1){
			return info + "," + cardInfo.Substring(0,cardInfo.Length - 1);
		}
		
		
		// An empty hand ends the entry with an empty card field.
		return info + "," + cardInfo;
	}
	
	
	
	public static List<Player> getPlayer(Player[] activePlayer, Deck deck){
		//format 1-pos, 2-name, 3-IsPass, 4-list card
		List<Player> list = new List<Player>();
		try{
			string info = PlayerPrefs.GetString(PLAYER);
			
			if(string.IsNullOrEmpty(info)){
				return list;
			}
			
			string[] infos = info.Split(new char[]{'@'});
			// The deck is reset first so the saved cards can be dealt out of it again, giving each
			// restored hand the deck's own Card objects.
			deck.reset();	// all card back to head
			foreach(string item in infos){
				
				string[] playerInfo = item.Trim().Split(new char[]{','});
				int pos = int.Parse(playerInfo[0].Trim());
				Player p = activePlayer[pos];
				string nickName = playerInfo[1].Trim();
				
				p.setNickName(nickName);
				p.IsPassTurn = bool.Parse(playerInfo[2].Trim());
				
				// Each card code is read as two characters, rank symbol then suit symbol; an empty
				// card field throws on cinfo[0], and the catch then returns only the players
				// parsed so far.
				string[] cardInfo = playerInfo[3].Trim().Split(new char[]{'-'});
				
				foreach(string cinfo in cardInfo){
					p.AddCard(deck.deal(BaseCard.GetRankBySymbol(cinfo[0].ToString()),BaseCard.GetSuitBySymbol(cinfo[1].ToString())));
				}
				
				p.lockCards(true);
				list.Add(p);
			}
		}catch(Exception ex){
			Debug.LogError(ex);
		}
		
		return list;
	}


}
