/*
 * Runs one card table scene. Awake seats the players, restores or clears their scores and starts
 * GameStart, which shuffles and deals, checks every hand for an instant win and gives the first
 * turn to a human or a bot. After that, turns loop through Update: playButtonClick,
 * passButtonClick or a bot turn sets isNextTurn, and waitAct then plays or passes for the actor,
 * moves cards through the two pot grids, records finishers in listWinner and calls rotateActor or
 * endGame. rotateActor skips players who passed and clears the round when play returns to
 * hasFocusPlayer. endGame runs gameOver, which charges the leftover penalty, calls Reset and
 * starts GameStart again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using Tlmn;
using UnityEngine;


public class Table : BaseTable
{

    [SerializeField]
    public List<GameObject> ListScore;        //List object diem
    /// <summary>
    /// Filled in Awake from ListScore in list order; updateScoreBoard moves the row of the i-th
    /// best player to height ListY[i].
    /// </summary>
    public List<float> ListY;                 //Y de sap xep
	[SerializeField]
	UISprite volumeOn;
	[SerializeField]
	UISprite volumeOff;
    [SerializeField]
    Transform AppTopBanner;
    [SerializeField]
    Transform AppBottomBanner;
    [SerializeField]
    AudioClip dealStartCardClip;
    [SerializeField]
    AudioClip goToPotClip;
    [SerializeField]
    AudioClip winClip;
    [SerializeField]
    AudioClip endGameClip;

    [SerializeField]
    UIButton leaderBoardButton;
    /// <summary>
    /// Static, so it keeps its value across scene loads. ChangeAppPos sets it, and once it is true
    /// loadAds no longer adds banner handlers or requests an ad.
    /// </summary>
    [SerializeField]
    public static Boolean AdsPositionHasChanged = false;


    #region Biến và hằng ==============================================
    /// <summary>
    /// GameStart sets this again from SPConstant; Finish lowers it to 0.001 so bots act almost at
    /// once for the rest of that game.
    /// </summary>
    private float BotThinkingTime = SPConstant.BotThinkingTime; //thời gian chờ từ bot khi đánh bài
    private System.Random random = new System.Random();
    bool flagShowLeaderBoard = false;

	/// <summary>
	/// Set in Awake, so it points at the table whose Awake ran last.
	/// </summary>
	static Table instance = null;
    public static Table getInstance()
    {
        return instance;
    }


	/// <summary>
	/// Loss streak counted in endGame; isValidFake compares it with MainMenu.totalLoseToFake().
	/// </summary>
	int totalLose = 0;
	int mHighestPostedScore;
    /// <summary>
    /// Set when a dealt hand wins at once. While it is set, BackToMenu does not save the game;
    /// Reset clears it.
    /// </summary>
    bool isEndGame = false;


	/// <summary>
	/// Returns the list object itself, so callers see, and can change, the live turn order.
	/// </summary>
	public List<Player> getHasTurnPlayers ()
	{
		return this.hasTurnPlayers;
	}

    #endregion
    //-------------
    #region Sự kiện còn thiếu gửi lên Google Play===========================

    int sovanNhat = 0;

	#endregion
	//---------
    #region test
    public void foundFourTest(int i)
    {
    }

    #endregion test
    #region Awake, Start va Resume ==================================================
    /// <summary>
    /// Set by ChangeAppPos, and by loadAds when the ad position was already changed.
    /// </summary>
    Boolean notifyUpdatePos = false;



    /// <summary>
    /// GameStart is started last because it reads listPlayer, ListY (through updateScoreBoard) and
    /// potUIGrid, all set up earlier in this method.
    /// </summary>
    void Awake()
	{
		instance = this;
		totalLose = 0;
        setVolumeIcon();
		deck = new Deck(this);
		potUIGrid = potObject.GetComponent<UIGrid>();
        // On resume, each score is read from PlayerPrefs under the player's name, with 0 as the
        // default; otherwise the saved scores are deleted.
        if (SPConstant.RESUME)
        {
            foreach(Player p in activePlayer) { 
                p.score = PlayerPrefs.GetInt(p.name, 0);
            }
        }
        else
        {
            CacheUtils.deleteScore(activePlayer);
        }

        BaseTable.listPlayer.Clear();
        for (int i = 0; i < activePlayer.Length; i++)
        {
            // The seat index becomes the id; updateScoreBoard uses it to pick the ListScore row,
            // and GameStart's instant-win check uses it to leave out the winner.
            activePlayer[i].id = i;
            // listPlayer is static: it is cleared above so that it holds this scene's seats, not
            // those of a table loaded before, and capped at four.
            if (BaseTable.listPlayer.Count < 4)
                   BaseTable.listPlayer.Add(activePlayer[i]);

        }

        ListY = new List<float>();
        for (int i = 0; i < ListScore.Count; i++)
        {
            ListY.Add(ListScore[i].transform.localPosition.y);
        }

        base.StartCoroutine(GameStart( true ));

    }

	/// <summary>
	/// Uses the custom ad path when custom ads are on and SPConstant.IMG_POKER is set; otherwise it
	/// loads the shared banner.
	/// </summary>
	void Start ()
	{
        if (SPConstant.isUseCustomAds() && SPConstant.IMG_POKER != null)
        {
            ShowCustomAds();
        } else { 
            base.StartCoroutine(loadAds());
        }
	}

    void ShowCustomAds()
    {
        ChangeAppPos();
    }

    /// <summary>
    /// Completes on its first step. Only while AdsPositionHasChanged is false does it attach this
    /// table's handlers to MainMenu's banner and request an ad; otherwise it only sets
    /// notifyUpdatePos. Interstitials are loaded in both cases.
    /// </summary>
    IEnumerator loadAds()
    {
        if (!AdsPositionHasChanged)
        {
            if (MainMenu.getBannerView() != null)
            {
                // Register for ad events.
                MainMenu.getBannerView().AdLoaded += this.HandleAdLoaded;
                MainMenu.getBannerView().AdFailedToLoad += this.HandleAdFailedToLoad;
                MainMenu.getBannerView().AdOpened += this.HandleAdOpened;
                MainMenu.getBannerView().AdClosing += this.HandleAdClosing;
                MainMenu.getBannerView().AdClosed += this.HandleAdClosed;
                MainMenu.getBannerView().AdLeftApplication += this.HandleAdLeftApplication;
                MainMenu.getBannerView().LoadAd(MainMenu.getAdRequest());
            }
        }
        else
        {
            notifyUpdatePos = true;
        } 
        MainMenu.loadInterAds();
        yield break;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackToMenu();
        }

        // The flag is cleared before waitAct starts, so one request starts exactly one waitAct
        // even though Update runs every frame.
        if (this.isNextTurn)
        {
            this.isNextTurn = false;
            base.StartCoroutine(waitAct());
        }
    }


    #endregion


    #region Lua chon =================================================
    /// <summary>
    /// True only when nobody has finished yet and totalLose has reached the threshold. With a
    /// threshold of 3 and an empty listWinner, totalLose 3 gives true and totalLose 2 gives false.
    /// </summary>
    public bool isValidFake ()
	{
		if(this.listWinner.Count < 1 && !(this.totalLose < MainMenu.totalLoseToFake()))
		{
			return true;
		}
		return false;
	}

    /// <summary>
    /// Called when an ad loads or opens and on the custom-ad path; it marks the ad position as
    /// changed for every later table.
    /// </summary>
    void ChangeAppPos()
    {
        AdsPositionHasChanged = true;
        notifyUpdatePos = true;
    }

    #region Banner callback handlers
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received.");
        ChangeAppPos();
    }

    /// <summary>
    /// A null args leaves the message empty; a failed load falls back to custom ads.
    /// </summary>
    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        string message = String.Empty;
        if (args != null)
        {
            message = args.Message;
        }
        print("HandleFailedToReceiveAd event received with message: " + message);
        ShowCustomAds();
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        print("HandleAdOpened event received");
        ChangeAppPos();
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
        print("HandleAdClosing event received");
    }
                    
    public void HandleAdClosed(object sender, EventArgs args)
    {
        print("HandleAdClosed event received");
    }
            
    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }
    #endregion
    #endregion

    #region SuggestionCard ==============================================

    /// <summary>
    /// Walks the cards of the hand on the pot. A deuce means the bot plays normally. The first card
    /// of rank KING or higher gives a 50% chance to play normally; if that coin fails and no deuce
    /// follows, an empty list is returned, which means a pass. With no pot hand, or no such card in
    /// it, the bot plays normally.
    /// </summary>
    List<Card> randomBotCard()
	{
        if (evalueResult != null)
        {
            SimpleCard[] tempCard = evalueResult.getSimpleCards();
            bool deuceArea = false;
            foreach (SimpleCard c in tempCard)
            {
                if(c.getRank() == Card.DEUCE)
                {
                    return actor.generateCardList(evalueResult, hasFocusPlayer);
                }
                if(c.getRank() >= Card.KING && !deuceArea)
                {
                    deuceArea = true;
                    if(UnityEngine.Random.value < 0.5f)
                    {
                        return actor.generateCardList(evalueResult, hasFocusPlayer);
                    }
                }
           }
           if(deuceArea)
           {
                return new List<Tlmn.Card>();
           }
        }
		return actor.generateCardList(evalueResult, hasFocusPlayer);
	}

	/// <summary>
	/// Sets static BaseTable flags from a played hand; waitAct clears them in rotateActor when a
	/// round closes. It reads the last card, so the list must not be empty, and waitAct calls it
	/// only when cards were played.
	/// </summary>
	void checkcard(List<Card> cardList, EvalueResult e)
	{
		int size = cardList.Count;
		Card p = cardList[size - 1];
		int type = e.getHandValueType();
		if(type == HandValueType.HIGH_CARD && p.getRank() == Card.DEUCE)
		{
			BaseTable.isDeuce = true;
		}

		// Three consecutive pairs (six cards) set the three-pair straight flag.
		if(type == HandValueType.STRAIGHT_TWO_PAIR && size == 6)
		{
			BaseTable.is3Straight = true;
		}
        if (type == HandValueType.FOUR_OF_A_KIND)
        {
            BaseTable.is4Kind = true;
        }
	}

	/// <summary>
	/// Handles one turn for the current actor, whether human or bot. A bot waits an extra
	/// BotThinkingTime when it leads (evalueResult is null). The state is saved before acting, so a
	/// resume returns to this turn.
	/// </summary>
	IEnumerator waitAct()
	{
       
        if (evalueResult == null  )
        {
            yield return new WaitForSeconds(BotThinkingTime );
        }
        CacheUtils.save(activePlayer, hasTurnPlayers, actor, evalueResult, actorPosition, hasFocusPlayer);
        actor.enablePassIcon(false);
		if(actor.isBot)
		{
            if(BotThinkingTime > 0)
			    yield return new WaitForSeconds(BotThinkingTime);
			// A bot that itself holds the lead gets a null focus player, so it leads freely
			// instead of trying to beat its own hand.
			cardToPlayList = actor.generateCardList(evalueResult, hasFocusPlayer == actor ? null : hasFocusPlayer );
		}


		// For a human, cardToPlayList holds the selection and evalueResult was already set in
		// playButtonClick; for a bot it is set just below.
		if(cardToPlayList.Count > 0)
		{
			hasFocusPlayer = actor;
			checkcard(cardToPlayList, HandEvaluator.getEvalueCard(cardToPlayList));
			if(actor.isBot) {
				evalueResult = HandEvaluator.getEvalueCard(cardToPlayList);
			}
			
			// Rotates the pot: older cards in potUIGrid are reset and hidden, the previous play
			// moves from potTempUIGrid into potUIGrid greyed at depth 1, and the new cards then go
			// into potTempUIGrid. Each grid is sized with updateGrid before cards are added.
			List<Transform> potList = potUIGrid.GetChildList();
			for(int i = 0; i < potList.Count; i++)
			{
				Transform t = potList[i];
				t.GetComponent<Card>().reset();
				t.gameObject.SetActive(false);
			}
			List<Transform> potTempList = potTempUIGrid.GetChildList();
			this.updateGrid(potUIGrid, potTempList.Count);
            updateGrid(potTempUIGrid, cardToPlayList.Count);
            for (int i = 0; i < potTempList.Count; i++)
			{
				Transform t = potTempList[i];
				t.GetComponent<Card>().setDepth(1);
                t.GetComponent<Card>().colorTint(Color.gray);
                potUIGrid.AddChild(t);
			}

            // Short pause so the greyed previous play shows before the new cards arrive.
            yield return new WaitForSeconds(0.15f);
			foreach(Card card in cardToPlayList)
			{
				card.gameObject.SetActive(true);
                card.showCard(true);
				this.actor.removeCard(card, goToPotClip);
				potTempUIGrid.AddChild(card.transform);
            }
			// Clearing after the move also turns the play button off.
			clearCardToPlay();
			potUIGrid.Reposition();
			potTempUIGrid.Reposition();
			actor.goToPotClick();
          }
		else
		{
            // An empty list means a pass; rotateActor skips this player until the round closes.
            actor.IsPassTurn = true;
            actor.enablePassIcon(true);
            yield return new WaitForSeconds(0.35f);
		}

		// An empty hand means the actor has finished.
		if(actor.getCardList().Count == 0)
		{
			this.actor.fireIcon.gameObject.SetActive(false);
			// Moving back one seat makes rotateActor's +1 land on the player who moves into the
			// removed seat: with A, B, C, D and B at position 1 finishing, the position becomes 0,
			// B is removed, and rotation then gives position 1, which is C.
			if(actorPosition >= 0)
			{
				actorPosition --;
			}
			else if(actorPosition == hasTurnPlayers.Count - 1)
			{
				actorPosition = 0;
			}
			hasTurnPlayers.Remove(this.actor);
			listWinner.Add(this.actor);
			// The first finisher gets MAX_SCORE - 1, the second MAX_SCORE - 2, and so on.
			int winScore = MAX_SCORE - listWinner.Count;
			if(listWinner.Count == 1 && !listWinner[0].isBot)
			{
				sovanNhat ++;
				// A share prompt for the human's 5th, 10th, 20th, 40th and 80th first place;
				// showGooglePlus shows each key once.
				if(sovanNhat == 5 || sovanNhat == 10 || sovanNhat == 20 || sovanNhat == 40 || sovanNhat == 80)
				{
					showGooglePlus("showGoodlePlus" + sovanNhat);
				}
                NGUITools.PlaySound(winClip);
            }
            // When the human finishes while at least two others still play, finishGameObj appears;
            // its Finish speeds up the remaining bots.
            if (hasTurnPlayers.Count > 1 && !actor.isBot)
			{
				finishGameObj.SetActive(true);
                MainMenu.showBannerAd();
			}
			base.StartCoroutine(this.actor.win(winScore));
            if (!actor.isBot)
            {
                MainMenu.actionUtils("win");
            }
            else
            {
                MainMenu.actionUtils("botwin");
            }
		}
		// With one player left, the game ends and there is no rotation.
		if(hasTurnPlayers.Count == 1)
		{
			endGame();
		}
		else
		{
			this.rotateActor();
		}

	}

	/// <summary>
	/// After one second, clears the pot for a new lead: cards in potUIGrid and the last play in
	/// potTempUIGrid are all reset and hidden, and the last play is moved into potUIGrid.
	/// </summary>
	IEnumerator waitingForReset()
	{
        yield return new WaitForSeconds(1f);
        List<Transform> potList = potUIGrid.GetChildList();
        for(int i = 0; i < potList.Count; i++)
		{
			Transform t = potList[i];
            t.GetComponent<Card>().reset();
            t.gameObject.SetActive(false);
        }

        List<Transform> potTempList = potTempUIGrid.GetChildList();
        updateGrid(potUIGrid, potTempList.Count);
        for (int j = 0; j < potTempList.Count; j++)
        {
            Transform t = potTempList[j];
            t.GetComponent<Card>().reset();
            t.gameObject.SetActive(false);
            potUIGrid.AddChild(t);
        }
   }





    #endregion

    #region Turns and game end =====================================

    /// <summary>
    /// Moves the turn to the next seat. The position wraps: with three players, position 2 becomes
    /// (2+1)%3 = 0.
    /// </summary>
    protected void rotateActor()
    {

        actor.enableFireIcon(false);
		actorPosition = (actorPosition + 1) % this.hasTurnPlayers.Count;
		actor = this.hasTurnPlayers[actorPosition];
        actor.enableFireIcon(true);
        // When play returns to the player who made the last play, or getNumHasTurn() returns 0,
        // the round closes: the hand to beat is dropped, all passes are cleared and the pot is
        // emptied. This happens before the pass check, so the new leader is never skipped.
        if (actor == this.hasFocusPlayer ||  getNumHasTurn() == 0)
		{
			this.evalueResult = null;
			for(int i = 0; i < this.hasTurnPlayers.Count; i ++)
			{
				hasTurnPlayers[i].IsPassTurn = false;
			}
			
            base.StartCoroutine(this.waitingForReset());
            BaseTable.isDeuce = false;
            BaseTable.is4Kind = false;
            BaseTable.is3Straight = false;
        }

        // True when the actor acts now: it has not passed, or a bomb lifts its pass.
        Boolean flagPass = !actor.IsPassTurn;
        // A player who passed can act again only against a single deuce, a pair of deuces or a
        // three-pair straight, and only when BotUtils.findStraightTwoPair finds a combination in
        // their hand.
        if(actor.IsPassTurn)
        {
            if (evalueResult != null)
            {
                if ((evalueResult.getHandValueType() == HandValueType.HIGH_CARD && evalueResult.getSimpleCards()[0].getRank() == Card.DEUCE)
                    || (evalueResult.getHandValueType() == HandValueType.ONE_PAIR && evalueResult.getSimpleCards()[0].getRank() == Card.DEUCE)
                    || evalueResult.getHandValueType() == HandValueType.STRAIGHT_TWO_PAIR)
                {
                    //for deuce 
                    List<Card> cardsList = actor.getCardListDeep();
                    // findStraightTwoPair is given the hand sorted by CardCompare.
                    cardsList.Sort(new CardCompare());
                    List<Card> list = BotUtils.findStraightTwoPair(cardsList, evalueResult.getSimpleCards()[0].getRank(), evalueResult.getSimpleCards()[0].getSuit(), 4, 500);
                    if (list.Count > 0) { // có tứ quý hoặc thông đôi -> ko pass
                        flagPass = true;
                        actor.IsPassTurn = false;
                    }
                }
            }
            // Still passed, so the method recurses to the next seat. The recursion stops at a
            // player who has not passed or at the focus player, where the reset above clears every
            // pass.
            if (!flagPass)
            {
                this.rotateActor();
            }
        }
        if (flagPass)
        {

                
            // A bot is started through isNextTurn on the next frame. A human gets the act buttons
            // with play turned off; addCardToPlay turns it on once the selection is valid.
            if (this.actor.isBot)
            {
                this.enableActButton(false, false);
                this.isNextTurn = true;
            }
            else
            {
                this.enableActButton(true, true);
                this.playButton.isEnabled = false;
                this.isNextTurn = false;
            }
        }
        // The round closed on this actor. A human leader gets enableActButton(true, false), and a
        // bot leader is queued through isNextTurn.
        if (this.actor == this.hasFocusPlayer || getNumHasTurn() == 0)
        {
            this.evalueResult = null;
            for (int i = 0; i < this.hasTurnPlayers.Count; i++)
            {
                hasTurnPlayers[i].IsPassTurn = false;
            }
            base.StartCoroutine(this.waitingForReset());
            if (!actor.isBot)
            {
                this.enableActButton(true, false);
                this.isNextTurn = false;
            }
            else
            {
                this.enableActButton(false, false);
                this.isNextTurn = true;
            }
            BaseTable.isDeuce = false;
            BaseTable.is4Kind = false;
            BaseTable.is3Straight = false;
        }
    }

    public Player getActor()
    {
        return this.actor;
    }

	/// <summary>
	/// Shows the end label, then charges the player left holding cards with
	/// BotUtils.checkLeftoverPenalty. The same amount goes as a bonus to the last player who
	/// finished: a penalty of 6 means fault(6) for one and bonusScore(6) for the other. Then it
	/// calls Reset and starts a new deal.
	/// </summary>
	IEnumerator gameOver()
	{
		this.gameOverLabel.enabled = true;
		this.gameOverLabel.text = "Game End";
        yield return new WaitForSeconds(MainMenu.timeGameOver());
        this.potUIGrid.gameObject.SetActive(false);
        this.potTempUIGrid.gameObject.SetActive(false);
		if (listWinner.Count > 0 && hasTurnPlayers.Count == 1)
		{
			Player endUser = hasTurnPlayers[0];
			Player bfEndUser = listWinner[listWinner.Count - 1];
			int totalPenalty = 0;
			if(endUser.getCardList().Count > 0)
			{
				totalPenalty = BotUtils.checkLeftoverPenalty(endUser.getCardList());

				if(totalPenalty > 0)
				{
					base.StartCoroutine(endUser.fault(totalPenalty));
					base.StartCoroutine(bfEndUser.bonusScore(totalPenalty));
				}
                yield return new WaitForSeconds(MainMenu.timeGameOver());
            }
        }
        PostToLeaderboard();

        this.gameOverLabel.text = "New Game";
        this.Reset();
        yield return new WaitForSeconds(0.5f);
        base.StartCoroutine(this.GameStart(false));
        this.gameOverLabel.enabled = false;
    }


    /// <summary>
    /// Copies activePlayer and sorts the copy by score, highest first, by swapping pairs. Scores A
    /// 10, B 30, C 20, D 0 give the order B, C, A, D, so B's row moves to ListY[0]. Needs at least
    /// four players and four ListY entries.
    /// </summary>
    void updateScoreBoard()
    {
        List<Player> tempPlayer = new List<Player>();
        foreach(Player p in activePlayer){
            tempPlayer.Add(p);
        }

        Player tempP;
        for (int i = 0; i < tempPlayer.Count - 1; i++)
        {
            for (int j = i + 1; j < tempPlayer.Count; j++)
            {
                if (tempPlayer[i].score < tempPlayer[j].score)
                {
                    tempP = tempPlayer[i];
                    tempPlayer[i] = tempPlayer[j];
                    tempPlayer[j] = tempP;
                }

            }
        }

        for (int i = 0; i < 4;i++)
        {
            Transform rowTransform = ListScore[tempPlayer[i].id].transform;
            rowTransform.localPosition = new Vector3(rowTransform.localPosition.x, ListY[i], rowTransform.localPosition.z);
        }

    }
    /// <summary>
    /// Saves the scores and deletes the cached game, so a later resume does not restore a finished
    /// game, then shows the remaining hand and starts gameOver.
    /// </summary>
    void endGame()
	{
        print("-------Game over------------");
        NGUITools.PlaySound(endGameClip);
        updateScoreBoard();
        scoreBoard.SetActive(true);
        CacheUtils.saveScore(activePlayer);
        CacheUtils.Delete();
        MainMenu.actionUtils("over");
        base.StartCoroutine(gameOver());



        string log;
		if (hasTurnPlayers.Count > 0)
		{
			hasTurnPlayers[0].showAllCard();
		}

		// The loss streak resets when the human finishes first; otherwise each finisher adds one.
		for(int index = 0; index < listWinner.Count; index++)
		{
			Player player = listWinner[index];
			// When a bot finishes first, every finisher adds one, so a bot, a human and a bot
			// finishing raise totalLose by three.
			if(index == 0 && !player.isBot)
			{
				this.totalLose = 0;
			}
			else if(listWinner[0].isBot)
			{
				this.totalLose ++;
			}
			
			log = player.name + " |stt: " + (index + 1);
			print(log);
		}
	}

    #endregion


    #region UI ==========================================================

    public void ShareButtonClick()
	{
        gPlus();
    }
    void gPlus()
    {
       
        GooglePlus2x.showGooglePlus("tien.len.tlmn");
        
    }
    /// <summary>
    /// Opens the app's store page through Application.OpenURL.
    /// </summary>
    public void RateButtonClick()
	{
        Application.OpenURL("https://play.google.com/store/apps/details?id=tien.len.tlmn");
    }
    public void GPlusButtonClick()
	{
    }
    /// <summary>
    /// playerKillOrFault is given the old hand to beat before evalueResult is replaced with the new
    /// one; swapping these two steps would compare the new hand with itself. waitAct then moves the
    /// cards.
    /// </summary>
    public void playButtonClick()
	{
		if(cardToPlayList.Count > 0)
		{
			EvalueResult currentEval = HandEvaluator.getEvalueCard(cardToPlayList);
            HandEvaluator.playerKillOrFault(this.evalueResult, currentEval, this.actor, this.hasFocusPlayer);
            this.evalueResult = currentEval;
		}

        hasFocusPlayer = actor;
        isNextTurn = true;
        enableActButton(false, false);
     }



	/// <summary>
	/// The selection is cleared, so waitAct sees an empty list and records the pass.
	/// </summary>
	public void passButtonClick()
	{
		enableActButton(false, false);
        clearCardToPlay();
        actor.passClick();
		isNextTurn = true;
	}
    #endregion

    #region Deal card ============================

    /// <summary>
    /// Starts one game; gameOver and the instant-win path also restart through it. tlCheat is drawn
    /// from TopPlayer.moreTopBot() when listPlayer has seats, and from a score of 0 otherwise.
    /// </summary>
    public IEnumerator GameStart(bool loadedServer )
	{
        int score = 0;
        if(BaseTable.listPlayer.Count > 0) {
           score =  TopPlayer.moreTopBot();
        }

        BaseTable.tlCheat =  BotUtils.GetRandomByScore(score);

        Debug.Log("start");
        potUIGrid.transform.localScale = SPConstant.GRID_SCALE_1 ;
        potTempUIGrid.transform.localScale = SPConstant.GRID_SCALE_1;
        updateScoreBoard();
        scoreBoard.SetActive(true);
        finishGameObj.SetActive(false);
		this.deck.shuffle();
        CacheUtils.plusTotalPlayed();
        // The previous game's first finisher, or null on the first game, is taken before
        // listWinner is cleared so it can be passed to initPlayerAndCardCache.
        Player firstWin = listWinner.Count > 0 ? listWinner[0] : null;
        listWinner.Clear();

        bool isLoadcached =  initPlayerAndCardCache( firstWin);
        BotThinkingTime = SPConstant.BotThinkingTime;
        this.gameOverLabel.enabled = false;
        if (this.playButton != null)
        {
            this.playButton.isEnabled = false;
        }
        yield return new WaitForSeconds(0.2f);
        MainMenu.hideBannerView(); // ẩn banner đi cho đảm bảo

        // The two dealing styles differ in timing and layout; in both, card j of each hand goes
        // out in round j, with a sound and a short wait per card.
        if (!MainMenu.isDealCardNormal())
        {
            // Deals in rounds, one card per player, for up to 13 rounds, so every hand is dealt
            // whatever the first player holds.
            for (int j = 0; j < 13; j++)
            {
                foreach (Player player in hasTurnPlayers)
                {
                    if (player.getCardList().Count < j + 1)
                    {
                    }
                    else
                    {
                        Card card = player.getCardList()[j];
                        NGUITools.PlaySound(dealStartCardClip);
                        player.DealCard(card);
                        yield return new WaitForSeconds( player.isBot ? 0.05f : 0.1f);
                    }
                }
            }

            // Each hand is finished only after all rounds, and pass icons are restored from
            // IsPassTurn.
            for (int i = 0; i < hasTurnPlayers.Count; i++)
            {
                Player player = hasTurnPlayers[i]; 
                    player.enablePassIcon(player.IsPassTurn);
                player.endDealCard();
            }

        }else
        {
            // Seats 0 and 2 deal with cell width 0 so their cards stack; they are spread again
            // after dealing, seat 0 through updateGrid and seat 2 at width 40.
            activePlayer[0].setCellWidth(0);
            activePlayer[2].setCellWidth(0);
            potUIGrid.gameObject.SetActive(true);
            potUIGrid.cellWidth = 0;
            potUIGrid.Reposition();
            potTempUIGrid.gameObject.SetActive(true);
            // A resumed game lays out its hands at once, with no sound or wait.
            if(SPConstant.RESUME)
            {
                for (int i = 0; i < hasTurnPlayers.Count; i++)
                {
                    Player player = hasTurnPlayers[i];

                    player.enablePassIcon(player.IsPassTurn);
                   
                    if (player.getCardList().Count > 0)
                    {
                        for (int j = 0; j < player.getCardList().Count; j++)
                        {
                            Card card = player.getCardList()[j];
                            // The depth interleaves the seats: card j=2 of seat i=1 gets 100 + 8 +
                            // 1 = 109, so up to four seats never share a depth.
                            card.setDepth(100 + j * 4 + i);
                            player.DealCard(card);
                        }
                        player.endDealCard();
                    }
                }
            }
            else
            {

                for (int j = 0; j < 13; j++)
                {
                    for (int i = 0; i < hasTurnPlayers.Count; i++)
                    {
                        Player player = hasTurnPlayers[i];
                        player.enablePassIcon(player.IsPassTurn);
                        if (player.getCardList().Count > j)
                        {
                            Card card = player.getCardList()[j];
                            NGUITools.PlaySound(dealStartCardClip);
                            card.setDepth(100 + j * 4 + i);
                            player.DealCard(card);
                            yield return new WaitForSeconds(player.isBot ? 0.05f : 0.1f);
                            // A hand is finished as soon as its last card is dealt.
                            if (j == player.getCardList().Count - 1)
                            {
                                player.endDealCard();
                            }
                        }
                    }
                }
            }
            activePlayer[0].updateGrid();
            activePlayer[2].setCellWidth(40); // col of bot 1
            // Only this branch clears RESUME.
            SPConstant.RESUME = false; //doc xong thi cho xem tiep
        }

        //setup potgrid
        scoreBoard.SetActive(false);
        for(int i = 0; i < activePlayer.Length; i++)
        {
            activePlayer[i].resetTempScore();
		}
        // After dealing, both pot grids switch to GRID_SCALE_2 and width 40, sort with Compare,
        // and set depths through their reposition handlers.
        potUIGrid.transform.localScale = SPConstant.GRID_SCALE_2;
        potTempUIGrid.transform.localScale = SPConstant.GRID_SCALE_2;
        potUIGrid.cellWidth = 40;
        potTempUIGrid.cellWidth = 40;

        potUIGrid.onCustomSort = this.Compare;
		potUIGrid.onReposition = this.OnReposition1;
		potUIGrid.sorting = UIGrid.Sorting.Custom;
		potTempUIGrid.onCustomSort = this.Compare;
		potTempUIGrid.onReposition = this.OnReposition2;
        potTempUIGrid.sorting = UIGrid.Sorting.Custom;
        MainMenu.actionUtils("dealcard");

        bool hasCardOnResume = false;
          
		// On resume, the last play is rebuilt in potTempUIGrid by dealing matching cards from the
		// deck; hasCardOnResume then skips the instant-win check.
		if(this.evalueResult != null)
		{

            this.updateGrid(potTempUIGrid, evalueResult.getSimpleCards().Length);
			foreach(SimpleCard simpleCard in evalueResult.getSimpleCards())
			{
                hasCardOnResume = true;
				Card card = this.deck.deal(simpleCard.getRank(), simpleCard.getSuit());
				card.showCard(true);
				card.goToPot(goToPotClip);
				this.potTempUIGrid.AddChild(card.transform);
				this.potTempUIGrid.Reposition();
				yield return new WaitForSeconds(0.1f);
			}
		}
		List<Transform> list = potUIGrid.GetChildList();
		for(int i = 0; i < list.Count; i++)
		{
			Transform t = list[i];
			t.gameObject.SetActive(false);
		}

        // Instant-win check for a new game: the first hand for which HandEvaluator.checkForWinST
        // returns a list ends the game at once.
        if (!hasCardOnResume)
        {
            //select for new game
            List<Player> playerList = new List<Player>(this.hasTurnPlayers);
            for (int i = 0; i < playerList.Count; i++)
            {
                Player player = playerList[i];

                List<Card> sortedCards = player.getCardList();
                sortedCards.Sort(new CardCompare());

                List<Card> winList = HandEvaluator.checkForWinST(sortedCards);
                if (winList != null)
                {
                    isEndGame = true;
                    yield return new WaitForSeconds(1f);
                    
                    foreach (Card card in winList)
                    {
                        card.showCard(true);
                        player.removeCard(card, goToPotClip);
                        card.transform.localScale = Vector3.one;
                        potTempUIGrid.AddChild(card.transform);
					    sortedCards.Remove(card);
				    }
				    updateGrid(potTempUIGrid, winList.Count);
                    potTempUIGrid.Reposition();
					  
                    // The winner gets MainMenu.scoreWinWhite() plus every other player's leftover
                    // penalty: a base of 10 with penalties of 3, 0 and 5 gives 18.
                    int iScoreWinWhite = MainMenu.scoreWinWhite();
                    int iTempScore = 0;
                    for (int j = 0; j < playerList.Count; j++)
                    {
                        Player player2 = playerList[j];
                        player2.showAllCard();
                        if (player.id != player2.id)
                        {
                            iTempScore = BotUtils.checkLeftoverPenalty(player2.getCardList());
                            iScoreWinWhite += iTempScore;
                            if (iTempScore > 0)
                            {
                                base.StartCoroutine(player2.fault(iTempScore));
                            }
                        }
                    }
                    this.gameOverLabel.text = player.isBot ? "Game Over" : "End Game";
                    this.gameOverLabel.enabled = true;
                    player.getCardList().Clear();
                    base.StartCoroutine(player.win(iScoreWinWhite));
                    this.hasTurnPlayers.Remove(player);
                    this.listWinner.Add(player);

                    yield return new WaitForSeconds(5);

                    // The turn moves past the winner's removed seat before the game restarts.
                    actorPosition = (actorPosition + 1) % this.hasTurnPlayers.Count;
                    actor = this.hasTurnPlayers[actorPosition];
				    gameOverLabel.enabled = false;
                    break;
                }
            }
            // The instant win ends this game: the table is reset and GameStart runs again from the
            // start.
            if (isEndGame)
            {
                this.Reset();
                yield return new WaitForSeconds(0.5f);
                base.StartCoroutine(this.GameStart(false));
                yield break;
            }

        }
        // A resumed human who does not hold the lead gets enableActButton(true, true); other
        // humans get (true, isLoadcached); a bot is started through isNextTurn.
        if (isLoadcached && actor != hasFocusPlayer && !actor.isBot )
        {
            enableActButton(true, true); // neu door la pass thi ko cho an
        }
        else if (actor != null && !actor.isBot )
        {
            enableActButton(true, isLoadcached); // neu door la pass thi ko cho an
        }
        else
        {
			isNextTurn = true;
		}
		actor.enableFireIcon(true);
    }


    /// <summary>
    /// Clears per-game state but not listWinner; GameStart reads its first entry before clearing
    /// it.
    /// </summary>
    public void Reset()
    {
        if (playButton != null)
        {
            this.playButton.isEnabled = false;
        }
        foreach (Player player in activePlayer)
        {
            player.Reset();
        }
        cardToPlayList.Clear();
		evalueResult = null;
		isNextTurn = false;
		isEndGame = false;
        hasTurnPlayers.Clear();
        this.deck.resetCard();

    }

    /// <summary>
    /// When the first card is picked and there is a hand to beat, SuggestionCard.getCardList
    /// proposes a set that includes it. Each other card in the set, matched by rank and suit, has
    /// its selection toggled and is added. The play button is on only while
    /// HandEvaluator.checkValid accepts the selection.
    /// </summary>
    public void addCardToPlay(Card card)
    {
        this.cardToPlayList.Add(card);
        if(cardToPlayList.Count == 1 && evalueResult != null)
		{
			List<Card> singList = SuggestionCard.getCardList(this.actor.getCardList(), card, evalueResult);
			if(singList.Count > 0)
			{
				foreach(Card tempCard in singList)
				{
					if(card.getRank() == tempCard.getRank() && card.getSuit() == tempCard.getSuit())
					{
						continue;
					}
					else
					{
						if(!tempCard.getSelected())
						{
							tempCard.pushOn();
						}
						else
						{
							tempCard.pushOff();
						}
						this.cardToPlayList.Add(tempCard);
					}
				}
			}
		}
		if (playButton != null)
		{
			this.playButton.isEnabled =  HandEvaluator.checkValid(cardToPlayList, evalueResult);
        }
  
    }

    /// <summary>
    /// Checks the selection again after each removal, so the play button follows it.
    /// </summary>
    public void removeCardToPlay(Card card)
    {
        this.cardToPlayList.Remove(card);
        if (this.playButton != null)
        {
            this.playButton.isEnabled = HandEvaluator.checkValid(cardToPlayList, evalueResult);
        }
    }

    public void clearCardToPlay()
    {
		this.cardToPlayList.Clear();
		if (this.playButton != null)
			this.playButton.isEnabled = false;
    }

    /// <summary>
    /// The custom sort for both pot grids; it passes the two cards to a new CardCompare.
    /// </summary>
    public int Compare(Transform a, Transform b)
    {
        CardCompare compare = new CardCompare();
        Card card1 = a.GetComponent<Card>();
        Card card2 = b.GetComponent<Card>();
        return compare.Compare(card1, card2);
    }


	/// <summary>
	/// The current play sits at depth 100 and above, over the greyed older plays.
	/// </summary>
	void OnReposition2()
	{
		this.OnReposition(potTempUIGrid, 100);
	}

	void OnReposition1()
	{
		this.OnReposition(potUIGrid, 0);
    }



    /// <summary>
    /// Saves only while at least two players remain and no instant win is running, then loads the
    /// MainMenu scene asynchronously.
    /// </summary>
    public void BackToMenu()
    {
        if (hasTurnPlayers.Count > 1 && !isEndGame) { 
            CacheUtils.save( activePlayer, hasTurnPlayers, actor, evalueResult, actorPosition, hasFocusPlayer);
        }
        MainMenu.actionUtils("back");
        Application.LoadLevelAsync("MainMenu");
    }
    /// <summary>
    /// A PlayerPrefs flag per key means each key prompts once, across sessions.
    /// </summary>
    public void showGooglePlus(string key)
	{
		if(PlayerPrefs.GetInt(key, 0) == 0)
		{
			PlayerPrefs.SetInt(key, 1);
			this.gPlus();
		}
	}

	public void Finish()
	{
		BotThinkingTime = 0.001f;
		finishGameObj.SetActive(false);
	} 
	/// <summary>
	/// padDepth 100 keeps the current play above the greyed previous plays at depth 0 and up.
	/// </summary>
	void OnReposition(UIGrid potUIGrid, int padDepth)
	{
		List<Transform> list = potUIGrid.GetChildList();
		updateGrid(potUIGrid, list.Count);

		for(int i = 0; i < list.Count; i ++)
		{
			Transform t = list[i];
			Card card = t.GetComponent<Card>();
			// Only the current-play grid turns its cards on; potUIGrid keeps hidden cards hidden.
			// The third card gets depth 103 in potTempUIGrid and 3 in potUIGrid.
			if(padDepth == 100)
			{
                card.gameObject.SetActive(true);
			}
            card.transform.localScale = Vector3.one;
			card.setDepth(padDepth + i + 1);
		}

    }





	/// <summary>
	/// Works as an on/off switch: any volume above zero becomes 0, and 0 becomes full volume 1.
	/// </summary>
	public void toggleVolume()
	{
		float currentVolume = NGUITools.soundVolume;
		if(currentVolume == 0f)
		{
			NGUITools.soundVolume = 1f;
		}
		else
		{
			NGUITools.soundVolume = 0f;
		}
		this.setVolumeIcon();
		MainMenu.actionUtils("sound");
	}

	/// <summary>
	/// Awake calls this as well, so the icon matches the volume at load.
	/// </summary>
	void setVolumeIcon()
	{
		float volume = NGUITools.soundVolume;
		if(volume == 0f)
		{
			volumeOff.gameObject.SetActive(true);
			volumeOn.gameObject.SetActive(false);
		}
		else
		{
			volumeOff.gameObject.SetActive(false);
			volumeOn.gameObject.SetActive(true);
		}
    }

    #region score


    public void PostToLeaderboard()
    {
    }


    public void OnLeaderBoardClick()
    {
    }
    #endregion score


    #endregion

}
