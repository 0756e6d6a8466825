/*
 * Checks the game rules that need a loaded table: how a bot picks a play, when turn passing stops,
 * saving and restoring a game, dealing from a deck, and ranking seats by score. The base
 * constructor resets the shared static settings and starts the host, and this constructor then
 * opens a table, so Host.seats and Host.table point at live objects. Tests change those seats and
 * the saved-game store, and rely on that setup running again before each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tlmn;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on that need a table: the host's Table scene is loaded.</summary>
public class TableRuleTests : HostTest
{
    public TableRuleTests()
    {
        // Running "new" opens the Table scene so that Host.seats and Host.table exist before each
        // test body runs.
        Run("new");
    }

    /// <summary>
    /// Each row gives a hand, the pot (null means the bot leads) and whether a play is expected. A
    /// play is checked only with checkValid against the pot, so any legal choice passes the test.
    /// </summary>
    [Theory]
    [InlineData("3s,4c,5d,9h,9c,Kd", null, true)]
    [InlineData("3c,9d,Kh", "5s", true)]
    [InlineData("3c,6s,6c,9d", "4s,4h", true)]
    [InlineData("3c,9d,Kd", "2h", false)]
    [InlineData("3c,6s,7c,9d", "5s,5h", false)]
    [InlineData("3c,9s,9c,9d,9h", "2s,2h", true)]
    public void BotGetCardsLeadsOrBeatsThePotOrPasses(string hand, string pot, bool plays)
    {
        EvalueResult potPlay = Make.Play(pot);
        List<Card> play = BotExecutes.getCards("Bot 1", Make.Cards(hand), potPlay, 0, Host.seats[0], Host.seats[1]);
        if (plays)
        {
            Assert.True(HandEvaluator.checkValid(play, potPlay));
        }
        else
        {
            Assert.Empty(play);
        }
    }

    [Fact]
    public void BotLeadsARunThatAHigherCardDoesNotJoin()
    {
        BaseTable.tlCheat = 0;   // no rigged lead
        // The expected run 4s,5c,6d leaves out 9h because 9h does not follow 6d.
        Assert.Equal("4s,5c,6d", Make.Text(BotExecutes.getCards("Bot 1", Make.Cards("4s,5c,6d,9h"), null, 0, Host.seats[0], Host.seats[1])));
    }

    [Fact]
    public async Task CheckPlayerNextEndsWhenNoOtherSeatHoldsCards()
    {
        foreach (int seat in new[] { 0, 2, 3 }) Host.seats[seat].getCardList().Clear();
        // WaitAsync throws a TimeoutException after five seconds, so a loop that never finds a
        // seat holding cards fails the test instead of hanging it.
        await Task.Run(() => BotUtils.checkPlayerNext(Host.seats[1])).WaitAsync(TimeSpan.FromSeconds(5));
    }

    [Fact]
    public void CacheSaveAndGetPlayerRestoreHandsPassesAndPot()
    {
        Player[] seats = Host.seats;
        seats[2].IsPassTurn = true;
        // The hands are read after saving, and they must not hold 5s, a card of the saved pot.
        CacheUtils.save(seats, seats.ToList(), seats[1], Make.Play("5s,5c"), 1, seats[1]);
        string[] hands = seats.Select(p => Make.Text(p.getCardList())).ToArray();
        string[] names = seats.Select(p => p.getNickName()).ToArray();
        Assert.DoesNotContain("5s", string.Join(",", hands).Split(','));
        Assert.Equal("1,5s-5c", CacheUtils.getEvalueResult().toCacheString());
        Assert.Equal(names[1], CacheUtils.getActorName());

        // Blanking every hand, name and pass flag means the later checks can only pass from the
        // saved data.
        foreach (Player p in seats)
        {
            p.getCardList().Clear();
            p.setNickName(null);
            p.IsPassTurn = false;
        }
        List<Player> restored = CacheUtils.getPlayer(seats, new Deck(Host.table));
        Assert.Equal(seats, restored);
        Assert.Equal(hands, seats.Select(p => Make.Text(p.getCardList())));
        Assert.Equal(names, seats.Select(p => p.getNickName()));
        Assert.Equal(new[] { false, false, true, false }, seats.Select(p => p.IsPassTurn));

        // Saving with a null pot must make getEvalueResult return null, not the pot from the save
        // above.
        CacheUtils.save(seats, seats.ToList(), seats[1], null, 1, seats[1]);
        Assert.Null(CacheUtils.getEvalueResult());
    }

    [Fact]
    public void DeckDealsInThreeFormsAndRefusesPastTheEnd()
    {
        // Out of 52 cards, 13 are dealt and then As, which leaves 38. So deal(39) throws, deal(38)
        // empties the deck, and any later deal throws. Asking for As a second time returns null.
        Deck deck = new Deck(Host.table);
        Assert.Throws<InvalidOperationException>(() => deck.deal(0));
        Assert.Equal(13, deck.deal(13).Count);
        Card ace = deck.deal(BaseCard.ACE, BaseCard.SPADES);
        Assert.Equal("As", ace.toCacheString());
        Assert.Null(deck.deal(BaseCard.ACE, BaseCard.SPADES));
        Assert.Throws<InvalidOperationException>(() => deck.deal(39));
        Assert.Equal(38, deck.deal(38).Distinct().Count());
        Assert.Throws<InvalidOperationException>(() => deck.deal());
        Assert.Throws<InvalidOperationException>(() => deck.deal(BaseCard.THREE, BaseCard.SPADES));
        deck.reset();
        Assert.Equal(52, Enumerable.Range(0, 52).Select(i => deck.deal()).Distinct().Count());
    }

    [Fact]
    public void TopPlayerOrdersTheSeatsByScore()
    {
        // Sorting from highest score to lowest gives seats 1,0,3,2. topMorechicken is 9-(-2)=11
        // and moreTopBot is 5-9=-4. Once seat 0 has 20, the top bot is still seat 1, so seat 0 is
        // left out of the bot ranking, and moreTopBot becomes 20-9=11.
        int[] scores = { 5, 9, -2, 1 };
        for (int i = 0; i < 4; i++) Host.seats[i].score = scores[i];
        Assert.Equal(new[] { 1, 0, 3, 2 }, TopPlayer.listTopPlayer().Select(p => p.id));
        Assert.Equal(1, TopPlayer.topBotPlayer().id);
        Assert.Equal(2, TopPlayer.chickenPlayer().id);
        Assert.Equal(11, TopPlayer.topMorechicken());
        Assert.Equal(-4, TopPlayer.moreTopBot());

        Host.seats[0].score = 20;
        Assert.Equal(0, TopPlayer.topPlayer().id);
        Assert.Equal(1, TopPlayer.topBotPlayer().id);
        Assert.Equal(11, TopPlayer.moreTopBot());
    }
}
