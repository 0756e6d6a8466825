/*
 * Holds a card as a serializable pair of rank and suit numbers, built from a two-character code
 * such as those in a comma list, and turns back into that code through the BaseCard symbol tables.
 */
using System.Collections.Generic;
using Tlmn;

[System.Serializable]
public struct SimpleCard
{
    [UnityEngine.SerializeField]
    private int rank;
    [UnityEngine.SerializeField]
    private int suit;

    /// <summary>
    /// Needs at least two characters: rank symbol first, suit symbol second.
    /// </summary>
    public SimpleCard(string str)
    {
        rank = BaseCard.GetRankBySymbol(str[0].ToString().Trim());
        suit = BaseCard.GetSuitBySymbol(str[1].ToString().Trim());
    }
    

    public SimpleCard(int rank, int suit)
    {
        this.suit = suit;
        this.rank = rank;
    }

    public static List<SimpleCard> parser(string str)
    {
        List<SimpleCard> data = new List<SimpleCard>();
        if (string.IsNullOrEmpty(str))
        {
            return data;
        }

        string[] cards = str.Split(',');
        for (int i = 0; i < cards.Length; i++)
        {
            // Each entry is trimmed so spaces after commas are allowed.
            data.Add(new SimpleCard(cards[i].Trim()));
        }
        return data;
    }

    public string toCacheString()
    {
        return BaseCard.RANK_SYMBOLS[rank] + "" + BaseCard.SUIT_SYMBOLS[suit];
    }

    public int getSuit()
    {
        return this.suit;
    }

    public int getRank()
    {
        return this.rank;
    }

   
}
