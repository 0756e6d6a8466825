/*
 * Static helpers for a bot in a shedding card game. Each finder walks a hand sorted by rank and
 * collects candidate plays that beat a target rank and suit: sets of equal rank, runs, runs of
 * pairs or single cards. getResultFromAll then picks one candidate using the aggression value.
 * Deuces are treated apart: they never join a run or a run of pairs, and several routines hold
 * them back unless a hand-count test or a random draw allows. Other helpers score a loser's
 * leftover cards, look up particular cards, and read the shared BaseTable.listPlayer seats to play
 * more cautiously when the next player is down to two cards or fewer.
 */
using Tlmn;
using UnityEngine;
using System.Collections.Generic;
using System;

public class BotUtils
{
    public BotUtils()
    {
    }

    /// <summary>
    /// Looks for totalPair consecutive pairs (for example 5-5, 6-6, 7-7) whose final card beats
    /// rankTarget and suitTarget. The code assumes cards of equal rank sit next to each other with
    /// ranks rising.
    /// </summary>
    public static List<Card> findStraightTwoPair(List<Card> sortedCards, int rankTarget, int suitTarget, int totalPair, int aggression)
    {
        List<Card> highest = new List<Card>();
        int totalCard = sortedCards.Count;
        // This check is fixed at six cards whatever totalPair asks for.
        if (totalCard < 6)
        {
            return highest;
        }

        int totalPairFind = totalPair * 2;
        Card sCard = sortedCards[0];
        int tempRank = sCard.getRank();
        highest.Add(sCard);
        List<List<Card>> allList = new List<List<Card>>();

        for (int i = 1; i < totalCard; i++)
        {
            sCard = sortedCards[i];
            // A deuce never pairs here, so no run of pairs can begin on deuces.
            if (sCard.getRank() == tempRank && sCard.getRank() != Tlmn.Card.DEUCE)
            {
                highest.Add(sCard);
            }
            else
            {
                highest.Clear();
                highest.Add(sCard);
                tempRank = sCard.getRank();
                continue;
            }

            // Trace for ranks 5,5,6,6,7,7 with totalPair 3: the pair of 5s is found at i=1, then
            // the inner scan collects two 6s and two 7s, so highest reaches six cards and the last
            // 7 is tested against the target.
            if(highest.Count == 2)
            {
                tempRank++;
                List<Card> listTmp = new List<Card>();
                for (int j = i + 1; j < totalCard; j++)
                {
                    sCard = sortedCards[j];
                    // Cards of any other rank are skipped rather than ending the search, so the
                    // inner scan runs on to the list end looking for the next rank.
                    if (sCard.getRank() != tempRank || sCard.getRank() == Tlmn.Card.DEUCE)
                    {
                        continue;
                    }

                    listTmp.Add(sCard);
                    // Only a completed pair moves the search on to the next rank; a lone card of
                    // that rank waits in listTmp.
                    if (listTmp.Count == 2)
                    {
                        tempRank++;
                        highest.AddRange(listTmp);
                        listTmp.Clear();
                    }

                    if (highest.Count == totalPairFind)
                    {
                        // Only the top card of the finished run is compared, by rank first and by
                        // suit when the ranks are equal.
                        if (sCard.getRank() > rankTarget || (sCard.getRank() == rankTarget && sCard.getSuit() > suitTarget))
                        {
                            // A copy is stored because highest is cleared and reused straight
                            // after.
                            allList.Add(new List<Card>(highest));
                        }
                        highest.Clear();
                        break;
                    }
                }
            }

            // Clearing here means the next matching card starts a fresh pair instead of growing a
            // set of three.
            highest.Clear();
        }
        return getResultFromAll(allList, aggression);
    }

    /// <summary>
    /// Find adjective card in list
    /// </summary>
    /// <param name="sortedCards"> Sorted all card in slot</param>
    /// <param name="simpleCards"> list adjective find</param>
    /// <returns></returns>
    protected static List<Card> findStraight(List<Card> sortedCards, SimpleCard[] simpleCards, int aggression)
    {
        // The first card of simpleCards sets the lowest rank a candidate run may start from; the
        // last card's rank and suit are what the candidate's top card must beat.
        int totalOfKind = simpleCards.Length;
        int firstRank = simpleCards[0].getRank();
        int firstSuit = simpleCards[0].getSuit();
        int endRank = simpleCards[totalOfKind-1].getRank();
        int endSuit = simpleCards[totalOfKind - 1].getSuit();
        int totalCard = sortedCards.Count;

        if (totalCard < totalOfKind)
        {
            return new List<Card>();
        }

        List<List<Card>> allList = new List<List<Card>>();
        List<Card> lResult = new List<Card>();
        int tempRank;
        Card card;
        for (int i = 0; i < totalCard; i++)
        {
            lResult.Add(sortedCards[i]);
            tempRank = sortedCards[i].getRank();
            // Start cards ranked below the run being beaten cannot begin a valid run and are
            // skipped.
            if (tempRank < firstRank)
            {
                lResult.Clear();
                continue;
            }

            for (int j = (i + 1); j < totalCard; j++)
            {
                if (lResult.Count > totalOfKind)
                {
                    break;
                }
                
                card = sortedCards[j];
                if (card.getRank() != Tlmn.Card.DEUCE && card.getRank() == tempRank + 1)
                {
                    lResult.Add(card);
                    tempRank = card.getRank();
                }
                else if (card.getRank() == tempRank)
                {
                    // A repeated rank is ignored until the run is full; after that it replaces the
                    // top card. This lets a later copy of the same rank try to beat endSuit, for
                    // example a 9 that lost on suit swapped for another 9.
                    if (lResult.Count == totalOfKind)
                    {
                        lResult[lResult.Count - 1] = card;
                    }
                }
                else
                {
                    // Any gap in rank ends the run starting at index i.
                    lResult.Clear();
                    break;
                }
                if (lResult.Count == totalOfKind)
                {
                    // A full run is kept only if its top card beats the last card of simpleCards;
                    // otherwise the scan keeps going so a later same-rank card can replace the
                    // top.
                    if (lResult[lResult.Count - 1].getRank() > endRank || (lResult[lResult.Count - 1].getRank() == endRank && lResult[lResult.Count - 1].getSuit() > endSuit) )
                    {
                        allList.Add(new List<Card>(lResult));                       
                        break;                        
                    }
                }
            }
            lResult.Clear();
        }
        return getResultFromAll(allList, aggression);
    }

    protected static List<List<Card>> randomStraight(List<Card> sortedCards)
    {
        #region
        // Lists every run of three or more that starts at each index, with no target to beat.
        // Example: 4,5,5,6,8 yields 4-5-6 from index 0 (the second 5 is skipped and 8 stops the
        // run); the run from index 1 is 5-6, which is too short.
        int totalCard = sortedCards.Count;
        if (totalCard < 3)
        {
            return new List<List<Card>>();
        }

        List<List<Card>> allList = new List<List<Card>>();
        List<Card> lResult = new List<Card>();
        int tempRank;
        Card card;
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
                else if (card.getRank() == tempRank)
                {
                    continue;
                }
                else
                {
                    // A gap in rank ends the run built so far.
                    break;
                }
            }
            if (lResult.Count > 2)
            {
                allList.Add(new List<Card>(lResult));
            }
            lResult.Clear();
        }
        return allList;
        #endregion
    }

    /// <summary>
    /// Picks one candidate. With more than two candidates and aggression of 100 or more, the choice
    /// is random; otherwise it is the first one found, which is the earliest in the sorted scan.
    /// Example: three candidates at aggression 120 gives a random pick, two candidates always gives
    /// index 0.
    /// </summary>
    protected static List<Card> getResultFromAll(List<List<Card>> allList, int aggression)
    {
        int totalRs = allList.Count;
        int idResult = UnityEngine.Random.Range(0, totalRs);
        if (totalRs < 1)
        {
            return new List<Card>();
        }
        else if (totalRs > 2 && aggression >= 100)
        {
            return allList[idResult];
        }

        return allList[0];
    }
    /// <summary>
    /// Collects every group of totalOfKind equal cards at or above rankTarget and hands them to
    /// getResultFromAll.
    /// </summary>
    public static List<Card> getOnOfKind(List<Card> sortedCards, int rankTarget, int suitTarget, int totalOfKind, int aggression, bool isDeuce = false)
    {
        List<Card> highest = new List<Card>();
        int totalCard = sortedCards.Count;


        if (totalCard < totalOfKind)
        {
            return highest;
        }
        Card sCard = sortedCards[0];
        int tempRank = sCard.getRank();
        highest.Add(sCard);
        List<List<Card>> allList = new List<List<Card>>();

        for (int i = 1; i < totalCard; i++)
        {
            sCard = sortedCards[i];

            // In a hand of more than five cards, deuces are left out unless isDeuce is set or
            // aggression is 150 or more.
            if (totalCard > 5 && sCard.getRank() == Tlmn.Card.DEUCE && isDeuce == false  && aggression < 150)
            {
                highest.Clear();
                tempRank = sCard.getRank();
                continue;
            }

            // Cards below rankTarget never join a group because tempRank must reach the target
            // first.
            if (sCard.getRank() == tempRank && tempRank >= rankTarget)
            {
                highest.Add(sCard);
                if (highest.Count == totalOfKind)
                {
                    // At exactly rankTarget, the second card's suit decides whether the group
                    // beats the target's suit.
                    if (highest[1].getSuit() < suitTarget && highest[1].getRank() == rankTarget)
                    {
                        highest.Clear();
                    }
                    else
                    {
                        allList.Add(new List<Card>(highest));
                        // Clearing after a full group lets the remaining cards of that rank form
                        // another group: four 7s with totalOfKind 2 give the pairs (first, second)
                        // and (third, fourth).
                        highest.Clear();
                    }
                }
            }
            else
            {
                highest.Clear();
                highest.Add(sCard);
                tempRank = sCard.getRank();
            }
        }
        return getResultFromAll(allList, aggression);
    }
    /// <summary>
    /// Returns the three of spades if the list holds it, else null.
    /// </summary>
    public static Card getThreeSpade(List<Card> list)
    {
        foreach (Card c in list)
        {
            if (c.getRank() == Card.THREE && c.getSuit() == Card.SPADES)
            {
                return c;
            }
        }
        return null;
    }
    /// <summary>
    /// A null array counts as not holding the card.
    /// </summary>
    public static bool hasCard(SimpleCard[] list, int rank)
    {
        if(list == null)
        {
            return false;
        }
        foreach (SimpleCard c in list)
        {
            if (c.getRank() == rank)
            {
                return true;
            }
        }
        return false;
    }

    public static bool hasCard(SimpleCard[] list, int rank, int suit)
    {
        if (list == null)
        {
            return false;
        }
        foreach (SimpleCard c in list)
        {
            if (c.getRank() == rank && c.getSuit() == suit)
            {
                return true;
            }
        }
        return false;
    }

    public static bool hasCardRank(List<Card> list, int rank)
    {
        foreach (Card c in list)
        {
            if (c.getRank() == rank)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sorts the given list in place, so the caller's list order changes. The score is 1 per black
    /// deuce and 2 per red deuce, plus 3 if any non-deuce four of a kind is present. Example: a
    /// black deuce, a red deuce and four 9s give 1+2+3 = 6.
    /// </summary>
    public static int checkLeftoverPenalty(List<Card> sortedCardsLoser)
    {
        sortedCardsLoser.Sort(new CardCompare());
        int totalPunish = 0;
        foreach (Card c in sortedCardsLoser)
        {
            if (c.getRank() == Card.DEUCE)
            {
                if (isBlack(c))
                {
                    totalPunish += 1;
                }
                else
                {
                    totalPunish += 2;
                }
            }
        }

        // Passing -1 for the rank lets a four of a kind of any rank count.
        int tu4La = totalOnOfKindNotDeuce(sortedCardsLoser, -1, -1, 4);
        if(tu4La > 0)
        {
            totalPunish += 3;
        }

        return totalPunish;
    }

    /// <summary>
    /// Counts ranks, other than deuces, that hold at least totalOfKind cards.
    /// </summary>
    public static int totalOnOfKindNotDeuce(List<Card> sortedCards, int rankTarget, int suitTarget, int totalOfKind)
    {
        List<Card> highest = new List<Card>();
        int totalCard = sortedCards.Count;
        if (totalCard < totalOfKind)
        {
            return 0;
        }
        Card sCard = sortedCards[0];
        int tempRank = sCard.getRank();
        highest.Add(sCard);
        int totalFind = 0;

        for (int i = 1; i < totalCard; i++)
        {
            sCard = sortedCards[i];
            if (sCard.getRank() == tempRank && tempRank >= rankTarget && sCard.getRank() != Tlmn.Card.DEUCE)
            {
                highest.Add(sCard);
                // highest is not cleared on a match, so each rank is counted once: three 7s with
                // totalOfKind 2 add 1, not more.
                if (highest.Count == totalOfKind)
                {
                    totalFind++;
                }
            }
            else
            {
                highest.Clear();
                highest.Add(sCard);
                tempRank = sCard.getRank();
            }
        }
        return totalFind;
    }

    public static bool isBlack(Card card)
    {
        if (card.getSuit() == Card.CLUBS || card.getSuit() == Card.SPADES)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Estimates whether the hand can afford to spend a deuce. step counts cards the hand can shed
    /// without help: 1 per deuce plus 1 when the card before it is also a deuce, 2 for the first
    /// repeat of a rank and 1 for each further repeat. Example: 5,9,9,2,2 gives 2+1+2 = 5, and 5-5
    /// = 0 is below 2, so the result is true.
    /// </summary>
    public static bool checkKillDeuce(List<Card> sortedCards, int rankTarget, int suitTarget, int aggression, int countCard = 0)
    {
        int step = 0;

        int totalCard = sortedCards.Count;
        for (int i = 0; i < totalCard; i++)
        {
            if (sortedCards[i].getRank() == Tlmn.Card.DEUCE)
            {
                step++;
                if (i > 0 && sortedCards[i - 1].getRank() == Tlmn.Card.DEUCE)
                {
                    step++;
                }
            }
            else if (i > 0 && sortedCards[i].getRank() == sortedCards[i - 1].getRank())
            {
                if (i > 1)
                {
                    if (sortedCards[i].getRank() == sortedCards[i - 2].getRank())
                    {
                        step++;
                    }
                    else
                    {
                        step += 2;
                    }
                }
                else
                {
                    step += 2;
                }
            }
        }


        if(totalCard - step < 2)
        {
            return true;
        }
        
        // When the count test fails, getRandom decides from countCard instead.
        if (getRandom(countCard))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Maps a score to a probability that rises by 0.2 at each SPConstant threshold, from 0 up to
    /// 0.8.
    /// </summary>
    public static float GetRandomByScore(int score)
    {
        float tempRand = 0;
        if(score <= SPConstant.NOOB)
        {
            tempRand = 0f;
        }
        else if (score <= SPConstant.NORMAL)
        {
            tempRand = 0.2f;
        }
        else if (score <= SPConstant.GOOD)
        {
            tempRand = 0.4f;
        }
        else if (score <= SPConstant.EXPERTS)
        {
            tempRand = 0.6f;
        }
        else
        {
            tempRand = 0.8f;
        }
        return tempRand;
    }

    /// <summary>
    /// Returns false to signal caution when the next seat still holding cards has two or fewer.
    /// Seats wrap after 3, so four seats are assumed.
    /// </summary>
    public static bool checkPlayerNext(Player actor)
    {
        if (actor == null)
        {
            return true;
        }
        int idPlayer = actor.id;
        int idNextPlayer = idPlayer + 1;
        if (idNextPlayer == 4)
        {
            idNextPlayer = 0;
        }

        int totalCardRemaining;
        do
        {
            // The actor's own seat counts as empty. If every other player is out, the loop stops
            // when it comes back to the actor's seat, with a count of zero.
            if (actor.id == BaseTable.listPlayer[idNextPlayer].id)
            {
                totalCardRemaining = 0;
            }
            else
            {
                totalCardRemaining = BaseTable.listPlayer[idNextPlayer].getCardList().Count;
            }

            if (totalCardRemaining == 0)
            {
                idNextPlayer++;
            }
            if (idNextPlayer == 4)
            {
                idNextPlayer = 0;
            }
        } while (totalCardRemaining == 0 && idNextPlayer != idPlayer);

        if (totalCardRemaining <= 2)
        {
            // With n cards left, the draw is a random value between 0 and 1, plus (2-n)*0.2, minus
            // 0.2. False comes back when this exceeds 0.6: for n=1 that is a random value above
            // 0.6, for n=2 a random value above 0.8.
            float tempRand = UnityEngine.Random.value + ((2 - totalCardRemaining) * 0.2f) - 0.2f ;
            if( idNextPlayer == 0)
            {
                // Adding 1 makes the result always false when the seat found is seat 0.
                tempRand = tempRand + 1;
            }
            if (tempRand > 0.6f)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Chance of true by countCard: 1 always, 2 about 75%, 3 about 50%, 4 about 25%, and any other
    /// value never.
    /// </summary>
    public static bool getRandom(int countCard)
    {
        if (countCard == 1)
        {
            return true;
        }
        else if (countCard == 2)
        {
            if(UnityEngine.Random.value < 0.75f)
            {
                return true;
            }
        }
        else if (countCard == 3)
        {
            if (UnityEngine.Random.value < 0.5f)
            {
                return true;
            }
        }
        else if (countCard == 4)
        {
            if (UnityEngine.Random.value < 0.25f)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Chooses one single card to beat the target. When getRandom fails and the next player is not
    /// close to out, it takes the lowest winning card. When the next player is close to out, it
    /// tries the top card of the hand. When getRandom succeeds, it scans downward from the top
    /// card.
    /// </summary>
    protected static List<Card> getHighCard(List<Card> sortedCards, int rankTarget, int suitTarget, int aggression, int countCard = 0, Player actor = null)
    {
        int totalCard = sortedCards.Count;
        List<Card> highest = new List<Card>();
        
        if (!getRandom(countCard))
        {
            if (checkPlayerNext(actor)) { 
                for (int i = 0; i < totalCard; i++)
                {
                    Card card = sortedCards[i];
                    if (card.getRank() > rankTarget || (card.getRank() == rankTarget && card.getSuit() > suitTarget))
                    {
                        highest.Add(card);
                        if (card.getRank() == Card.DEUCE)
                        {
                            // A deuce is kept only if checkKillDeuce allows it, or for seat 0 while
                            // its hand is below a random size of 8 to 12.
                            if (BotUtils.checkKillDeuce(sortedCards, rankTarget, suitTarget, aggression, countCard))
                            {
                                return highest;
                            }
                            if (actor != null && actor.id == 0 && countCard < UnityEngine.Random.Range(8, 13))
                            {
                                return highest;
                            }
                            // A deuce that is held back is dropped, and the ascending scan goes on
                            // to the next winning card.
                            highest = new List<Card>();
                        }
                        else
                        {
                            return highest;
                        }

                    }
                }
            }
            else
            {
                Card card;
                if (sortedCards.Count > 1)
                {
                    // The last card in the sorted hand is the highest, so it is the strongest
                    // single available.
                    card = sortedCards[sortedCards.Count - 1];
                }
                else if (sortedCards.Count == 1)
                {
                    card = sortedCards[0];
                }
                else
                {
                    return new List<Card>();
                }
                if (card.getRank() > rankTarget || (card.getRank() == rankTarget && card.getSuit() > suitTarget))
                {
                    highest.Add(card);
                }
                else
                {
                    highest = new List<Card>();
                }
                return highest;
            }
        } else
        {
            for (int i = totalCard - 1; i >= 0; i--)
            {
                Card card = sortedCards[i];
                if (card.getRank() > rankTarget || (card.getRank() == rankTarget && card.getSuit() > suitTarget))
                {
                    highest.Add(card);
                    if (card.getRank() == Tlmn.Card.DEUCE)
                    {
                        if (BotUtils.checkKillDeuce(sortedCards, rankTarget, suitTarget, aggression, countCard))
                        {
                            return highest;
                        }
                        // A held-back deuce is dropped and the scan keeps going downward.
                        highest = new List<Card>();
                    }
                    else
                    {
                        return highest;
                    }
                }
                else
                {
                    if (i < totalCard - 1)
                    {
                        // Reaching a card that cannot beat the target returns the card just above
                        // it, the lowest winning card met so far.
                        highest.Add(sortedCards[i + 1]);
                        return highest;
                    }
                    else
                    {
                        return new List<Card>();
                    }
                }
            }
        }
        
        // Reached only when a scan ends without returning, for example when every winning card was
        // a held-back deuce.
        int hSize = highest.Count;

        if (hSize < 1)
        {
            return new List<Card>();
        }
        else
        {
            return highest;
        }
    }
}
