/*
 * Plays the game through the host with scripted commands such as "new", "tap 2", "play", "pass",
 * "esc" and "wait 3", then checks the printed screen, the seats, stored PlayerPrefs values and the
 * printed output. MenuJobTests covers the menu buttons, the guide popup, quitting, sharing and
 * store links. TableJobTests covers dealing, resuming, tapping, playing, passing, bombs, scoring,
 * bots, sound and ads. Most table tests first fix the state with SavedGame or Preset, then call
 * UntilMyTurn before tapping or playing.
 */
using System.Collections.Generic;
using System.Linq;
using Tlmn;
using UnityEngine;
using Xunit;

/// <summary>One short test a job, driven through the host's scenes as a player runs it.</summary>
public class MenuJobTests : HostTest
{
    /// <summary>
    /// Resume is absent on a fresh start and appears once PlayedBefore has run.
    /// </summary>
    [Fact]
    public void Job01_MenuOpensWithVersionAndHidesResumeUntilAGameIsPlayed()
    {
        string screen = Host.Screen();
        Assert.Contains("Version 1", screen);
        Assert.DoesNotContain("[Resume", screen);
        Assert.Contains("[New game at -168]", screen);
        Assert.Contains("[Guide at 168]", screen);

        PlayedBefore();
        Assert.Contains("[Resume at 0]", Host.Screen());
    }

    /// <summary>
    /// Escape with the guide open only closes the popup, so the quit flag must still be false
    /// afterwards.
    /// </summary>
    [Fact]
    public void Job02_GuideOpensAndClosesWithCloseOrEscape()
    {
        Assert.Contains("Guide popup shown", Run("guide"));
        Assert.DoesNotContain("Guide popup shown", Run("close"));
        Assert.DoesNotContain("Guide popup shown", Run("guide", "esc"));
        Assert.False(Engine.quitRequested);
    }

    [Fact]
    public void Job03_EscapeWithNoPopupQuits()
    {
        Run("esc");
        Assert.True(Engine.quitRequested);
    }

    /// <summary>
    /// The saved game is a one-seat record set first, and "new" must empty it. After one second of
    /// play, every seat must hold cards.
    /// </summary>
    [Fact]
    public void Job04_NewGameClearsTheSavedGameAndDeals()
    {
        PlayerPrefs.SetString("p1-info", "0,Ann,False,3s");
        Run("new");
        Assert.Equal("Table", Engine.sceneName);
        Assert.Equal("", PlayerPrefs.GetString("p1-info"));
        Run("wait 1");
        Assert.All(Host.seats, seat => Assert.NotEmpty(Hand(seat.id)));
    }

    /// <summary>
    /// "rank" and "share" each print one share line with the package name, so exactly two such
    /// lines are expected in all.
    /// </summary>
    [Fact]
    public void Job06_RankingAndShareReachTheShareService()
    {
        Run("rank");
        Run("new", "share");
        Assert.Equal(2, output.ToString().Split('\n').Count(l => l.Trim() == "[share] tien.len.tlmn"));
    }

    /// <summary>
    /// Expected order: "update" opens the default store page; after URL_ANDROID is set to a full
    /// address, "update" opens that address, while "rate" from the table still opens the default
    /// page.
    /// </summary>
    [Fact]
    public void Job07_UpdateAndRateOpenTheStorePage()
    {
        Run("update");
        PlayerPrefs.SetString("URL_ANDROID", "https://example.org/tlmn");
        Run("update", "new", "rate");
        Assert.Equal(new[] {
            "[open URL] https://play.google.com/store/apps/details?id=tien.len.tlmn",
            "[open URL] https://example.org/tlmn",
            "[open URL] https://play.google.com/store/apps/details?id=tien.len.tlmn" },
            output.ToString().Split('\n').Where(l => l.StartsWith("[open URL]")).Select(l => l.Trim()));
    }
}

/// <summary>
/// Each test drives a table from a dealt, preset or saved state and checks seats, pot and scores.
/// </summary>
public class TableJobTests : HostTest
{
    /// <summary>
    /// Placed in the third field of a seat record in SavedGame, where the other seats give False.
    /// </summary>
    const string Passed = "True";

    /// <summary>
    /// A bot's card count is taken from its screen line as the number of "[back]" markers. A line
    /// with five of them splits into six pieces, minus one gives 5.
    /// </summary>
    [Fact]
    public void Job05_ResumeOpensTheTableAsItWasSaved()
    {
        Run("new");
        UntilMyTurn();
        string before = Host.Screen();
        List<string> hand = Hand(0).Select(c => c.toCacheString()).ToList();
        Run("esc", "resume");
        UntilMyTurn();
        string after = Host.Screen();
        Assert.Equal(hand, Hand(0).Select(c => c.toCacheString()));
        Assert.Equal(Line(before, "Pot:"), Line(after, "Pot:"));
        for (int seat = 1; seat < 4; seat++)
        {
            Assert.Equal(Line(before, "Bot " + seat).Contains("[pass]"), Line(after, "Bot " + seat).Contains("[pass]"));
            Assert.Equal(Hand(seat).Count, Line(before, "Bot " + seat).Split("[back]").Length - 1);
        }
    }

    /// <summary>
    /// Seat 3 is checked last, and the test advances 0.05 s at a time until it holds all 13 cards.
    /// Bots must show only back faces, and your hand must be ordered by hashCode. The score board
    /// is shown at the deal and gone two seconds later.
    /// </summary>
    [Fact]
    public void Job08_DealGivesThirteenEachFaceUpAndSortedForYou()
    {
        Assert.Contains("Score board:", Run("new"));
        while (Hand(3).Count < 13) Run("wait 0.05");
        Assert.All(Host.seats, seat => Assert.Equal(13, Hand(seat.id).Count));
        string screen = Host.Screen();   // read before an instant win, if any, shows every hand
        Assert.DoesNotContain("[back]", Line(screen, "You"));
        Assert.All(new[] { 1, 2, 3 }, s => Assert.Matches("^Bot " + s + "[^:]*: \\[back\\](, \\[back\\])*$", Line(screen, "Bot " + s)));
        Run("wait 2");
        List<Card> mine = Hand(0);
        Assert.Equal(mine.OrderBy(c => c.hashCode()), mine);
        Assert.DoesNotContain("Score board:", Host.Screen());
    }

    /// <summary>
    /// Deals up to 60 new games, stopping early once each of the four seats has been the acting
    /// seat right after a deal.
    /// </summary>
    [Fact]
    public void Job08_AnySeatCanLeadTheFirstGame()
    {
        HashSet<int> leaders = new HashSet<int>();
        for (int i = 0; i < 60 && leaders.Count < 4; i++)
        {
            Run("new");
            leaders.Add(Host.table.getActor().id);
            Run("esc");
        }
        Assert.Equal(4, leaders.Count);
    }

    /// <summary>
    /// Your preset holds all four 2s, which is an instant win in CheckForWinSTFindsEachInstantWin.
    /// The test expects 9 points for you and -3 for seat 1, and a second played game after ten
    /// seconds.
    /// </summary>
    [Fact]
    public void Job09_InstantWinScoresAndStartsANewGame()
    {
        Preset("2s,2c,2d,2h,5s", "9s,9c,9d,9h,3c", "Ks", "Qs");
        Run("new", "wait 3");
        Assert.Equal(6 + 3, Host.seats[0].score);
        Assert.Equal(-3, Host.seats[1].score);
        Assert.Contains("End Game", Host.Screen());
        Run("wait 10");
        Assert.Equal(2, CacheUtils.getPlayed());
    }

    /// <summary>
    /// Escape on the instant-win end screen must leave "p1-info" empty.
    /// </summary>
    [Fact]
    public void Job09_EscapeDuringAnInstantWinSavesNothing()
    {
        Preset("2s,2c,2d,2h,5s", "9s,9c,9d,9h,3c", "Ks", "Qs");
        Run("new", "wait 3");
        Assert.Contains("End Game", Host.Screen());
        Run("esc");
        Assert.Equal("", PlayerPrefs.GetString("p1-info"));
    }

    /// <summary>
    /// Pot "1,5s-5c" is a pair, since type 1 is ONE_PAIR in the cache-string test. Bob played it,
    /// and Ann holds 7s and 7c to answer.
    /// </summary>
    static void AnnToAnswerBobsPair()
    {
        SavedGame("0,Ann,False,3s-7s-7c-9d-Kh@1,Bob,False,8s-8c-3d@2,Cat,False,3c-5d@3,Dan,False,Ts-Jc", "1,5s-5c", "Ann", 0, "Bob");
    }

    /// <summary>
    /// The first tap on the 7s raises both sevens as a suggestion, which beats Bob's fives, so Play
    /// is enabled. The second tap lowers only that seven, and a single card cannot answer a pair,
    /// so Play is disabled and clicking it is refused.
    /// </summary>
    [Fact]
    public void Job10_TapRaisesWithASuggestionAndPlayIsEnabledOnlyWhenValid()
    {
        AnnToAnswerBobsPair();
        Run("resume");
        UntilMyTurn();
        string screen = Run("tap 2");
        Assert.Contains("2:7d card-bich (raised), 3:7d card-tep (raised)", screen);
        Assert.Contains("[Play]", screen);
        screen = Run("tap 2");
        Assert.Contains("2:7d card-bich, 3:7d card-tep (raised)", screen);
        Assert.Contains("[Play (disabled)]", screen);
        Assert.Contains("The Play button is disabled.", Run("play") + output);
    }

    /// <summary>
    /// After Ann plays the sevens, Bob answers with his 8s and 8c. The pot then shows the eights,
    /// Ann's sevens move to the grey earlier plays, and her hand drops from five cards to three.
    /// </summary>
    [Fact]
    public void Job11_PlayMovesTheRaisedCardsToThePot()
    {
        AnnToAnswerBobsPair();
        Run("resume");
        UntilMyTurn();
        string screen = Run("tap 2", "play");
        Assert.Equal("You [turn]: 1:3d card-bich, 2:9o card-ro, 3:Ko card_K_o card-co-b", Line(screen, "You"));
        Assert.Equal("Pot: 8d card-bich, 8d card-tep", Line(screen, "Pot:"));
        Assert.StartsWith("Earlier plays (grey): 7d card-bich, 7d card-tep", Line(screen, "Earlier"));
    }

    /// <summary>
    /// Pot "0,5s" is a single card. After Ann passes, Bob plays one of his two cards and Cat shows
    /// a pass. By Ann's next turn her pass mark is cleared and the pot holds one card that is not
    /// the saved 5s. She then plays as the leader, so Pass is hidden and refused.
    /// </summary>
    [Fact]
    public void Job12_PassSkipsYouUntilTheRoundResetsAndALeaderCannotPass()
    {
        SavedGame("0,Ann,False,3s-4c-Ah@1,Bob,False,9h-Jh@2,Cat,False,3c@3,Dan,False,4d", "0,5s", "Ann", 0, "Bob");
        Run("resume");
        UntilMyTurn();
        string screen = Run("pass");
        Assert.False(Host.seats[0].IsPassTurn);
        Assert.Equal(1, Hand(1).Count);
        Assert.Contains("[pass]", Line(screen, "Bot 2"));
        Assert.Equal(1, Host.potTemp.GetChildList().Count(t => t.gameObject.activeSelf));
        Assert.DoesNotContain("5d card-bich", Line(screen, "Pot:"));

        screen = Run("tap 3", "play");
        Assert.DoesNotContain("[Pass]", screen);
        Assert.Contains("The Pass button is hidden.", Run("pass") + output);
    }

    /// <summary>
    /// No pot is saved and Bob acts first. He leads one card, going from three to two, and Cat and
    /// Dan, each holding a single three, both pass.
    /// </summary>
    [Fact]
    public void Job13_BotsLeadAndPassWhenNothingBeatsThePot()
    {
        SavedGame("0,Ann,False,2h-5c@1,Bob,False,4s-9h-Kd@2,Cat,False,3c@3,Dan,False,3d", null, "Bob", 1, "Bob");
        Run("resume");
        UntilMyTurn();
        string screen = Host.Screen();
        Assert.Equal(2, Hand(1).Count);
        Assert.NotEqual("Pot:", Line(screen, "Pot:"));
        Assert.Contains("[pass]", Line(screen, "Bot 2"));
        Assert.Contains("[pass]", Line(screen, "Bot 3"));
    }

    /// <summary>
    /// Ann is saved as passed against pot type 5, a run of three pairs. She holds pairs of 7, 8, 9
    /// and 10, and her pass mark must be gone at her turn. She plays six cards, keeping 6h and the
    /// two tens. The round then resets to her with an empty pot, so Pass is hidden and Play stays
    /// disabled.
    /// </summary>
    [Fact]
    public void Job14_ABombLiftsYourPassAndTheRoundResetsToTheLastPlayer()
    {
        SavedGame("0,Ann," + Passed + ",6h-7s-7c-8s-8c-9s-9c-Ts-Tc@1,Bob,False,Kd-Ah@2,Cat," + Passed + ",Qs@3,Dan,False,Js",
            "5,3s-3c-4s-4c-5s-5c", "Dan", 3, "Bob");
        Run("resume");
        UntilMyTurn();
        Assert.DoesNotContain("[pass]", Line(Host.Screen(), "You"));
        string screen = Run("tap 2", "play");
        Assert.Contains("[Play (disabled)]", screen);
        Assert.DoesNotContain("[Pass]", screen);
        Assert.Equal("Pot:", Line(screen, "Pot:"));
        Assert.Equal("You [turn]: 1:6o card-co, 2:Td card-bich, 3:10d card-tep".Replace("Td", "10d"), Line(screen, "You"));
    }

    /// <summary>
    /// Ann's four nines beat Bob's single 2s from pot "0,2s". Two points move from Bob to Ann, and
    /// the "You" key stores her new total of 2.
    /// </summary>
    [Fact]
    public void Job15_ChoppingATwoMovesPointsFromTheBeatenPlayer()
    {
        SavedGame("0,Ann,False,4s-9s-9c-9d-9h@1,Bob,False,3c-5d@2,Cat,False,6s@3,Dan,False,7s", "0,2s", "Ann", 0, "Bob");
        Run("resume");
        UntilMyTurn();
        Assert.Contains("[Play]", Run("tap 2"));
        Run("play");
        Assert.Equal(2, Host.seats[0].score);
        Assert.Equal(-2, Host.seats[1].score);
        Assert.Equal(2, PlayerPrefs.GetInt("You"));
    }

    /// <summary>
    /// Ann's single 2h finishes her hand for 3 points and shows Finish. After Finish, the game must
    /// end in under 6 s of engine time. Thirty seconds later the three bots hold 0, 1 and 2 points
    /// in some order.
    /// </summary>
    [Fact]
    public void Job16_FinishingScoresInOrderAndFinishHurriesTheBots()
    {
        SavedGame("0,Ann,False,2h@1,Bob,False,3s-5s@2,Cat,False,4c-6c@3,Dan,False,7d-9d", null, "Ann", 0, "Ann");
        Preset("Jd", "4d", "", "");
        Run("resume");
        UntilMyTurn();
        string screen = Run("tap 1", "play");
        Assert.Equal(3, Host.seats[0].score);
        Assert.Contains("[Finish]", screen);
        double clicked = Engine.time;
        screen = Run("finish");
        Assert.DoesNotContain("[Finish]", screen);
        Assert.Contains("Game End", screen);
        Assert.True(Engine.time - clicked < 6, "the bots were not hurried: " + (Engine.time - clicked));   // 11.5 s at their thinking time
        Run("wait 30");
        Assert.Equal(new[] { 0, 1, 2 }, Host.seats.Skip(1).Select(p => p.score).OrderBy(s => s));
    }

    /// <summary>
    /// With only two seats, Ann's ace finishes her and Bob's two cards are shown face up. The
    /// output gives Ann +1, then moves 2 points from Bob to Ann, for 1 + 2 = 3. Sorted by height,
    /// the score rows come out as indices 0, 2, 3, 1, so Bob's row is lowest.
    /// </summary>
    [Fact]
    public void Job17_GameEndChargesTheLastPlayerAndStartsANewGame()
    {
        SavedGame("0,Ann,False,Ah@1,Bob,False,2h-9s", null, "Ann", 0, "Ann");
        Preset("Jd", "4d", "", "");
        Run("resume");
        UntilMyTurn();
        int played = CacheUtils.getPlayed();
        string screen = Run("tap 1", "play");
        Assert.Equal("Bot 1: 9d card-bich, 2o card-co", Line(screen, "Bot 1"));
        Assert.Contains("Game End\nButtons:", screen);
        Assert.Contains("Score board:\n  You (Ann): 1\n", screen);
        Run("wait 10");
        Assert.Contains("You: +1\nGame End\n", output.ToString());
        Assert.Contains("You: +2\nBot 1: -2\n", output.ToString());
        Assert.Equal(1 + 2, Host.seats[0].score);
        Assert.Equal(-2, Host.seats[1].score);
        Assert.Equal(3, PlayerPrefs.GetInt("You"));
        Assert.Equal(new[] { 0, 2, 3, 1 }, Host.scoreRows.OrderByDescending(r => r.transform.localPosition.y).Select(r => Host.scoreRows.IndexOf(r)));
        Assert.Equal(played + 1, CacheUtils.getPlayed());
    }

    /// <summary>
    /// Each of five games is preset so that Ann's single Jd finishes first. The share line must be
    /// absent during all five games and appear exactly once at the end, with showGoodlePlus5 set to
    /// 1.
    /// </summary>
    [Fact]
    public void Job06_SharePromptShowsOnceAfterYourFifthFirstPlace()
    {
        Preset("Jd", "3s,5s", "4c,6c", "7d,9d");
        Run("new");
        for (int game = 1; game <= 5; game++)
        {
            UntilMyTurn();
            Assert.Equal(game, CacheUtils.getPlayed());
            Assert.DoesNotContain("[share]", output.ToString());
            Preset("Jd", "3s,5s", "4c,6c", "7d,9d");
            foreach (Player seat in Host.seats) seat.score = 0;   // keeps the score gap from rigging a hand
            Run("tap 1", "play");
        }
        Assert.Single(output.ToString().Split('\n'), l => l.Trim() == "[share] tien.len.tlmn");
        Assert.Equal(1, PlayerPrefs.GetInt("showGoodlePlus5"));
    }

    /// <summary>
    /// With You stored at 20 and Bot 2 at 5, the cheat chance must read 0.4 after resuming. Your
    /// hand keeps its single preset card.
    /// </summary>
    [Fact]
    public void Job18_TheScoreGapSetsTheCheatChanceAndRigsTheTopBotsHand()
    {
        Run("new");
        PlayerPrefs.SetInt("You", 20);
        PlayerPrefs.SetInt("Bot 2", 5);
        PlayedBefore();
        Preset("Jd", "4d", "", "3s");
        Run("resume");
        Assert.Equal(0.4f, BaseTable.tlCheat);
        Assert.NotEmpty(Host.seats[2].getCardList());   // no preset of its own: the cards are a FakeCards hand
        Assert.Single(Host.seats[0].getCardList());
    }

    /// <summary>
    /// Asking randomHighCard to beat Bob's two lowest cards gives 9s and 9c, which stay in his
    /// hand. The bots' pooled cards are unchanged as a set. In the second deal, with the flag true,
    /// it returns four nines and Bob ends up holding exactly those, so 9d and 9h came from Dan and
    /// Cat.
    /// </summary>
    [Fact]
    public void Job18_ALeadingBotCanHaveTheBotsHandsDealtAnew()
    {
        Preset("Jd", "5s,9s,9c", "4c,6c,8h", "7d,Td,Kh");
        Run("new");
        List<Card> pool = Host.seats.Skip(1).SelectMany(p => p.getCardList()).ToList();
        List<Card> play = FakeBotExecutes.randomHighCard(Host.seats[1].getCardList().Take(2).ToList(), false, Host.seats[1]);
        Assert.Equal("9s,9c", Make.Text(play));
        Assert.Subset(new HashSet<Card>(Host.seats[1].getCardList()), new HashSet<Card>(play));
        Assert.All(Host.seats.Skip(1), p => Assert.Equal(3, p.getCardList().Count));
        Assert.Equal(new HashSet<Card>(pool), new HashSet<Card>(Host.seats.Skip(1).SelectMany(p => p.getCardList())));

        Run("esc");
        Preset("Jd", "3s,9s,9c,Jh", "3c,6c,9h,Qd", "7d,9d,Kh,Ad");
        Run("new");
        Assert.Equal("3s,3c", Make.Text(FakeBotExecutes.randomHighCard(Host.seats[1].getCardList().Take(2).ToList(), false, Host.seats[1])));
        Assert.Equal("9s,9c,9d,9h", Make.Text(FakeBotExecutes.randomHighCard(Host.seats[1].getCardList().Take(1).ToList(), true, Host.seats[1]).OrderBy(c => c.hashCode())));
        Assert.Equal("9s,9c,9d,9h", Make.Text(Host.seats[1].getCardList().OrderBy(c => c.hashCode())));
    }

    /// <summary>
    /// The saved record must contain your hand in cache form, sorted by hashCode and joined with
    /// dashes.
    /// </summary>
    [Fact]
    public void Job19_EscapeSavesTheGameAndTheMenuShowsResume()
    {
        Run("new");
        UntilMyTurn();
        string hand = string.Join("-", Hand(0).OrderBy(c => c.hashCode()).Select(c => c.toCacheString()));
        string menu = Run("esc");
        Assert.Contains("[Resume at 0]", menu);
        Assert.Contains(hand, PlayerPrefs.GetString("p1-info"));
    }

    /// <summary>
    /// Each "sound" flips the button label and sets the volume to 0 or 1.
    /// </summary>
    [Fact]
    public void Job20_SoundTogglesTheVolumeAndIcon()
    {
        Run("new");
        Assert.Contains("[Sound off]", Run("sound"));
        Assert.Equal(0f, NGUITools.soundVolume);
        Assert.Contains("[Sound on]", Run("sound"));
        Assert.Equal(1f, NGUITools.soundVolume);
    }

    /// <summary>
    /// Two escapes bring no interstitial. After five more resume-and-escape rounds, seven escapes
    /// in all, one is shown.
    /// </summary>
    [Fact]
    public void Job21_BannerIsHandledAndAnInterstitialShowsAfterSomeBacks()
    {
        Run("new", "wait 1");
        Assert.True(Table.AdsPositionHasChanged);
        Assert.Contains("[ad] banner YOUR_SMALL_BANNER_AD_UNIT_ID hidden", output.ToString());
        Run("esc", "resume", "esc");
        Assert.DoesNotContain("interstitial", output.ToString());
        for (int i = 0; i < 5; i++) Run("resume", "esc");
        Assert.Contains("[ad] interstitial YOUR_LARGE_BANNER_AD_UNIT_ID shown", output.ToString());
    }

    /// <summary>
    /// The first deal gives exactly the preset hands and empties SPConstant.cardList1, so a preset
    /// lasts one deal. With the flag false, your two preset cards come first and the hand is filled
    /// up to 13.
    /// </summary>
    [Fact]
    public void Job22_PresetHandsAreDealtForOneDeal()
    {
        Preset("3s,4c,Th", "5s", "6s", "7s");
        Run("new");
        Assert.Equal(new[] { "3s,4c,Th", "5s", "6s", "7s" }, Host.seats.Select(p => Make.Text(p.getCardList())));
        Assert.Empty(SPConstant.cardList1);

        Run("esc");
        Preset("3s,4c", "", "", "", false);
        Run("new");
        Assert.Equal(13, Host.seats[0].getCardList().Count);
        Assert.StartsWith("3s,4c,", Make.Text(Host.seats[0].getCardList()));
    }

    /// <summary>
    /// Names must not contain ',' or '@', which separate the fields and seats of the saved-game
    /// record, and must survive an escape and resume unchanged.
    /// </summary>
    [Fact]
    public void Job23_EachSeatGetsANicknameKeptInTheSavedGame()
    {
        Run("new");
        UntilMyTurn();
        string[] names = Host.seats.Select(p => p.getNickName()).ToArray();
        Assert.All(names, n => Assert.True(n.Length > 0 && n == n.Trim() && !n.Contains(',') && !n.Contains('@')));
        Run("esc", "resume");
        Assert.Equal(names, Host.seats.Select(p => p.getNickName()));
    }
}
