/*
 * Calls the rule and settings code directly, without the host. It covers hand kinds, which play
 * may beat a pot, instant wins, suggested answers, leftover penalties, cache strings, and the
 * menu's ad, store, timing and referrer settings read from PlayerPrefs. Cards are written as rank
 * and suit letters, such as "Th", and Make turns them into card lists.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GoogleMobileAds.Api;
using Tlmn;
using UnityEngine;
using Xunit;

public class HandEvaluatorTests
{
    /// <summary>
    /// Card order does not matter ("5d,3s,4c" is a straight). Null means no valid kind: two
    /// unpaired cards, a run with a gap, and a run ending in a 2 all give null. A twelve-card run
    /// from 3 to A is named ROYAL_FLUSH.
    /// </summary>
    [Theory]
    [InlineData("3s", HandValueType.HIGH_CARD)]
    [InlineData("9c,9s", HandValueType.ONE_PAIR)]
    [InlineData("3s,3c,3d", HandValueType.THREE_OF_A_KIND)]
    [InlineData("5d,3s,4c", HandValueType.STRAIGHT)]
    [InlineData("Ks,Kc,Kd,Kh", HandValueType.FOUR_OF_A_KIND)]
    [InlineData("3s,3c,4s,4c,5s,5c", HandValueType.STRAIGHT_TWO_PAIR)]
    [InlineData("3s,4c,5d,6h,7s,8s,9s,Ts,Js,Qs,Ks,As", HandValueType.ROYAL_FLUSH)]
    [InlineData("3s,4c", null)]
    [InlineData("3s,4c,6d", null)]
    [InlineData("Qs,Kc,As,2h", null)]
    public void GetEvalueCardNamesEachKind(string cards, int? kind)
    {
        EvalueResult result = HandEvaluator.getEvalueCard(Make.Cards(cards));
        Assert.Equal(kind, result?.getHandValueType());
    }

    /// <summary>
    /// A null pot accepts any lead. Equal ranks are ordered by suit, so 4h beats 4s but not the
    /// reverse. A run of three pairs beats a single 2 but not a pair of 2s or four of a kind. Four
    /// of a kind beats one or two 2s and a three-pair run, and four pairs in a run beat four of a
    /// kind.
    /// </summary>
    [Theory]
    [InlineData("3s", null, true)]
    [InlineData("5s", "4h", true)]
    [InlineData("4h", "4s", true)]
    [InlineData("4s", "4h", false)]
    [InlineData("5s,5c", "4h", false)]
    [InlineData("3s,3c,4s,4c,5s,5c", "2h", true)]
    [InlineData("9s,9c,9d,9h", "2s", true)]
    [InlineData("3s,3c,4s,4c,5s,5c,6s,6c", "2s,2h", true)]
    [InlineData("9s,9c,9d,9h", "2s,2h", true)]
    [InlineData("3s,3c,4s,4c,5s,5c", "2s,2h", false)]
    [InlineData("9s,9c,9d,9h", "3s,3c,4s,4c,5s,5c", true)]
    [InlineData("3s,3c,4s,4c,5s,5c,6s,6c", "9s,9c,9d,9h", true)]
    [InlineData("3s,3c,4s,4c,5s,5c", "9s,9c,9d,9h", false)]
    public void CheckValidAcceptsOnlyAPlayThatMayGo(string play, string pot, bool valid)
    {
        Assert.Equal(valid, HandEvaluator.checkValid(Make.Cards(play), Make.Play(pot)));
    }

    /// <summary>
    /// The winning hands are four 2s, four 3s, six pairs, a run from 3 to 2, and five pairs in a
    /// run from 3 to 7. A scattered hand gives null.
    /// </summary>
    [Theory]
    [InlineData("2s,2c,2d,2h,3s,5c,7d,9h,Js,Kc,4d,6h,8s", true)]
    [InlineData("3s,3c,3d,3h,5c,7d,9h,Js,Kc,4d,6h,8s,Ts", true)]
    [InlineData("3s,3c,5s,5c,7s,7c,9s,9c,Js,Jc,Ks,Kc,Ah", true)]
    [InlineData("3s,4c,5d,6h,7s,8s,9s,Ts,Js,Qs,Ks,As,2h", true)]
    [InlineData("3s,3c,4s,4c,5s,5c,6s,6c,7s,7c,Js,Kc,2h", true)]
    [InlineData("3s,3c,5d,7h,9s,Jc,Kd,4h,6s,8c,Td,Ah,2h", false)]
    public void CheckForWinSTFindsEachInstantWin(string hand, bool wins)
    {
        Assert.Equal(wins, HandEvaluator.checkForWinST(Make.Cards(hand)) != null);
    }
}

public class SuggestionTests
{
    /// <summary>
    /// The tapped card must be part of the answer: a 7 against a pair of 5s gives the two 7s, a 9
    /// against a single 2 gives four nines, and a 7 against a pair of kings gives nothing.
    /// </summary>
    [Theory]
    [InlineData("3s,7s,7c,9d", "7s", "5s,5c", "7s,7c")]
    [InlineData("4s,5s,6h,Kd,9c", "5s", "3s,4c,5d", "4s,5s,6h")]
    [InlineData("3c,9s,9c,9d,9h", "9c", "2s", "9s,9c,9d,9h")]
    [InlineData("3s,7s,7c", "7s", "Ks,Kc", "")]
    public void GetCardListFindsWhatBeatsThePotWithTheTappedCard(string hand, string tapped, string pot, string expected)
    {
        List<Card> cards = Make.Cards(hand);
        Card tap = cards.First(c => c.toCacheString() == tapped);
        Assert.Equal(expected, Make.Text(SuggestionCard.getCardList(cards, tap, Make.Play(pot)).OrderBy(c => c.hashCode())));
    }
}

public class ScoringAndCacheStringTests
{
    /// <summary>
    /// No deuce and no four of a kind costs 0. One deuce with three kings costs 2, and three deuces
    /// with four sixes cost 7.
    /// </summary>
    [Theory]
    [InlineData("2s,2c,2h,6s,6c,6d,6h,9s", 7)]
    [InlineData("2d,Ks,Kc,Kd", 2)]
    [InlineData("3s,5c", 0)]
    public void CheckLeftoverPenaltyChargesDeucesAndFourOfAKind(string hand, int penalty)
    {
        Assert.Equal(penalty, BotUtils.checkLeftoverPenalty(Make.Cards(hand)));
    }

    /// <summary>
    /// The cache string is the kind number, a comma, then the cards joined with dashes. The parser
    /// trims spaces around each card, reads "T" as TEN and "h" as HEARTS, and gives an empty list
    /// for null.
    /// </summary>
    [Fact]
    public void EvalueResultAndSimpleCardKeepTheirCacheStrings()
    {
        Assert.Equal("1,3s-3c", new EvalueResult(HandValueType.ONE_PAIR, Make.Cards("3s,3c")).toCacheString());
        EvalueResult read = new EvalueResult("5,3s-3c-4s-4c-5s-5c");
        Assert.Equal(HandValueType.STRAIGHT_TWO_PAIR, read.getHandValueType());
        Assert.Equal("5,3s-3c-4s-4c-5s-5c", read.toCacheString());

        List<SimpleCard> parsed = SimpleCard.parser(" 3s, Th ,2h");
        Assert.Equal(new[] { "3s", "Th", "2h" }, parsed.Select(c => c.toCacheString()));
        Assert.Equal(BaseCard.TEN, parsed[1].getRank());
        Assert.Equal(BaseCard.HEARTS, parsed[1].getSuit());
        Assert.Empty(SimpleCard.parser(null));
    }
}

public class MenuSettingTests : PrefsTest
{
    /// <summary>
    /// Only "back" and "over" allow an ad; any other text, or null, does not.
    /// </summary>
    [Theory]
    [InlineData("back", true)]
    [InlineData("over", true)]
    [InlineData("quit", false)]
    [InlineData("win", false)]
    [InlineData(null, false)]
    public void AllowAdmobOnlyForBackAndGameOver(string location, bool allowed)
    {
        Assert.Equal(allowed, MainMenu.allowAdmob(location));
    }

    /// <summary>
    /// With no URL_ANDROID the package name is used. A bare package is put into the store address,
    /// and a full address is used unchanged.
    /// </summary>
    [Fact]
    public void GetUrlUpdateUsesAStoredAddressOrPackage()
    {
        Assert.Equal("https://play.google.com/store/apps/details?id=tien.len.tlmn", MainMenu.getUrlUpdate());
        PlayerPrefs.SetString("URL_ANDROID", "com.other.game");
        Assert.Equal("https://play.google.com/store/apps/details?id=com.other.game", MainMenu.getUrlUpdate());
        PlayerPrefs.SetString("URL_ANDROID", "https://example.org/tlmn");
        Assert.Equal("https://example.org/tlmn", MainMenu.getUrlUpdate());
    }

    /// <summary>
    /// Switches to the German comma culture to show that dotted values still parse, 3.1 by default
    /// and 2.5 when stored. The finally block restores the culture for other tests.
    /// </summary>
    [Fact]
    public void TimingSettingsReadDottedValuesInACommaLocale()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal(3.1f, MainMenu.timeGameOver());
            PlayerPrefs.SetString("TIME_FAULT", "2.5");
            Assert.Equal(2.5f, MainMenu.timeFault());
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    /// <summary>
    /// With nothing stored, gender is null and keywords and extras are empty. EXTRA_ADS holds
    /// space-separated "key,value" entries, and an entry without a comma ("broken") is dropped. Any
    /// SEX_ADS other than "female" gives Male.
    /// </summary>
    [Fact]
    public void GetAdRequestCarriesTheStoredKeywordGenderAndExtras()
    {
        AdRequest plain = MainMenu.getAdRequest();
        Assert.Null(plain.Gender);
        Assert.Empty(plain.Keywords);
        Assert.Empty(plain.Extras);

        PlayerPrefs.SetString("SEX_ADS", "female");
        PlayerPrefs.SetString("KEYWORD_ADS", "cards");
        PlayerPrefs.SetString("EXTRA_ADS", " a,1 b,2 broken ");
        AdRequest request = MainMenu.getAdRequest();
        Assert.Equal(Gender.Female, request.Gender);
        Assert.Equal(new[] { "cards" }, request.Keywords);
        Assert.Equal(new Dictionary<string, string> { { "a", "1" }, { "b", "2" } }, request.Extras);
        PlayerPrefs.SetString("SEX_ADS", "other");
        Assert.Equal(Gender.Male, MainMenu.getAdRequest().Gender);
    }

    /// <summary>
    /// The default gives cp=tlmn. Stored values are trimmed and joined as "cp=shop&amp;ref1".
    /// </summary>
    [Fact]
    public void Job24_GetReferrerNamesTheStoredCpAndReferrer()
    {
        Assert.Equal("referrer=cp=tlmn", SPConstant.getReferrer());
        PlayerPrefs.SetString("CP_NAME", " shop ");
        PlayerPrefs.SetString("referrer", " ref1 ");
        Assert.Equal("referrer=cp=shop&ref1", SPConstant.getReferrer());
    }
}
