/*
 * Tests of the daily roulette: a swipe spins a strip of cards, and the card that stops nearest
 * spin point 7 is awarded. The award changes coins, crystals or tries in slot 1's file, and each
 * spin stores the date. Open saves the coins, crystals and tries and shows a roulette built from
 * the given card kinds. Awarded picks the card closest to point 7 on x, and Shown checks whether a
 * value label's parent is active.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Kind = RuletkaCard.CardType;

// The daily roulette.
public class RouletteTests : Game
{
    Ruletka Open(int coins, int crystals, int tries, params Kind[] kinds)
    {
        Scenes.MainCamera();
        Save.whatToSave[1] = coins.ToString();
        Save.whatToSave[50] = crystals.ToString();
        Save.whatToSave[57] = tries.ToString();
        Save.Saving();
        Ruletka r = Builders.Roulette(kinds);
        r.gameObject.SetActive(true);
        Host.Frame(Dt);
        return r;
    }
    Transform Awarded(Ruletka r)
    {
        return Enumerable.Range(0, r.line.childCount).Select(r.line.GetChild)
            .OrderBy(c => Math.Abs(c.position.x - r.CardsSpPnts[7].position.x)).First();
    }
    bool Shown(Ruletka r, int label) { return r.valuesMeshs[label].transform.parent.gameObject.activeSelf; }

    [Fact]
    public void ASwipeSpinsTheStripAndTheCardLeftAtPointSevenIsAwarded()
    {
        // With one try the strip starts with 15 cards and the try counter at 1. The counter drops
        // to 0 as soon as a swipe starts the spin.
        Ruletka r = Open(1000, 15, 1, Kind.Coins);
        Assert.Equal(15, r.line.childCount);
        Assert.True(r.valuesMeshs[11].transform.parent.parent.gameObject.activeSelf);
        Assert.Equal(1, r.popitok);
        Swipe(800, 600);
        Assert.Equal(0, r.popitok);
        Host.Run(2f);
        // Mid-spin the strip has passed x 20 and extra cards have been added. Cards outside the -6
        // to 6 window are deactivated.
        Assert.True(r.line.position.x > 20);
        Transform[] cards = Enumerable.Range(0, r.line.childCount).Select(r.line.GetChild).ToArray();
        Assert.True(cards.Length > 15);
        Assert.All(cards.Where(c => c.gameObject.activeSelf), c => Assert.InRange(c.position.x, -6f, 6f));
        Assert.Contains(cards, c => !c.gameObject.activeSelf);
        Host.Run(6f);
        Transform card = Awarded(r);
        int price = card.GetComponent<RuletkaCard>().Price;
        Assert.InRange(Math.Abs(card.position.x - r.CardsSpPnts[7].position.x), 0, 0.1f);
        Assert.Equal((1000 + price).ToString(), SlotFile(1)[1]);
        // A coin card's price is added to the saved coins and shown in thousands with one decimal:
        // 2500 becomes 25, then 2.5k. The spin also uses up the try and saves today's date.
        Assert.Equal((price / 100 / 10f).ToString() + "k", r.valuesMeshs[2].text);
        Assert.Equal(r.valuesMeshs[2].text, card.GetComponentInChildren<TextMesh>().text);
        Assert.True(Shown(r, 2) && Shown(r, 5));
        Assert.Equal("0", SlotFile(1)[57]);
        Assert.Equal(DateTime.Now.Year.ToString(), SlotFile(1)[51]);
        Assert.Equal(DateTime.Now.Day.ToString(), SlotFile(1)[53]);

        // With no tries left, another swipe pays nothing, and a tap does not use up a try.
        Swipe(800, 600);
        Host.Run(8f);
        Assert.Equal((1000 + price).ToString(), SlotFile(1)[1]);
        TouchSwipe(800, 600);
        r.popitok = 1;
        TouchTap(640);
        Assert.Equal(1, r.popitok);
    }

    [Fact]
    public void CrystalCardsAddToCrystalsAndDoublersDoubleTheCoins()
    {
        Ruletka r = Open(0, 15, 1, new[] { Kind.Cristal }.Concat(Enumerable.Repeat(Kind.Coins, 10)).ToArray());
        // Even with one crystal kind among ten coin kinds, the first 15 cards are expected to be
        // crystal cards.
        Assert.All(Enumerable.Range(0, 15), i => Assert.Equal(Kind.Cristal, r.line.GetChild(i).GetComponent<RuletkaCard>().CrdTp));
        TouchSwipe(400, 600);
        Host.Run(8f);
        int price = Awarded(r).GetComponent<RuletkaCard>().Price;
        Assert.InRange(price, 1, 9);
        Assert.Equal((15 + price).ToString(), SlotFile(1)[50]);
        Assert.Equal(price.ToString(), r.valuesMeshs[3].text);

        Start(1);
        r = Open(1234, 15, 2, Kind.moneyYmnozitel);
        Swipe(800, 500);
        Host.Run(8f);
        // A doubler takes 1234 coins to 2470, which is 2468 brought to a multiple of ten.
        Assert.Equal("2470", SlotFile(1)[1]);
        Assert.True(Shown(r, 8));
    }

    [Fact]
    public void ACutIsOfferedBackForFiveCrystals()
    {
        Ruletka r = Open(1000, 12, 1, Kind.moneyDelitel);
        Swipe(800, 600);
        Host.Run(8f);
        int d = Awarded(r).GetComponent<RuletkaCard>().delitel;
        // A divider d of 2, 3 or 4 leaves 1000 - 1000 / d coins: 500, 667 saved as 670, or 750.
        Assert.Equal(new[] { "500", "670", "750" }[d - 2], SlotFile(1)[1]);
        Assert.Equal("-1/" + d, r.valuesMeshs[7].text);
        Assert.Equal("-1/" + d, Awarded(r).GetComponentInChildren<TextMesh>().text);
        Assert.True(Shown(r, 12) && Shown(r, 9) && Shown(r, 10));

        RuletkaCard winBack = r.valuesMeshs[10].transform.parent.GetComponent<RuletkaCard>();
        // Buying the cut back restores 1000 coins for 5 of the 12 crystals and hides the offer.
        // The next frame loads Intro.
        Host.Click(winBack.gameObject);
        Assert.Equal("1000", SlotFile(1)[1]);
        Assert.Equal("7", SlotFile(1)[50]);
        Assert.False(winBack.gameObject.activeSelf);
        Host.Frame(Dt);
        Assert.Equal("Intro", Application.loadedLevelName);
    }

    [Fact]
    public void TriesAreBoughtForCrystalsAndTheSlotButtonGivesOneMore()
    {
        Ruletka r = Builders.Roulette(Kind.Coins);
        r.cheking = true;
        Save.whatToSave[57] = "2";
        Save.Saving();
        r.gameObject.SetActive(true);
        RuletkaCard buy = Builders.Card(Kind.ByuAttempts);
        Scenes.Box(buy.gameObject, 1, 1);
        buy.transform.position = new Vector3(0, 4, 0);
        buy.ActiveDeactiveObgs = new[] { r.gameObject };
        buy.er = Scenes.Message("Not enough crystals");
        buy.erPoint = buy.transform;
        Scenes.MainCamera();
        Host.Frames(2, Dt);
        // With cheking set and 2 saved tries the counter reads 3. One purchase adds two tries and
        // saves 5 for both crystals and tries. A second click only shows a fading error, which is
        // destroyed within 8 seconds.
        Assert.Equal(3, r.popitok);
        Assert.False(r.valuesMeshs[11].transform.parent.parent.gameObject.activeSelf);

        Host.Click(buy.gameObject);
        Assert.Equal(5, r.popitok);
        Assert.Equal(new[] { "5", "5" }, new[] { SlotFile(1)[50], SlotFile(1)[57] });
        Host.Click(buy.gameObject);
        Assert.Equal(5, r.popitok);
        GameObject error = GameObject.Find("Not enough crystals(Clone)");
        Assert.True(error.GetComponent<TextMesh>().color.a < 1);
        Host.Run(8f);
        Assert.True(error == null);
    }

    [Fact]
    public void TakingTheAwardGoesToTheMapOnceALevelWasReached()
    {
        Save.whatToSave[0] = "3";
        Ruletka r = Open(0, 15, 0, Kind.Cristal);
        RuletkaCard award = r.valuesMeshs[12].transform.parent.GetComponent<RuletkaCard>();
        award.gameObject.SetActive(true);
        Host.Frame(Dt);
        // With level 3 saved, taking the award loads Map.
        Host.Click(award.gameObject);
        Assert.Equal("Map", Application.loadedLevelName);
    }
}
