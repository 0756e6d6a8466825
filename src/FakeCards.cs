/*
 * Holds fixed preset hands written as comma-separated two-character card codes, a rank symbol
 * followed by a suit symbol. getListCards fills the preset list on first use, then deals the cards
 * of one random preset, or of a given string, out of the deck.
 */
using System.Collections.Generic;
using Tlmn;
using UnityEngine;

public class FakeCards
{
    public FakeCards()
    {
    }

    static List<string> cardListAll = new List<string>();
    /// <summary>
    /// Appends on every call, so it relies on getListCards calling it only while the list is empty.
    /// </summary>
    public static void MakeListCards()
    {
        cardListAll.Add("6c,6s,7h,7s,8h,8s");
        cardListAll.Add("8c,8s,9c,9s,Th,Ts");
        cardListAll.Add("Jc,Js,Qc,Qd,Kh,Ks,Td,Tc");
        cardListAll.Add("Qs,Qh,Qc,Qd,2s");
        cardListAll.Add("Ts,Th,Tc,Td");
        cardListAll.Add("3s,3h,3c,3d");
        cardListAll.Add("As,Ah,Kc,Kd,Ad");
        cardListAll.Add("2s,2h,2c");
        cardListAll.Add("As,Ah,Kc,Kd,2h");
        cardListAll.Add("Qs,Qh,Ac,Ad,Ts,Jh,9c,2d");
        cardListAll.Add("7s,7h,Qc,Qd,6s,6h,2c,2d");
        cardListAll.Add("2s,Ah,Jc,Qd,Ks,3h,3c,3d");
        cardListAll.Add("4s,5h,6c,7d,8s,2h,Ac,Ad");
        cardListAll.Add("7s,8h,9c,Td,Qs,Kh,Ac,Ad");
        cardListAll.Add("5s,5h,6c,6d,6s,Qh,Qc,Ad");
        cardListAll.Add("2s,Ah,Ac,Kd,Ks,Qh,Jc,Td");
        cardListAll.Add("Ks,Kh,2c,2d,As,Ah,9c,9d");
        cardListAll.Add("3s,4h,5c,6d,7s,2h,8c,9d");
        cardListAll.Add("4s,4h,6c,6d,9s,9h,Qc,Qd");
        cardListAll.Add("3s,3h,4c,5d,4s,5h,8c,8d");
        cardListAll.Add("9s,8h,7c,5d,6s,4h,Ac,Ad");
        cardListAll.Add("Ts,Ah,Kc,Qd,Js,8h,8c,7d");
        cardListAll.Add("5s,5h,5c,6d,7s,8h,9c,Td");
        cardListAll.Add("Js,Qh,Kc,Ad,As,Jh,Tc,Td");
        cardListAll.Add("7s,7h,8c,8d,Ts,Th,Ac,Kd");
        cardListAll.Add("6s,5h,7c,2d,8s,Th,9c,Kd");
        cardListAll.Add("Js,Jh,Qc,Qd,As,2h,Ac,8d");
        cardListAll.Add("8s,9h,7c,8d,6s,Qh,Kc,Ad");
        cardListAll.Add("Js,Jh,Jc,Td,6s,Qh,Kc,Ad");
        cardListAll.Add("9s,9h,7c,8d,7s,Qh,Kc,Ad");
        cardListAll.Add("8s,9h,7c,Ad,As,Qh,Kc,Qd");
        cardListAll.Add("9s,9h,9c,Td,6s,Qh,Kc,Ad");
        
    }

    public static List<Tlmn.Card> getListCards(Tlmn.Deck deck, string _str = "")
    {
        if (cardListAll.Count == 0)
        {
            MakeListCards();
        }

        List<Tlmn.Card> listCards = new List<Tlmn.Card>();
        // A preset is drawn even when _str replaces it.
        string randCardStr = cardListAll[Random.Range(0, cardListAll.Count)];
        // A null _str also replaces the preset, and the check below then returns an empty list.
        if(_str != string.Empty)
        {
            randCardStr = _str;
        }
        if (string.IsNullOrEmpty(randCardStr))
        {
            return listCards;
        }
        Tlmn.Card card;

        string[] dataCards = randCardStr.Split(',');
        for(int i = 0; i < dataCards.Length; i++)
        {
            // Each code's first character gives the rank and the second the suit, and deck.deal
            // takes that exact card out of the deck.
            listCards.Add(deck.deal(Tlmn.BaseCard.GetRankBySymbol(dataCards[i][0].ToString()), Tlmn.BaseCard.GetSuitBySymbol(dataCards[i][1].ToString())));
        }

        return listCards;
    }
}
