/*
 * Deals or restores the hands for one table and keeps the turn state that the table logic reads.
 * initPlayerAndCardCache is the entry point. With SPConstant.RESUME set, it rebuilds players,
 * actor and focus player from CacheUtils. Otherwise, or when the cache holds no players, it deals
 * a fresh round from deck, placing the SPConstant fixed-card lists and any FakeCards hand before
 * random cards. Both paths fill hasTurnPlayers with seats that still hold cards, lock the hands
 * they build, and set totalActives, after which getNumHasTurn and enableActButton work on that
 * state.
 */
using UnityEngine;
using System.Collections.Generic;
using Tlmn;

public class BaseTable : MonoBehaviour {
	#region unity fields
	[SerializeField] protected UIButton passButton;
	[SerializeField] protected UIButton playButton;
	[SerializeField] protected Player[] activePlayer;
	[SerializeField] protected UILabel gameOverLabel;
	[SerializeField] protected GameObject finishGameObj;
	[SerializeField] protected GameObject scoreBoard;
	public GameObject potObject;
	public Tlmn.BaseCard CardPref;
	protected const int MAX_SCORE = 4;
	#endregion
	
	protected UIGrid potUIGrid;
	[SerializeField] protected UIGrid potTempUIGrid;
	
	protected Tlmn.Deck deck;
	protected EvalueResult evalueResult;
	protected int actorPosition;
	protected Player actor;
	/// <summary>
	/// Static, so this list and the flags below are shared by every table instance and outlive any
	/// one of them; a non-empty listPlayer is what makes a new deal consult updateFakeId.
	/// </summary>
	public static List<Player> listPlayer = new List<Player>();
	public static float tlCheat = 0;
	protected bool isNextTurn;
	[SerializeField] protected DebugCards debugCards;
	[SerializeField] private bool playerIsTheFirst;
	protected Player hasFocusPlayer;
	protected List<Player>  hasTurnPlayers = new List<Player>();
	protected int totalActives;
	protected List<Player>  listWinner = new List<Player>();
	protected List<Tlmn.Card> cardToPlayList = new List<Tlmn.Card>();
	/// <summary>
	/// Seat whose hand comes from FakeCards.getListCards in a new deal; the starting 4 falls to the
	/// default branch, where no seat gets one. Only updateFakeId changes it and nothing here sets
	/// it back, so a chosen seat carries into later deals.
	/// </summary>
	private int idFake = 4;
	public static bool isDeuce = false;
	public static bool is3Straight = false;
	public static bool is4Kind = false;
	#region
	/// <summary>
	/// Called once per card dealt, so the actor is set as soon as the player named like firstWin
	/// receives any card; j is that seat's index, kept in actorPosition.
	/// </summary>
	private void addCardCheckFirst(Tlmn.Card card, Player player, Player firstWin, int j) {
		player.AddCard (card);
		if(firstWin!=null && firstWin.name.Equals(player.name)) { 
			actor = player;
			actorPosition = j;
		}
	}

	/// <summary>
	/// Fits pot cards into a 320-unit row with spacing capped at 84: 13 cards give 320/13 = 24,
	/// while 3 cards give 106 and are capped. Zero or negative counts return early, which also
	/// avoids dividing by zero.
	/// </summary>
	protected void updateGrid(UIGrid potGrid, int totalCard) {
		if (potGrid == null || totalCard <= 0) {
			return;
		}
		int cellwidth = 320/totalCard;
		if (cellwidth > 84) {
			cellwidth = 84;
		}
		potGrid.cellWidth = cellwidth;
	}

	/// <summary>
	/// The CacheUtils values are read before the emptiness check, so actorPosition and evalueResult
	/// are overwritten even when this falls back to a new deal and returns false.
	/// </summary>
	private bool initPlayerAndCardFromCache(Player firstWin) {
		List<Player> playerList = CacheUtils.getPlayer(activePlayer, deck);
		string actorName = CacheUtils.getActorName();
		string hasFocusPlayerName = CacheUtils.getHasFocusPlayerName();
		actorPosition = CacheUtils.getActorPosition();
		evalueResult = CacheUtils.getEvalueResult();
		if (playerList.Count <= 0) {
			initPlayerAndCardNewGame(firstWin);
			return false;
		}
		foreach (Player p in playerList) {
			p.enablePassIcon(false);
			if (p.getCardList().Count > 0) {
				hasTurnPlayers.Add(p);
			} else if (!p.isBot){
				finishGameObj.SetActive(true);
				MainMenu.showBannerAd();
			}
			// Actor and focus player are matched by nickname; with no match they keep whatever
			// they held before.
			if (p.getNickName().Equals(actorName)) {
				actor = p;
			}
			if (p.getNickName().Equals(hasFocusPlayerName)) {
				hasFocusPlayer = p;
			}
			p.lockCards(true);
		}
		// Counts every cached player, including those with empty hands, unlike the new-deal path,
		// which counts only hasTurnPlayers.
		totalActives = playerList.Count;
		// Seats in activePlayer that the cache did not return are added to listWinner.
		if (totalActives < activePlayer.Length) {
			foreach (Player p in activePlayer) {
				if (!playerList.Contains(p)) {
					listWinner.Add(p);
				}
			}
		}
		return true;
	}
	
	/**
	 * return true if use resume game ather return false
	 */
	protected  bool initPlayerAndCardCache(Player firstWin){
		if (SPConstant.RESUME) {
			return initPlayerAndCardFromCache(firstWin);
		} else {
			initPlayerAndCardNewGame(firstWin);
			return false;
		}
	}
	
	private void updateFakeId(){
		
			
		if (TopPlayer.moreTopBot () > 5) {
			idFake = TopPlayer.topBotPlayer ().id;
		}
		if (TopPlayer.moreTopBot () < -5) {
			idFake = TopPlayer.chickenPlayer ().id;
		}

		if (idFake == 4 && TopPlayer.topMorechicken() > 10) {
			idFake = TopPlayer.chickenPlayer ().id;
		}
	}

	private void initPlayerAndCardNewGame(Player firstWin) {             
		// Four seats get 52/4 = 13 cards each; three seats get 17 each and one card stays in the
		// deck.
		int numOfCards = 52/activePlayer.Length;
		
		// Fixed cards are turned off only when all four lists are empty; nothing here turns them
		// on.
		if (SPConstant.cardList1.Count == 0 && SPConstant.cardList2.Count == 0 && SPConstant.cardList3.Count == 0 && SPConstant.cardList4.Count == 0) {
			SPConstant.useFixCards = false;
		}
		if (listPlayer.Count > 0) {
			updateFakeId();
		}

		if(debugCards == null) {
			debugCards = new DebugCards();
		}
		List<Tlmn.Card> arrayCard1, arrayCard2, arrayCard3, arrayCard4;
		// Each numbered branch draws seat idFake's FakeCards hand first, so it has first pick of
		// the deck, then fills the other seats from the debug lists. Every branch clears all four
		// SPConstant lists, so a preset applies to one deal only.
		switch(idFake) {
		case 0:
			arrayCard1 = FakeCards.getListCards(deck, string.Empty);
			SPConstant.cardList1.Clear();
			arrayCard3 = debugCards.dealList3(deck);
			SPConstant.cardList3.Clear();
			arrayCard2 = debugCards.dealList2(deck);
			SPConstant.cardList2.Clear();
			arrayCard4 = debugCards.dealList4(deck);
			SPConstant.cardList4.Clear();
			break;
		case 1:
			arrayCard2 = FakeCards.getListCards(deck, string.Empty);
			SPConstant.cardList2.Clear();
			arrayCard3 = debugCards.dealList3(deck);
			SPConstant.cardList3.Clear();
			arrayCard4 = debugCards.dealList4(deck);
			SPConstant.cardList4.Clear();
			arrayCard1 = debugCards.dealList1(deck);
			SPConstant.cardList1.Clear();
			break;
		case 2:
			arrayCard3 = FakeCards.getListCards(deck, string.Empty);
			SPConstant.cardList3.Clear();
			arrayCard2 = debugCards.dealList2(deck);
			SPConstant.cardList2.Clear();
			arrayCard4 = debugCards.dealList4(deck);
			SPConstant.cardList4.Clear();
			arrayCard1 = debugCards.dealList1(deck);
			SPConstant.cardList1.Clear();
			break;
		case 3:
			arrayCard4 = FakeCards.getListCards(deck, string.Empty);
			SPConstant.cardList4.Clear();
			arrayCard3 = debugCards.dealList3(deck);
			SPConstant.cardList3.Clear();
			arrayCard2 = debugCards.dealList2(deck);
			SPConstant.cardList2.Clear();
			arrayCard1 = debugCards.dealList1(deck);
			SPConstant.cardList1.Clear();	
			break;
		default:
			arrayCard3 = debugCards.dealList3(deck);
			SPConstant.cardList3.Clear();
			arrayCard2 = debugCards.dealList2(deck);
			SPConstant.cardList2.Clear();
			arrayCard4 = debugCards.dealList4(deck);
			SPConstant.cardList4.Clear();
			arrayCard1 = debugCards.dealList1(deck);
			SPConstant.cardList1.Clear();
			break;
		}
		
		for (int j = 0; j < activePlayer.Length; j++) {
			Player player = activePlayer[j];
			player.enablePassIcon(false);
			// Preset cards count toward the seat's share: a seat given 5 fixed cards draws 13 - 5
			// = 8 more. Seats past the fourth get no preset list and draw the full share.
			int num = numOfCards;
			if (j == 0) {
				num = numOfCards - arrayCard1.Count;
				foreach (Tlmn.Card  card in arrayCard1) {
					addCardCheckFirst(card, player, firstWin, j);
				}
			} else if (j == 1) {
				num = numOfCards - arrayCard2.Count;
				foreach (Tlmn.Card  card in arrayCard2) {
					addCardCheckFirst(card, player, firstWin, j);
				}
			} else if (j == 2) {
				num = numOfCards - arrayCard3.Count;
				foreach (Tlmn.Card  card in arrayCard3) {
					addCardCheckFirst(card, player, firstWin, j);
				}
			} else if (j == 3) {
				num = numOfCards - arrayCard4.Count;
				foreach (Tlmn.Card  card in arrayCard4) {
					addCardCheckFirst(card, player, firstWin, j);
				}
			}
			// With fixed cards on, no random cards are drawn, so each hand is exactly its preset
			// list.
			if (!SPConstant.useFixCards) {
				for (int i = 0; i < num; i++) {
					Tlmn.Card card = deck.deal();
					if (card == null) {
						Debug.LogError("card null: " + i + " " +j);
						continue;
					}
					addCardCheckFirst(card, player, firstWin, j);
				}
			}
			// An empty hand leaves the seat out of turn order; for the human player it also shows
			// the finish panel and a banner ad.
			if (player.getCardList().Count > 0) {
				hasTurnPlayers.Add(player);
			} else if (!player.isBot){
				finishGameObj.SetActive(true);
				MainMenu.showBannerAd();
			}
			player.lockCards(true);
		}
		
		// Range's int upper bound is exclusive, so this picks any seat.
		if (actor == null || playerIsTheFirst) {
			actorPosition = UnityEngine.Random.Range (0, activePlayer.Length);
			actor = activePlayer[actorPosition];
		}
		totalActives = hasTurnPlayers.Count;
	}

	/// <summary>
	/// Counts seats still in turn order that have not passed.
	/// </summary>
	public int getNumHasTurn() {
		int result = 0;
		for (int i = 0; i < hasTurnPlayers.Count; i++) {
			if (!hasTurnPlayers[i].IsPassTurn) {
				result++;
			}
		}
		return result;
	}

	protected void enableActButton(bool enablePlay, bool enablePass) {
		// Needs actor set by one of the deal paths; disabling play also locks the actor's cards
		// against selection.
		actor.lockCards(!enablePlay);
		playButton.gameObject.SetActive(enablePlay);
		passButton.gameObject.SetActive(enablePass);
	}
	#endregion
}
