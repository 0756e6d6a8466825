using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Tlmn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Make
{
    /// <summary>Real Card components, made through the engine stand-in, from a list such as "3s,4c,Th".</summary>
    public static List<Card> Cards(string list)
    {
        return SimpleCard.parser(list).Select(sc =>
        {
            Card card = new GameObject(sc.toCacheString()).AddComponent<Card>();
            card.init(sc.getSuit(), sc.getRank());
            return card;
        }).ToList();
    }

    public static EvalueResult Play(string list)
    {
        return list == null ? null : HandEvaluator.getEvalueCard(Cards(list));
    }

    public static string Text(IEnumerable<Card> cards)
    {
        return string.Join(",", cards.Select(c => c.toCacheString()));
    }
}

/// <summary>Each test gets a saved-game file of its own.</summary>
public abstract class PrefsTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "tlmn-test-" + Guid.NewGuid().ToString("N") + ".prefs");

    protected PrefsTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
    }

    public virtual void Dispose()
    {
        File.Delete(prefs);
    }
}

/// <summary>Starts the host as the program does, with the stand-ins' prints captured.</summary>
public abstract class HostTest : PrefsTest
{
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter stdout = Console.Out;

    protected HostTest()
    {
        Console.SetOut(output);
        foreach (List<SimpleCard> list in new[] { SPConstant.cardList1, SPConstant.cardList2, SPConstant.cardList3, SPConstant.cardList4 }) list.Clear();
        SPConstant.useFixCards = false;
        SPConstant.RESUME = false;
        SPConstant.BotThinkingTime = 0.5f;
        BaseTable.isDeuce = BaseTable.is3Straight = BaseTable.is4Kind = false;
        NGUITools.soundVolume = 1f;
        Table.AdsPositionHasChanged = false;
        typeof(MainMenu).GetField("countToShowInterstitialAd", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        Engine.quitRequested = false;
        Host.Start();
    }

    public override void Dispose()
    {
        Console.SetOut(stdout);
        base.Dispose();
    }

    protected static string Run(params string[] commands)
    {
        foreach (string command in commands) Host.Execute(command);
        return Host.Screen();
    }

    /// <summary>Fixed hands for the next deal, through the game's own SPConstant lists.</summary>
    protected static void Preset(string you, string bot1, string bot2, string bot3, bool onlyThese = true)
    {
        SPConstant.cardList1.AddRange(SimpleCard.parser(you));
        SPConstant.cardList2.AddRange(SimpleCard.parser(bot1));
        SPConstant.cardList3.AddRange(SimpleCard.parser(bot2));
        SPConstant.cardList4.AddRange(SimpleCard.parser(bot3));
        SPConstant.useFixCards = onlyThese;
    }

    /// <summary>
    /// A saved game as CacheUtils.save writes it: seats "index,nick,passed,cards" joined by '@',
    /// the pot, the actor and the player who played last; the four seats are Ann, Bob, Cat, Dan.
    /// </summary>
    protected static void SavedGame(string seats, string pot, string actor, int actorPosition, string focus)
    {
        PlayerPrefs.SetString("p1-info", seats);
        if (pot != null) PlayerPrefs.SetString("p1-evalue", pot);
        PlayerPrefs.SetString("p1-actor-name", actor);
        PlayerPrefs.SetInt("p1-pos", actorPosition);
        PlayerPrefs.SetString("p1-focus-name", focus);
        PlayedBefore();
    }

    /// <summary>A game was played before the program started: the menu opens anew.</summary>
    protected static void PlayedBefore()
    {
        CacheUtils.plusTotalPlayed();
        Engine.LoadScene("MainMenu");
    }

    protected static void UntilMyTurn()
    {
        for (int i = 0; i < 240 && !Host.PersonCanAct(); i++) Host.Execute("wait 0.5");
        Assert.True(Host.PersonCanAct());
        Host.Execute("wait 2");   // as the host lets the deal's sorting settle
    }

    protected static List<Card> Hand(int seat)
    {
        return Host.Hand(Host.seats[seat]).Select(t => t.GetComponent<Card>()).ToList();
    }

    protected static string Line(string screen, string start)
    {
        return screen.Split('\n').First(l => l.StartsWith(start)).TrimEnd();
    }
}
