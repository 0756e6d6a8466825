/*
 * Holds one seat's hand of cards on an NGUI grid and shows that seat's score events. Cards enter
 * through DealCard or AddCard and leave through removeCard. Each grid reposition calls
 * OnReposition, which clears selection, restacks depths and, when curved, fans the cards. The
 * bonus, win and fault coroutines change the score at once, then take turns on the shared win
 * label through the isLockWinLabel flag. Bots get face-down cards, keep their grid width and card
 * buttons untouched, and choose plays through BotExecutes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Tlmn;

public class Player : MonoBehaviour
{
	[SerializeField]
	public UILabel debug;
	/// <summary>
	/// Taken from the first child in Awake; nearly every method below assumes it is set.
	/// </summary>
	UIGrid grid;
	[SerializeField]
	bool iscurve;
	[SerializeField]
	Table table;
	[SerializeField]
	UISprite passIcon;
	[SerializeField]
	UILabel winLabel;
	[SerializeField]
	public UISprite fireIcon;
	bool isPassTurn;	
	/// <summary>
	/// Net score change since the last resetTempScore; tempScore holds the same value as signed
	/// text.
	/// </summary>
	public int itempScore;
	public int score;
	[SerializeField]
	UILabel labelNickName;
	[SerializeField]
	UISprite faultCardSprite;
	public bool isBot = true;
	[SerializeField]
	bool customSort = true;
	
	[SerializeField]
	bool showCard = true;
	string nickname;
	public int id;


	public int aggression;
	public string tempScore = "+0";
	
	/// <summary>
	/// True while one score coroutine owns winLabel; the others poll every 0.6 s until it clears,
	/// so their labels show one after another.
	/// </summary>
	bool isLockWinLabel;
	Color bonusColor;
	void Awake ()
	{
		grid = transform.GetChild(0).GetComponent<UIGrid>();
		
		if (customSort) {
			grid.onCustomSort = Compare;	
		}
		grid.onReposition = OnReposition;
		
		winLabel.enabled = false;
		bonusColor = winLabel.color;	// the label's own colour, which win and fault change
		
		updateGrid();
	}
	
	public void resetTempScore() {
		itempScore = 0;
		tempScore = "+0";
	}
	// Use this for initialization
	void Start () {
		
		// getNickName creates a random name when none was set, so the name stored under this
		// object's name plus "nick" is fixed at Start.
		PlayerPrefs.SetString(name+"nick", getNickName());
	}
	
	public void setCellWidth(int cellwidth) {
		grid.cellWidth = cellwidth;
	}
	
	public void showAllCard() {
		for(int i = 0; i < cardList.Count; i++) {
			cardList[i].showCard(true);
		}
	}
	
	public void updateGrid() {
		if (isBot) return;
		if (cardList.Count == 0 || grid == null) return;
		// Integer maths, e.g. widget width 1000 gives 500 - 140 = 360; with 6 cards each cell is
		// 60, and with 3 cards 120 is capped to 84 below.
		int cellwidth = (gameObject.GetComponent<UIWidget>().width / 2 - 140) / cardList.Count;
		if (cellwidth > 84) cellwidth = 84;
		grid.cellWidth = cellwidth;
		if (debug != null) {
			debug.text = Screen.width+" "+cellwidth+" "+gameObject.GetComponent<UIWidget>().width;
		}
	}
	
	

	
	public void AddCard(Card cardObj)
	{		
		if (cardObj == null)
		{
			Debug.LogError("cardObj is null");
			return;
		}
		cardObj.colorTint(Color.white);
		cardObj.gameObject.SetActive(true);		
		cardList.Add(cardObj);	
		updateGrid();
	}
	
	List<Card> cardList = new List<Card>();
	/// <summary>
	/// Old cards leave cardList; new ones are parented under the grid at zero position and unit
	/// scale, and afterSwitch then lays them out.
	/// </summary>
	public void switchFakeCards(List<Card> cards) {
		foreach (Card card in cardList) {
			grid.GetChildList().Remove(card.transform);
		}
		cardList.Clear();
		foreach (Card cardo in cards) {
			cardo.transform.parent = grid.transform;
			cardo.setZ(0);
			cardo.transform.localScale = Vector3.one;
			cardo.transform.localPosition = Vector3.zero;
			cardList.Add(cardo);
		}
		updateGrid();
	}
	
	public void afterSwitch() {
		
		grid.repositionNow = true;
		grid.Reposition();
	}
	
	public void faultCard() {
		faultCardSprite.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Adds the card to the grid but not to cardList, which AddCard fills; buttons start off and
	/// the face shows only for a human seat.
	/// </summary>
	public void DealCard(Card cardObj)
	{
		cardObj.enableButton(false);			
		grid.AddChild(cardObj.transform);
		cardObj.showCard(!isBot);
		
		if (customSort) {		
			grid.Reposition();
		}
	}
	
	/// <summary>
	/// The card animates to the pot, then leaves both cardList and the grid so updateGrid can widen
	/// the remaining cells.
	/// </summary>
	public void removeCard(Card card, AudioClip goToPotClip) {
		card.goToPot(goToPotClip);
		cardList.Remove(card);
		grid.RemoveChild(card.transform);
		updateGrid();
	}

	/// <summary>
	/// Matches by rank and suit only; grid children and card objects are left as they are.
	/// </summary>
	public void removeCard(SimpleCard[] simps) {
		if (cardList.Count <= 0 || simps == null || simps.Length <= 0) return;
		// Removals go to a copy because cardList is being iterated; each card is removed at most
		// once, on its first match.
		List<Card> cardListTmp = new List<Card>(cardList);
		foreach (Card card in this.cardList) {
			foreach (SimpleCard simpCard in simps) {
				if (card.getRank() == simpCard.getRank() && card.getSuit() == simpCard.getSuit()) {
					cardListTmp.Remove(card);
					break;
				}
			}
		}
		cardList = cardListTmp;
		updateGrid();
	}
	
	

	public List<Card> getCardList() {
		return cardList;
	}

	public List<Card> getCardListDeep() {
		return new List<Card>(cardList);
	}
			
	/// <summary>
	/// The bot logic gets a copy, so it cannot change cardList directly.
	/// </summary>
	public List<Card> generateCardList(EvalueResult evalueResult, Player oldPlayer) {
		return BotExecutes.getCards(name, new List<Card>(cardList), evalueResult, aggression, oldPlayer, this);
	}
	
	
	public void endDealCard()
	{
		StartCoroutine(endDealCardSmooth());
	}
	
	public void enablePassIcon(bool enable) {
		if (passIcon != null) {
			if (enable) enableFireIcon(false);
			passIcon.gameObject.SetActive(enable);
		}
	}
	
	public void enableFireIcon(bool enable) {
		if (fireIcon != null) {			
			fireIcon.gameObject.SetActive(enable);
		}
	}
		
	/// <summary>
	/// After 0.4 s it switches between custom and horizontal sorting with short pauses and ends on
	/// horizontal; without customSort it does a single horizontal reposition.
	/// </summary>
	IEnumerator endDealCardSmooth()
	{		
		yield return new WaitForSeconds (0.4f);
		if (customSort) {
			grid.sorting = UIGrid.Sorting.Custom;
			grid.Reposition();
			yield return new WaitForSeconds (0.1f);
		} 
		grid.sorting = UIGrid.Sorting.Horizontal;
		grid.Reposition();

		if (customSort) {
			yield return new WaitForSeconds (0.1f);
			grid.sorting = UIGrid.Sorting.Custom;
			grid.Reposition();
			yield return new WaitForSeconds (1f);
		}
		
		grid.sorting = UIGrid.Sorting.Horizontal;
		grid.Reposition();
		
		yield break;
	}


	
	public void KillDeuce(int suit)
	{
		// A suit below 2 selects the black-deuce total; any other suit selects the ordinary deuce
		// total.
		if (suit < 2)
			StartCoroutine(bonusScore(MainMenu.total_ak_deuce_black()));
		else
			StartCoroutine(bonusScore(MainMenu.total_ak_deuce()));
	}
	
	public void KillPairDeuce()
	{
		StartCoroutine(bonusScore (MainMenu.total_ak_pair_deuce()));
	}
	
	public void KillFourDeuce()
	{
		StartCoroutine(bonusScore(MainMenu.total_ak_four()));
	}
	
	public void KillStraightPair()
	{
		StartCoroutine(bonusScore(MainMenu.total_StraightPair()));
	}
		
	/// <summary>
	/// Same suit rule as KillDeuce, but the total is deducted through fault.
	/// </summary>
	public void FailKillDeuce( int suit ) {
		
		if (suit < 2)
			StartCoroutine(fault(MainMenu.total_ak_deuce_black()));
		else
			StartCoroutine(fault(MainMenu.total_ak_deuce()));
	}
	
	public void FailKillPairDeuce() {
		StartCoroutine(fault (MainMenu.total_ak_pair_deuce()));
	}
	
	public void FailKillFourDeuce() {
		StartCoroutine(fault (MainMenu.total_ak_four()));
	}
	
	public void FailKillStraightPair() {
		StartCoroutine(fault(MainMenu.total_StraightPair()));
	}

	
	public IEnumerator bonusScore(int plus)
	{
		// Score changes before waiting for the label, so events that overlap all count even while
		// their labels queue.
		score += plus;
		updateTempScore(plus);
		while(isLockWinLabel) {
			yield return new WaitForSeconds(0.6f);
		}
		isLockWinLabel = true;
		winLabel.enabled = true;	
		winLabel.color = bonusColor;
		winLabel.text = "+"+plus;

		
		CacheUtils.saveScore(this);
		yield return new WaitForSeconds (MainMenu.timeBonus());
		winLabel.enabled = false;			
		isLockWinLabel = false;
	}
	
	/// <summary>
	/// E.g. itempScore 2 plus -5 gives -3 and the text "-3", whose minus sign comes from the
	/// number; zero gives "+0".
	/// </summary>
	private void updateTempScore(int plus) {
		itempScore += plus;
		if (itempScore >= 0) {
			tempScore = "+" + itempScore;
		} else {
			tempScore = "" + itempScore;
		}
	}
	
	/// <summary>
	/// Like bonusScore, but it also hides the fire icon, counts a win for a human seat and uses
	/// magenta for the label.
	/// </summary>
	public IEnumerator win(int plus)
	{
		fireIcon.gameObject.SetActive(false);
		score += plus;
		updateTempScore(plus);
		while(isLockWinLabel) {
			yield return new WaitForSeconds(0.6f);
		}
		isLockWinLabel = true;
		if (!isBot) {
			CacheUtils.plusTotalWon();		
		}
		winLabel.enabled = true;
		winLabel.color = Color.magenta;			
		winLabel.text = "+"+ plus;

		
		CacheUtils.saveScore(this);
		yield return new WaitForSeconds (MainMenu.timeWin());
		winLabel.enabled = false;			
		isLockWinLabel = false;
	}
	
	/// <summary>
	/// Subtracts plus and shows the fault sprite for as long as the label is shown.
	/// </summary>
	public IEnumerator fault (int plus)
	{
		score -= plus;
		updateTempScore(-plus);
		while(isLockWinLabel) {
			yield return new WaitForSeconds(0.6f);
		}
		isLockWinLabel = true;
		winLabel.enabled = true;
		winLabel.color = Color.red;			
		winLabel.text = "-"+plus;

		
		CacheUtils.saveScore(this);
		faultCardSprite.gameObject.SetActive(true);
		yield return new WaitForSeconds (MainMenu.timeFault());
		faultCardSprite.gameObject.SetActive(false);					
		winLabel.enabled = false;
		isLockWinLabel = false;
	}
	
	public int totalFailDeuce()
	{
		return MainMenu.totalFailDeuce();
	}
	
	
	public bool IsPassTurn {
		get {
			return isPassTurn;
		}
		set {
			// Clearing the flag hides the pass icon; setting it does not show the icon.
			if (!value) enablePassIcon(false);			
			isPassTurn = value;
		}
	}
	
	

	
	public void goToPotClick()
	{	
		grid.Reposition();
	}
	
	public void lockCards(bool islock) {
		if (isBot) return;
		foreach (Card card in cardList) {
			card.enableButton(!islock);
		}
	}
	
	public void setNickName(string name)
	{
		nickname = name;
	}
	
	public string getNickName()
	{
		if (nickname == null) {
			nickname = NameGenerator.GenRandomName();
		}		
		return nickname;
	}
	
	/// <summary>
	/// Card objects are only dropped from cardList, not destroyed; sorting None stops the grid from
	/// ordering until endDealCardSmooth sets it again.
	/// </summary>
	public void Reset()
	{
		winLabel.enabled = false;
		IsPassTurn = false;
		enablePassIcon(false);
		enableFireIcon(false);
		cardList.Clear();
		grid.sorting = UIGrid.Sorting.None;
	}
	
	public void passClick() {
		grid.Reposition();
	}

	/// <summary>
	/// Builds a fresh CardCompare on each call and expects both transforms to carry a Card.
	/// </summary>
	public int Compare(Transform a, Transform b) {
		CardCompare compare = new CardCompare();
		Card cardA = a.GetComponent<Card>();
		Card cardB = b.GetComponent<Card>();
		return compare.Compare(cardA, cardB);
	}
	
	void OnReposition()
	{
		
		// Each relayout of a human hand clears the table's pending play, because card selection is
		// reset below.
		if (!isBot)
			table.clearCardToPlay();
		List<Transform> cards = grid.GetChildList();
				
		for (int i = 0; i < cards.Count; i++) {
			Transform child = cards[i];

			Card card = child.GetComponent<Card>();
			SpringPosition tweenPosition = child.GetComponent<SpringPosition>();
			if (tweenPosition != null) {
				tweenPosition.enabled = true;
			}
			
			card.setSelected(false);
			if (!isBot) {
				// Human cards start at depth 101 and bot cards at 1, so a human hand draws above
				// the bots' hands.
				card.setDepth(100+i+1);
			} else {
				card.setDepth(i+1);
			}
			
			#region calcurve transform
			if (iscurve) {
				// Curve offset centres the fan: with 5 cards delta is 2.5, so card offsets run
				// 1.5, 0.5, -0.5, -1.5, -2.5; with 4 cards delta is 2.5 too, giving 1.5 to -1.5. A
				// single card gets offset 0.
				float delta = cards.Count/2.0f;
				if (cards.Count%2 == 0) delta += 0.5f;
				if (cards.Count == 1) delta = 1;
				// Spread per card is 160/count capped at 45, e.g. 45 for 3 cards and 20 for 8; the
				// parent's z rotation is passed along as well.
				card.calcCurve(delta - i - 1, System.Math.Min(160f/cards.Count, 45), transform.eulerAngles.z);
			}
			#endregion
		}
		
	}
}
