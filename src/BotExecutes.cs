/*
 * Picks the cards a bot plays in a card game, either leading freely or answering the last play
 * described by an EvalueResult. getCards is the entry point: it may raise aggression, may try
 * FakeBotExecutes on a lead, then calls getCardList on a copy of the hand. getCardList sorts that
 * copy and sends it to one execute method per hand value type, or to randomHighCard when there is
 * nothing to beat. Most methods strip combinations out of the working list in a fixed order (four
 * consecutive pairs, four of a kind, three consecutive pairs, straights, triples, pairs) using
 * BotUtils searches, and these removals change the list passed in. Bomb answers also call paired
 * Kill and FailKill methods on the acting and beaten players, and an empty list means the bot
 * plays nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Tlmn;

/// <summary>
/// All members are static. Most take a list they edit in place, so a caller that still needs the
/// full hand must pass a copy.
/// </summary>
public class BotExecutes : BotUtils {
    public BotExecutes() { }

    /// <summary>
    /// Returns the cards to play, or an empty list to pass. evalueResult describes the play to beat
    /// and is null when the bot leads. aggression is raised before the choice is made.
    /// </summary>
    public static List<Card> getCards(String botname, List<Card> sortedCards, EvalueResult evalueResult, int aggression, Player oldPlayer, Player actor) {
		int cardCount = sortedCards.Count;
        // 151 clears every aggression threshold used here (>100 and >=150). It is forced when the
        // previous player holds fewer than 4 cards, or when the card to beat is a single
        // deuce.
        if (oldPlayer && oldPlayer.getCardList().Count < 4 && evalueResult != null) {
            aggression = 151;
        }
        if (evalueResult != null && evalueResult.getHandValueType() == HandValueType.HIGH_CARD
                && evalueResult.getSimpleCards()[0].getRank() == Card.DEUCE) {
            aggression = 151;
        }
        if (evalueResult == null) {
            // On a lead with 2 to 4 cards in hand, FakeBotExecutes.randomHighCard is tried on a
            // copy when the table allows it and a random draw falls below BaseTable.tlCheat. An
            // empty result falls through to the normal choice.
            if (Table.getInstance().isValidFake() && cardCount < 5 && cardCount > 1 && UnityEngine.Random.value < BaseTable.tlCheat) {
                List<Card> fakeCard = FakeBotExecutes.randomHighCard(new List<Card>(sortedCards), false, actor);
                if (fakeCard.Count > 0) {
                    return fakeCard;
                }
            }
        }
        // A copy is passed because getCardList sorts and strips the list it receives. sortedCards
        // keeps the caller's order until the step below.
        List<Card> normalList = BotExecutes.getCardList(new List<Card>(sortedCards), evalueResult, aggression, oldPlayer, actor);
        // This holds when the play leaves 1 to 4 cards. For example, with 10 cards and a 7-card
        // answer, 10 - 7 = 3, so it holds. Emptying the hand gives 0 and does not.
        if (normalList.Count > 0 && cardCount - normalList.Count <= 4 && cardCount - normalList.Count > 0) {
            // On this path the chosen cards are removed from the caller's own sortedCards list,
            // not from a copy.
            foreach (Card a in normalList) {
                sortedCards.Remove(a);
            }
            bool hasDeuce = true;
            foreach (Card b in sortedCards) {
                if (b.getRank() != Card.DEUCE) {
                    hasDeuce = false;
                }
            }
            if (hasDeuce) {
                if (normalList == null || normalList.Count == 0) {
                    if (evalueResult == null) {
                        return sortedCards;
                    }
                    int handValueType = evalueResult.getHandValueType();
                    if (handValueType == HandValueType.HIGH_CARD) {
                        return BotExecutes.highCardExecute(sortedCards, evalueResult.getSimpleCards(), aggression, oldPlayer, actor);
                    } else if (handValueType == HandValueType.ONE_PAIR) {
                        return BotExecutes.onePairExecute(sortedCards, evalueResult.getSimpleCards(), aggression, oldPlayer, actor);
                    } else if (handValueType == HandValueType.THREE_OF_A_KIND) {
                        return BotExecutes.oneThreeOfKindExecute(sortedCards, evalueResult.getSimpleCards(), aggression);
                    } else if (handValueType == HandValueType.FOUR_OF_A_KIND) {
                        return BotExecutes.fourOfKindExecute(sortedCards, evalueResult.getSimpleCards(), aggression, oldPlayer, actor);
                    }
                }
            }
        }
        return normalList;
	}

    /// <summary>
    /// Dispatches on the type of the play to beat. The list is sorted in place first, so every
    /// execute method sees cards in CardCompare order.
    /// </summary>
    public static List<Card> getCardList(List<Card> sortedCards, EvalueResult evalueResult, int aggression, Player oldPlayer, Player actor) {
        if (sortedCards.Count < 1) {
            return new List<Card>();
        }
        sortedCards.Sort(new CardCompare());
        if (evalueResult == null) {
            return BotExecutes.randomHighCard(sortedCards, aggression, actor);
        }
        int handValueType = evalueResult.getHandValueType();
        SimpleCard[] simpleCards = evalueResult.getSimpleCards();
        if (handValueType == HandValueType.HIGH_CARD) {
            return BotExecutes.highCardExecute(sortedCards, simpleCards, aggression, oldPlayer, actor);
        } else if (handValueType == HandValueType.ONE_PAIR) {
            return BotExecutes.onePairExecute(sortedCards, simpleCards, aggression, oldPlayer, actor);
        } else if (handValueType == HandValueType.THREE_OF_A_KIND) {
            return BotExecutes.oneThreeOfKindExecute(sortedCards, simpleCards, aggression);
        } else if (handValueType == HandValueType.FOUR_OF_A_KIND) {
            return BotExecutes.fourOfKindExecute(sortedCards, simpleCards, aggression, oldPlayer, actor);
        } else if (handValueType == HandValueType.STRAIGHT) {
            return BotUtils.findStraight(sortedCards, simpleCards, aggression);
        } else if (handValueType == HandValueType.STRAIGHT_TWO_PAIR) {
            return BotExecutes.straightTwoPairExecute(sortedCards, simpleCards, aggression, actor, oldPlayer);
        }
        // Any other hand value type gets an empty list, so the bot passes.
        return new List<Card>();
    }

    /// <summary>
    /// Leads a single taken from cards that belong to no combination. It falls back to
    /// RandomMoreCard, working on the intact copy, when the leftovers are too few or mostly deuces.
    /// </summary>
    public static List<Card> RandomOneCard(List<Card> sortedCards, int aggression, Player actor) {
        int cardCount = sortedCards.Count;

        // Untouched copy of the hand. The stripping below consumes sortedCards, so every fallback
        // to RandomMoreCard must use this copy.
        List<Card> tempSortedCards = new List<Card>();
        foreach (Card c in sortedCards) {
            tempSortedCards.Add(c);
        }
        List<Card> list = new List<Card>();
        if (cardCount < 1) {
            return list;
        }

        // Removing the largest combinations first keeps their cards out of smaller searches. For
        // example, a rank used in four pairs cannot also be counted as a pair later.
        List<Card> fourPairs = BotUtils.findStraightTwoPair(sortedCards, -1, -1, 4, aggression);
        foreach (Card c in fourPairs) {
            sortedCards.Remove(c);
        }
        List<Card> fourOfKindList = BotUtils.getOnOfKind(sortedCards, -1, -1, 4, aggression, false);
        foreach (Card c in fourOfKindList) {
            sortedCards.Remove(c);
        }
        List<Card> threeStraightPairsList = BotUtils.findStraightTwoPair(sortedCards, -1, -1, 3, aggression);
        foreach (Card c in threeStraightPairsList) {
            sortedCards.Remove(c);
        }
        List<List<Card>> straights = BotUtils.randomStraight(sortedCards);
        if (straights.Count > 0) {
            foreach (List<Card> s in straights) {
                foreach (Card c in s) {
                    sortedCards.Remove(c);
                }
            }
        }
        List<Card> threeOfKindList = BotUtils.getOnOfKind(sortedCards, -1, -1, 3, aggression, false);
        if (threeOfKindList.Count > 0) {
            foreach (Card c in threeOfKindList) {
                sortedCards.Remove(c);
            }
        }
        List<Card> onePairList = BotUtils.getOnOfKind(sortedCards, -1, -1, 2, aggression, false);
        if (onePairList.Count > 0) {
            foreach (Card c in onePairList) {
                sortedCards.Remove(c);
            }
        }

        if (sortedCards.Count > 0) {
            list.Clear();
            // When checkPlayerNext holds for the actor, the first leftover in sorted order is led.
            // Otherwise a middle card is chosen.
            if (BotUtils.checkPlayerNext(actor)) {
                list.Add(sortedCards[0]);
            } else {
                // Integer division picks the middle index. With 5 leftovers it picks index 2, and
                // with 4 leftovers it also picks index 2.
                int selectPos = sortedCards.Count / 2;
                if (sortedCards.Count > 2) {
                        list.Add(sortedCards[selectPos]);
                } else {
                    if (sortedCards.Count == 1) {
                        // A single leftover is never led from here. The lead is rebuilt from the
                        // whole hand instead.
                        return RandomMoreCard(tempSortedCards, aggression, actor);
                    } else if (sortedCards.Count == 2) {
                        list.Add(sortedCards[1]);
                    }
                }
            }
            // The single is only led when at least two leftovers are not deuces. E.g. leftovers
            // {7, 12} give 2 - 1 = 1, so a combination is led instead.
            if (sortedCards.Count - CountDeuce(sortedCards) > 1) {
                return list;
            }
            return RandomMoreCard(tempSortedCards, aggression, actor);
        }
        // This is reached when every card was taken up by some combination.
        return RandomMoreCard(tempSortedCards, aggression, actor);
    }

    /// <summary>
    /// Counts cards of rank DEUCE. It returns 0 for an empty list.
    /// </summary>
    public static int CountDeuce(List<Card> sortedCards) {
        int count = 0;
        for(int i=0;i<sortedCards.Count;i++)
        {
            if(sortedCards[i].getRank()==Card.DEUCE)
            {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// Leads a combination when one suits the hand size and aggression, and otherwise a single. The
    /// list passed in loses any four pairs, four of a kind and three consecutive pairs found.
    /// </summary>
    public static List<Card> RandomMoreCard(List<Card> sortedCards, int aggression, Player actor) {
        // cardCount stays at the hand size on entry. Later thresholds compare against either this
        // value or the shrinking sortedCards.Count, so they can differ.
        int cardCount = sortedCards.Count;

        List<Card> list = new List<Card>();
        if (cardCount < 1) {
            return list;
        }
        // This is taken before any stripping. It is the lead of last resort when stripping empties
        // the list.
        Card biggestCard = sortedCards[0];

        List<Card> fourPairs = BotUtils.findStraightTwoPair(sortedCards, -1, -1, 4, aggression);
        // This is checked before any removal. For example, a 9-card hand holding four pairs leads
        // all 8 of them, while a 10-card hand keeps them.
        if(fourPairs.Count>0 && sortedCards.Count<10)
        {
            return fourPairs;
        }
        foreach (Card c in fourPairs) {
            sortedCards.Remove(c);
        }

        List<Card> fourOfKindList = BotUtils.getOnOfKind(sortedCards, -1, -1, 4, aggression, false);
        // At 150 or more aggression, or with 5 or fewer cards in hand, a four of a kind is led at
        // once.
        if (aggression >= 150 || cardCount < 6) {
            if (fourOfKindList.Count > 0) {
                 return fourOfKindList;
            }
        }
        foreach (Card c in fourOfKindList) {
            sortedCards.Remove(c);
        }
        List<Card> threeStraightPairsList = BotUtils.findStraightTwoPair(sortedCards, -1, -1, 3, aggression);
        // The count here is taken after the four pairs and four of a kind are removed. For
        // example, 7 remaining cards allow three pairs to be led.
        if(threeStraightPairsList.Count>0 && sortedCards.Count <8)
        {
            return threeStraightPairsList;
        }
        foreach (Card c in threeStraightPairsList) {
            sortedCards.Remove(c);
        }
        // Unlike RandomOneCard, straights are not removed from sortedCards here. Later triple,
        // pair and single searches can still use their cards.
        List<List<Card>> straights = BotUtils.randomStraight(sortedCards);
        if (straights.Count > 0) {
            // With more than 10 cards left, only a straight whose first card ranks below nine is
            // led. Otherwise the first straight found is used.
            if (sortedCards.Count > 10) {
                foreach (List<Card> items in straights) {
                    if (items.Count > 0 && items[0].getRank() < Card.NINE) {
                        return items;
                    }
                }
            } else{
                return straights[0];
            }
        }
        List<Card> threeOfKindList = BotUtils.getOnOfKind(sortedCards, -1, -1, 3, aggression, false);
        if (threeOfKindList.Count > 0) {
            // A triple or pair is led if it holds the card getThreeSpade looks for, if its rank is
            // low (below jack for triples, below nine for pairs), or if aggression is at least 150.
            if(BotUtils.getThreeSpade(threeOfKindList)!=null || threeOfKindList[0].getRank()<Card.JACK || aggression>=150)
            {
                return threeOfKindList;
            }
        }
        // Triples are not removed either, so this pair search runs over a pool that still holds
        // triple cards.
        List<Card> onePairList = BotUtils.getOnOfKind(sortedCards, -1, -1, 2, aggression, false);
        if (onePairList.Count > 0) {
            if (BotUtils.getThreeSpade(onePairList) != null || onePairList[0].getRank() < Card.NINE || aggression >= 150) {
                return onePairList;
            }
        }

        // Near the end of the hand, triples, bombs and pairs that were held back are released,
        // with deuce groups still withheld at 4 to 5 cards.
        if (threeOfKindList.Count > 0 && cardCount < 5) {
            // With fewer than 5 cards in hand, only a non-deuce triple is released. A deuce triple
            // skips the else branch, so pairs are not reconsidered on this path.
            if (threeOfKindList[0].getRank() != Card.DEUCE) {
                return threeOfKindList;
            }
        } else {
            if (fourOfKindList.Count > 0 && cardCount < 6) {
                return fourOfKindList;
            }
            if (onePairList.Count > 0 && cardCount < 6) {
                // For example, with 3 cards in hand any pair is led. With 4 or 5 cards in hand, a
                // pair of deuces is kept back.
                if (cardCount <= 3) {
                    return onePairList;
                } else if (cardCount <= 5 && onePairList[0].getRank() != Card.DEUCE) {
                    return onePairList;
                }
            }
        }

        if (sortedCards.Count > 0) {
            list.Clear();

            // The pool may still contain straight, triple and pair cards, because only the bombs
            // and consecutive pairs were removed.
            int numDeuce = CountDeuce(sortedCards);
            
            // With two or more deuces and at most one other card, all deuces are led
            // together.
            if(numDeuce>1 && sortedCards.Count-numDeuce<2)
            {
                // For example, leftovers {2, 2, 7} give numDeuce 2 and 3 - 2 = 1 other card, so
                // both deuces are led.
                for(int i=0;i<sortedCards.Count;i++)
                {
                    if (sortedCards[i].getRank() ==Card.DEUCE)
                    {
                        list.Add(sortedCards[i]);
                    }
                }
                if(list.Count>0)
                {
                    return list;
                }
            }

            // The single is picked as in RandomOneCard, except that one leftover is led directly.
            if (BotUtils.checkPlayerNext(actor))
            {
                list.Add(sortedCards[0]);
            }
            else
            {
                int selectPos = sortedCards.Count / 2;
                if (sortedCards.Count > 2) {
                        list.Add(sortedCards[selectPos]);
                } else {
                    if (sortedCards.Count == 1) {
                        list.Add(sortedCards[0]);
                    } else if (sortedCards.Count == 2) {
                        list.Add(sortedCards[1]);
                    }
                }
            }
            return list;
        }
        // This runs only when all cards went into four pairs, four of a kind or three consecutive
        // pairs without being led.
        list.Clear();
        list.Add(biggestCard);
        return list;
    }

    /// <summary>
    /// Random.value above 0.3 happens about 70% of the time. In that case the bot leads a leftover
    /// single, and otherwise it leads a combination.
    /// </summary>
    public static List<Card> randomHighCard(List<Card> sortedCards, int aggression, Player actor) {
        if (UnityEngine.Random.value > 0.3f) {
            return RandomOneCard(sortedCards, aggression, actor);
        } 
        return RandomMoreCard(sortedCards, aggression, actor);
    }

    /// <summary>
    /// Answers consecutive pairs. When an 8-card (four-pair) answer is found and the table has
    /// isDeuce, is4Kind or is3Straight set, the kill is recorded on both players, but only while
    /// the beaten player still holds cards.
    /// </summary>
    public static List<Card> straightTwoPairExecute(List<Card> sortedCards, SimpleCard[] simpleCards, int aggression, Player actor, Player oldPlayer) {
        int numberOfCard = simpleCards.Length;
        // The last simple card is used as the bound the answer must beat.
        SimpleCard biggestCard = simpleCards[simpleCards.Length - 1];

        List<Card> fourPairs = BotUtils.findStraightTwoPair(sortedCards, biggestCard.getRank(), biggestCard.getSuit(), 4, aggression);
        if (fourPairs.Count == 8) {
            if (oldPlayer && oldPlayer.getCardList().Count > 0) {
                if (BaseTable.isDeuce || BaseTable.is4Kind || BaseTable.is3Straight) {
                    actor.KillStraightPair();
                    oldPlayer.FailKillStraightPair();
                }
            }
            return fourPairs;
        } else if (numberOfCard == 8) {
            return fourPairs;
        } else if (numberOfCard == 6) {
            // Against six cards, a four of a kind of any rank is accepted (bounds -1, -1). The
            // kill is recorded only when is3Straight is set.
            List<Card> fourOfKindList = BotUtils.getOnOfKind(sortedCards, -1, -1, 4, aggression, false);
            if (fourOfKindList.Count > 0) {
                if (oldPlayer && oldPlayer.getCardList().Count > 0 && BaseTable.is3Straight) {
                    actor.KillStraightPair();
                    oldPlayer.FailKillStraightPair();
                }
                return fourOfKindList;
            }
        }
        // Three consecutive pairs above the last card are the remaining answer. The kill is
        // recorded only when isDeuce is set.
        List<Card> threePairs = BotUtils.findStraightTwoPair(sortedCards, biggestCard.getRank(), biggestCard.getSuit(), 3, aggression);
        if (threePairs.Count > 0) {
            if (oldPlayer && oldPlayer.getCardList().Count > 0 && BaseTable.isDeuce) {
                actor.KillStraightPair();
                oldPlayer.FailKillStraightPair();
            }
            return threePairs;
        }
        return new List<Card>();
    }

    public static List<Card> fourOfKindExecute(List<Card> sortedCards, SimpleCard[] simpleCards, int aggression, Player oldPlayer, Player actor) {
        // Four consecutive pairs above the last card of the four of a kind are tried first.
        List<Card> fourPairs = BotUtils.findStraightTwoPair(sortedCards, simpleCards[simpleCards.Length - 1].getRank(), simpleCards[simpleCards.Length - 1].getSuit(), 4, aggression);
        
        // The eight-card answer records the kill whenever the beaten player still holds cards,
        // without checking table flags.
        if (fourPairs.Count == 8) {
            if (oldPlayer && oldPlayer.getCardList().Count > 0) {
                actor.KillFourDeuce();
                oldPlayer.FailKillFourDeuce();
            }
            return fourPairs;
        }
        // With total 4, executePairCard strips only four pairs before searching, so a four of a
        // kind is never broken up to find itself.
        List<Card> executeList = BotExecutes.executePairCard(sortedCards, simpleCards[0].getRank(), simpleCards[0].getSuit(), 4, aggression);
        // A four-of-kind answer records a kill only when the table has isDeuce or is3Straight set.
        if (executeList.Count == 4 && oldPlayer && oldPlayer.getCardList().Count > 0) {
            if (BaseTable.isDeuce || BaseTable.is3Straight) {
                actor.KillFourDeuce();
                oldPlayer.FailKillFourDeuce();
            }
        }
        return executeList;
    }

    /// <summary>
    /// Rank and suit of the first simple card set the bound for a triple. The result is whatever
    /// executePairCard picks.
    /// </summary>
    public static List<Card> oneThreeOfKindExecute(List<Card> sortedCards, SimpleCard[] simpleCards, int aggression) {
        return BotExecutes.executePairCard(sortedCards, simpleCards[0].getRank(), simpleCards[0].getSuit(), 3, aggression); 
    }

    public static List<Card> onePairExecute(List<Card> sortedCards, SimpleCard[] simpleCards, int aggression, Player oldPlayer, Player actor) {
        // A pair of deuces can only be answered with four pairs or four of a kind. Those answers
        // also record the kill.
        if (simpleCards[0].getRank() == Card.DEUCE) {
            List<Card> fourPairs = BotUtils.findStraightTwoPair(sortedCards, simpleCards[simpleCards.Length - 1].getRank(), simpleCards[simpleCards.Length - 1].getSuit(), 4, aggression);
            if (fourPairs.Count == 8) {
                if (oldPlayer && oldPlayer.getCardList().Count > 0) {
                    actor.KillPairDeuce();
                    oldPlayer.FailKillPairDeuce();
                }
                return fourPairs;
            }
            List<Card> fourOfKindList = BotUtils.getOnOfKind(sortedCards, -1, -1, 4, aggression, false);
            if (fourOfKindList.Count > 0) {
                if (oldPlayer && oldPlayer.getCardList().Count > 0) {
                    actor.KillPairDeuce();
                    oldPlayer.FailKillPairDeuce();
                }
                return fourOfKindList;
            }
        }
        // The rank comes from the first card of the pair and the suit from the second.
        return BotExecutes.executePairCard(sortedCards, simpleCards[0].getRank(), simpleCards[1].getSuit(), 2, aggression);
    }

    /// <summary>
    /// Finds a group of total cards of one rank that beats the given rank and suit. It protects
    /// bombs first, then decides whether spending the group is worth it. sortedCards is edited in
    /// place.
    /// </summary>
    public static List<Card> executePairCard(List<Card> sortedCards, int rank, int suit, int total, int aggression) {
        // Four consecutive pairs are always removed, so their cards are never broken into a group.
        List<Card> fourPairs = BotUtils.findStraightTwoPair(sortedCards, -1, -1, 4, aggression);
        foreach (Card c in fourPairs) {
            sortedCards.Remove(c);
        }
        // For pairs and triples, any four of a kind and three consecutive pairs are also
        // protected. For total 4, those stay in the pool.
        if (total < 4) {
            List<Card> fourOfKindList = BotUtils.getOnOfKind(sortedCards, -1, -1, 4, aggression, false);
            foreach (Card c in fourOfKindList) {
                sortedCards.Remove(c);
            }
            List<Card> threePairs = BotUtils.findStraightTwoPair(sortedCards, -1, -1, 3, aggression);
            foreach (Card c in threePairs) {
                sortedCards.Remove(c);
            }
        }
        List<Card> onePairList = BotUtils.getOnOfKind(sortedCards, rank, suit, total, aggression, false);

        // High aggression, or beating a deuce, takes any group found without weighing what it
        // costs the hand.
        if (aggression > 100 || rank == Card.DEUCE) {
            if (onePairList.Count > 0) {
                return onePairList;
            }
        }
        // For groups above queen, the group is played if the rest of the hand still evaluates to
        // a play. A deuce group is otherwise held back, and the bot passes.
        if (onePairList.Count > 0 && onePairList[0].getRank() > Card.QUEEN) {
            // These removals leave sortedCards as the rest of the hand. That rest is what the
            // evaluation below judges.
            foreach (Card c in onePairList) {
                sortedCards.Remove(c);
            }
            if (HandEvaluator.getEvalueCard(sortedCards) != null) {
                return onePairList;
            } else if (onePairList[0].getRank() == Card.DEUCE) {
                onePairList.Clear();
                return onePairList;
            } else {
                if (UnityEngine.Random.value > 0.5f) {
                    return onePairList;
                }
            }
        }
        // The group is returned here, or an empty list when no group beat the bound.
        return onePairList;
    }

    /// <summary>
    /// Answers a single. Deuce singles are tried first, then bombs against a deuce single, then
    /// a single from leftovers with all combinations stripped out.
    /// </summary>
    public static List<Card> highCardExecute(List<Card> sortedCards, SimpleCard[] simpleCards, int aggression, Player oldPlayer, Player actor) {
        // cardCount is the hand size before any stripping. It decides when a lone deuce may be
        // spent.
        int cardCount = sortedCards.Count;
        if (aggression >= 150 && simpleCards[0].getRank() == Card.DEUCE) {
            int cardLength = 0;
            if (oldPlayer) cardLength = oldPlayer.getCardList().Count;
            BotUtils.getHighCard(sortedCards, simpleCards[0].getRank(), simpleCards[0].getSuit(), aggression, cardLength, null);
        }
        // After the loop this holds the last deuce in sorted order, or null when the hand has
        // none. normalCards holds every other card.
        Card biggestCard = null;
        List<Card> normalCards = new List<Card>();
        foreach (Card c in sortedCards) {
            if (c.getRank() == Card.DEUCE) {
                biggestCard = c;
            } else {
                normalCards.Add(c);
            }
        }
        // The deuce single is spent only when two cards remain, or when the other cards still
        // form at least a pair-type play, and only if it beats the card to beat.
        if (biggestCard != null) {
            // The rest of the hand is judged without any deuce.
            EvalueResult er = HandEvaluator.getEvalueCard(normalCards);
            if (cardCount == 2 || (er != null && er.getHandValueType() >= HandValueType.ONE_PAIR)) {
                // A deuce beats the single when its rank is higher, or when the rank is equal and
                // its suit is higher. For example, with two cards {9, 2} against a king single,
                // the deuce is played.
                if (biggestCard.getRank() > simpleCards[0].getRank() || (biggestCard.getRank() == simpleCards[0].getRank() && biggestCard.getSuit() > simpleCards[0].getSuit())) {
                    normalCards.Clear();
                    normalCards.Add(biggestCard);
                    return normalCards;
                }
            }
        }
        // This copy of the full sorted hand is kept for the human-opponent retry below.
        List<Card> tempSortedCards = new List<Card>(sortedCards);
        List<Card> fourOfKindList = BotUtils.getOnOfKind(sortedCards, -1, -1, 4, aggression, false);
        // Despite the variable name, this searches for three consecutive pairs, which is the
        // smaller bomb used against a deuce.
        List<Card> fourPairs = BotUtils.findStraightTwoPair(sortedCards, -1, -1, 3, aggression);
        // Against a deuce single, a four of a kind is preferred over three consecutive pairs.
        // Either answer records KillDeuce with the deuce's suit.
        bool deuceCard = (simpleCards[0].getRank() == Card.DEUCE);
        if (deuceCard) {
            if (fourOfKindList.Count > 0) {
                if (oldPlayer && oldPlayer.getCardList().Count > 0) {
                    actor.KillDeuce(simpleCards[0].getSuit());
                    oldPlayer.FailKillDeuce(simpleCards[0].getSuit());
                }
                return fourOfKindList;
            } else if (fourPairs.Count > 0) {
                if (oldPlayer && oldPlayer.getCardList().Count > 0) {
                    actor.KillDeuce(simpleCards[0].getSuit());
                    oldPlayer.FailKillDeuce(simpleCards[0].getSuit());
                }
                return fourPairs;
            }
        }
        // A four of a kind that contains deuces is left in the pool of singles.
        if (!BotUtils.hasCardRank(fourOfKindList, Card.DEUCE)) {
            foreach (Card c in fourOfKindList) {
                sortedCards.Remove(c);
            }
        }

        // The search is repeated after the four of a kind is removed, so the three consecutive
        // pairs found never overlap it.
        fourPairs = BotUtils.findStraightTwoPair(sortedCards, -1, -1, 3, aggression);
        foreach (Card c in fourPairs) {
            sortedCards.Remove(c);
        }
        List<List<Card>> straights = BotUtils.randomStraight(sortedCards);
        if (straights.Count > 0) {
            foreach (List<Card> s in straights) {
                foreach (Card c in s) {
                    sortedCards.Remove(c);
                }
            }
        }

        List<Card> threeOfKindList = BotUtils.getOnOfKind(sortedCards, -1, -1, 3, aggression, false);
        if (threeOfKindList.Count > 0) {
            foreach (Card c in threeOfKindList) {
                sortedCards.Remove(c);
            }
        }

        List<Card> onePairList = BotUtils.getOnOfKind(sortedCards, -1, -1, 2, aggression, false);
        if (onePairList.Count > 0) {
            foreach (Card c in onePairList) {
                sortedCards.Remove(c);
            }
        }

        int cardLength2 = 0;
        if (oldPlayer) cardLength2 = oldPlayer.getCardList().Count;
        // The answer comes from singles left after every combination is stripped. The beaten
        // player's card count is passed along with it.
        List<Card> randomCard = BotUtils.getHighCard(sortedCards, simpleCards[0].getRank(), simpleCards[0].getSuit(), aggression, cardLength2, actor);
        // Against a human last player, an empty leftover result is retried on the full hand, so a
        // combination can be broken up to answer.
        if (oldPlayer && !oldPlayer.isBot) {
            if (randomCard.Count == 0) {
                return BotUtils.getHighCard(tempSortedCards, simpleCards[0].getRank(), simpleCards[0].getSuit(), aggression, cardLength2, actor);
            } else {
                return randomCard;
            }
        } else {
			// Against a bot, or with no old player, an empty leftover result means the bot passes.
			if (randomCard.Count<1) { 
				return randomCard;
			}
			 // The first result is kept so that it can be played again if the second search finds
			 // nothing.
			 Card tmpCard=randomCard[0];
			randomCard = BotUtils.getHighCard(sortedCards, simpleCards[0].getRank(), simpleCards[0].getSuit(), aggression, cardLength2, actor);
			// With chance 0.4, the bot passes instead of matching the same rank above queen.
			if (randomCard.Count > 0 && simpleCards[0].getRank() == randomCard[0].getRank() && randomCard[0].getRank() > Card.QUEEN 
					&& UnityEngine.Random.value < 0.4f) {
				return new List<Card>();
			}
			if(randomCard.Count==0) {
				 randomCard.Add(tmpCard);
			}
        }
        return randomCard;
    }
}
