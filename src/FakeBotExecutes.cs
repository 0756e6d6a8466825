/*
 * When fake cards are enabled, secretly redeals the cards held by bots still in the hand so that
 * the acting bot gets a play matching the size of the cards it must answer. randomHighCard pools
 * every bot's cards, asks getCardFake for a set or run, and fills the actor's hand back to its
 * size from the rest of the pool. It then deals each other bot a random hand of its current size.
 * Nothing is switched unless every new hand passes HandEvaluator.checkForWinST with no result;
 * after switching, other bots get afterSwitch.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handle case bot excutes;
/// </summary>
public class FakeBotExecutes
{
    public FakeBotExecutes()
    {
    }

    /// <summary>
    /// Each finder gets its own copy of the list.
    /// </summary>
    public static List<Tlmn.Card> getCardFake(List<Tlmn.Card> cardList, int count, bool isStraight)
    {
        if (isStraight)
        {
            return findStraight(new List<Tlmn.Card>(cardList), count);
        }
        else
        {
            return getOnOfKind(new List<Tlmn.Card>(cardList), count);
        }
    }
   
    /// <summary>
    /// Get four of kind if forceFourOfKind == true; else a combination matching the requested card count
    /// </summary>
    /// <param name="sortedCards"></param>
    /// <param name="forceFourOfKind"></param>
    /// <returns></returns>
    public static List<Tlmn.Card> randomHighCard(List<Tlmn.Card> sortedCards, bool forceFourOfKind, Player actor)
    {
        if (!MainMenu.isUseFakeCard())
        {
            return new List<Tlmn.Card>();
        }
        //1. check total bot in game
        List<Player> hasTurnPlayers = Table.getInstance().getHasTurnPlayers();
        //2. get all card bot list;
        List<Tlmn.Card> botsCardList = new List<Tlmn.Card>();
        foreach (Player playerTmp in hasTurnPlayers)
        {
            if (playerTmp.isBot)
            {
                botsCardList.AddRange(playerTmp.getCardList());
            }            
        }

        // Only the count of sortedCards is read: it is the size of the play being answered.
        int totalReqCard = sortedCards.Count;
        botsCardList.Sort(new CardCompare());

        List<Tlmn.Card> dataList = null;

        if (forceFourOfKind) {
            dataList = getCardFake(new List<Tlmn.Card>(botsCardList), 4, false);
        }
        else if (totalReqCard <= 2)
        {
            dataList = getCardFake(new List<Tlmn.Card>(botsCardList), totalReqCard, false);
        }
        else if(totalReqCard <= 4)
        {
            // For three or four cards the kind of play is a coin toss, with the other kind tried
            // when the first finds nothing.
            bool isStr = Random.value > 0.5f;
            dataList = getCardFake(new List<Tlmn.Card>(botsCardList), totalReqCard, isStr);
            if(dataList == null || dataList.Count < 1)
            {
                dataList = getCardFake(new List<Tlmn.Card>(botsCardList), totalReqCard, !isStr);
            }
        }
        else
        {
            dataList = getCardFake(new List<Tlmn.Card>(botsCardList), totalReqCard, true);
        }
        
        // findStraight can return a run longer than requested, and such a result is not used
        // unless a four of a kind was asked for.
        if (dataList != null && (forceFourOfKind || dataList.Count <= totalReqCard))
        {
            foreach (Tlmn.Card cardTmp in dataList)
            {
                // The chosen cards leave the pool before the rest is redealt.
                botsCardList.Remove(cardTmp);
            }
            IDictionary<string, List<Tlmn.Card>> dataMap = new Dictionary<string, List<Tlmn.Card>>();
            
            List<Tlmn.Card> cardListTmp;
            int totalDealt = 0;
            
            int totalNeed;
            List<Tlmn.Card> oneCardList;
            List<Tlmn.Card> listCopy = new List<Tlmn.Card>();
            for (int iso = 0; iso < botsCardList.Count; iso++)
            {
                listCopy.Add(botsCardList[iso]);
            }
            // The actor keeps its hand size: the chosen play plus randomly drawn cards.
            totalNeed = actor.getCardList().Count - dataList.Count;
            oneCardList = new List<Tlmn.Card>(dataList);

            for(int i = 0; i < totalNeed; i++)
            { 
               int rand = Random.Range(0, listCopy.Count);
               oneCardList.Add( listCopy[rand]);
               listCopy.RemoveAt(rand);
            }
            totalDealt += totalNeed;
            // A redeal that would hand the actor a win as dealt is dropped, and nothing has been
            // switched yet.
            cardListTmp = HandEvaluator.checkForWinST(oneCardList);
            if (cardListTmp != null && cardListTmp.Count > 0)
            {
                return new List<Tlmn.Card>();
            }
            else
            {
                // Player names must be distinct, since Dictionary.Add throws on a duplicate key.
                dataMap.Add(actor.name, oneCardList);
            }

            foreach (Player playerTmp in hasTurnPlayers)
            {
                if (playerTmp.isBot)
                {
                    if (playerTmp.name.Equals(actor.name))
                    {
                        continue;
                    }
                    totalNeed = playerTmp.getCardList().Count;
                    if(botsCardList.Count < totalNeed)
                    {
                        Debug.LogError("-------WTF?? " + botsCardList.Count + "| total: " + totalNeed);
                        continue;
                    }

                    oneCardList = new List<Tlmn.Card>();
                    for (int i = 0; i < totalNeed; i++)
                    {
                        int rand = Random.Range(0, listCopy.Count);
                        oneCardList.Add(listCopy[rand]);
                        listCopy.RemoveAt(rand);
                    }

                    totalDealt += totalNeed;
                    cardListTmp = HandEvaluator.checkForWinST(oneCardList);
                    if (cardListTmp != null && cardListTmp.Count > 0)
                    {
                        return new List<Tlmn.Card>();
                    }
                    dataMap.Add(playerTmp.name, oneCardList);
                }
            }
            // Hands are swapped only after every new hand has passed the check, so a failed check
            // leaves all players untouched.
            foreach (Player playerTmp in hasTurnPlayers)
            {
                if (dataMap.ContainsKey(playerTmp.name))
                {
                    playerTmp.switchFakeCards(dataMap[playerTmp.name]);
                }
            }

            foreach (Player playerTmp in hasTurnPlayers)
            {
                if (playerTmp.isBot)
                {
                    if (playerTmp.name.Equals(actor.name))
                    {
                        continue;
                    }
                    playerTmp.afterSwitch();
                }
            }
            return dataList;
        }


        return new List<Tlmn.Card>();
    }

    /// <summary>
    /// Returns the first set of totalOfKind equal cards, ignoring deuces, or null if there is none.
    /// </summary>
    protected static List<Tlmn.Card> getOnOfKind(List<Tlmn.Card> sortedCards, int totalOfKind)
    {
        // An empty list, rather than null, comes back when the list has fewer cards than asked
        // for.
        List<Tlmn.Card> highest = new List<Tlmn.Card>();
        int totalCard = sortedCards.Count;
        if (totalCard < totalOfKind)
        {
            return highest;
        }
        Tlmn.Card sCard;
        // -1 starts the scan with no current rank, so the first card always opens a new group.
        int tempRank = -1;
        for (int i = 0; i < totalCard; i++)
        {
            sCard = sortedCards[i];
            if (sCard.getRank() == tempRank && sCard.getRank() != Tlmn.Card.DEUCE)
            {
                highest.Add(sCard);
            }
            else
            {
                highest.Clear();
                highest.Add(sCard);
                tempRank = sCard.getRank();
            }
            if (highest.Count == totalOfKind)
            {
                return highest;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first run of totalOfKind consecutive non-deuce ranks, or null when there are
    /// fewer than three cards or no such run.
    /// </summary>
    protected static List<Tlmn.Card> findStraight(List<Tlmn.Card> sortedCards, int totalOfKind)
    {
        int totalCard = sortedCards.Count;
        if(totalCard < 3)
        {
            return null;
        }

        List<Tlmn.Card> lResult = new List<Tlmn.Card>();
        int tempRank;
        Tlmn.Card card;
        for (int i = 0; i < totalCard; i++)
        {
            lResult.Add(sortedCards[i]);
            tempRank = sortedCards[i].getRank();
            for (int j = (i + 1); j < totalCard; j++)
            {
                card = sortedCards[j];
                if (card.getRank() != Tlmn.Card.DEUCE && card.getRank() == tempRank + 1)
                {
                    lResult.Add(card);
                    tempRank = card.getRank();
                }
                else if(card.getRank() == tempRank)
                {
                    if(lResult.Count == totalOfKind)
                    {
                        lResult[lResult.Count-1] = card;
                    }
                }
                else
                {
                    lResult.Clear();
                    break;
                }
                if (lResult.Count == totalOfKind)
                {
                    return lResult;
                }
            }
            if (lResult.Count >= totalOfKind)
            {
                return lResult;
            }
            lResult.Clear();
        }
        return null;
    }
}
