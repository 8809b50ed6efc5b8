/*
 * Checks how each GameBase result method turns three competitors' values into a finish order in
 * runningInList and a medal read back through GameScene.medal. The check helper empties the list,
 * runs one scoring call, then compares the comma-joined order and the stored medal, so several
 * results can be scored in a row on one standalone game. In every case here the medal follows
 * Fiete's place (first gold, second silver, third bronze), and fietePosition holds that place.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The scoring rules every discipline ends with: the finish order, the medal stored with Main.</summary>
public class ScoringTests
{
    static void check(GameBase gb, string gameName, Action score, string order, string medal)
    {
        // Emptied before each call so the order compared comes from that call alone.
        gb.runningInList.Clear();
        score();
        Assert.Equal(order, string.Join(",", gb.runningInList));
        Assert.Equal(medal, GameScene.medal(gameName));
    }

    [Fact]
    public void setResultRanksTheHighestScoreFirst()
    {
        GameBase gb = GameScene.standalone("Archery");
        Action<float, float, float> score = (f, h, k) => gb.setResult("Archery", 100f, f, h, k);
        // Ties fall to the order Fiete, Hein, Hinnerk: 5, 5, 3 puts Fiete before Hein, and later
        // 1, 3, 3 puts Hein before Hinnerk.
        check(gb, "Archery", () => score(5, 5, 3), "Fiete,Hein,Hinnerk", "GoldMedal");
        check(gb, "Archery", () => score(5, 1, 3), "Fiete,Hinnerk,Hein", "GoldMedal");
        Assert.Equal(1, gb.fietePosition);
        check(gb, "Archery", () => score(4, 6, 2), "Hein,Fiete,Hinnerk", "SilverMedal");
        check(gb, "Archery", () => score(4, 2, 6), "Hinnerk,Fiete,Hein", "SilverMedal");
        Assert.Equal(2, gb.fietePosition);
        check(gb, "Archery", () => score(1, 3, 3), "Hein,Hinnerk,Fiete", "BronzeMedal");
        check(gb, "Archery", () => score(1, 2, 3), "Hinnerk,Hein,Fiete", "BronzeMedal");
        Assert.Equal(3, gb.fietePosition);
    }

    [Fact]
    public void setRaceResultRanksTheLowestTimeFirst()
    {
        GameBase gb = GameScene.standalone("Luge");
        // Lowest time first: in the second call Hinnerk's 15.2 beats Fiete's 16.1, so Fiete is
        // second and gets silver.
        check(gb, "Luge", () => gb.setRaceResult("Luge", 100f, 15.2f, 16.1f, 17.3f), "Fiete,Hein,Hinnerk", "GoldMedal");
        check(gb, "Luge", () => gb.setRaceResult("Luge", 100f, 16.1f, 17.3f, 15.2f), "Hinnerk,Fiete,Hein", "SilverMedal");
        check(gb, "Luge", () => gb.setRaceResult("Luge", 100f, 18.4f, 16.1f, 17.3f), "Hein,Hinnerk,Fiete", "BronzeMedal");
        // The race result panel ranks the times the same way.
        GameInterface gi = gb.gameInterface;
        gi.gameType = GameInterface.GameType.race;
        // Times are set directly on the interface; setResult must label the positions in ascending
        // time order.
        gi.fieteTime = 15.2f; gi.heinTime = 16.1f; gi.hinnerkTime = 17.3f;
        gi.setResult();
        Assert.Equal("1. 2. 3.", gi.positionFieteLabel.text + " " + gi.positionHeinLabel.text + " " + gi.positionHinnerkLabel.text);
    }

    [Fact]
    public void setGoalResultRanksByFietesRoundsWon()
    {
        GameBase gb = GameScene.standalone("IceHockey");
        GameInterface gi = gb.gameInterface;
        // Sets the three success counts on the interface, then scores; in these cases Fiete's
        // count alone sets the medal: 2 gold, 1 silver, 0 bronze.
        Action<int, int, int> goals = (f, h, k) => { gi.fieteSuccess = f; gi.heinSuccess = h; gi.hinnerkSuccess = k; gb.setGoalResult("IceHockey", 100f); };
        check(gb, "IceHockey", () => goals(2, 1, 0), "Fiete,Hein,Hinnerk", "GoldMedal");
        check(gb, "IceHockey", () => goals(1, 0, 2), "Hinnerk,Fiete,Hein", "SilverMedal");
        check(gb, "IceHockey", () => goals(1, 2, 1), "Hein,Fiete,Hinnerk", "SilverMedal");
        check(gb, "IceHockey", () => goals(0, 2, 1), "Hinnerk,Hein,Fiete", "BronzeMedal");
    }

    [Fact]
    public void finishRacePlacesEachRacerOnceAndRegistersTheMedalAtTheThird()
    {
        GameBase gb = GameScene.standalone("SpeedSkating", GameScene.racers);
        Action<string> finish = order => { foreach (string n in order.Split(',')) gb.finishRace(n); };
        check(gb, "SpeedSkating", () =>
        {
            // A second finish by Hein still returns 1, so a placed racer is not placed again, and
            // no medal is stored until the third racer finishes.
            Assert.Equal(1, gb.finishRace("Hein"));
            Assert.Equal(1, gb.finishRace("Hein"));
            Assert.Equal(2, gb.finishRace("Fiete"));
            Assert.Null(GameScene.medal("SpeedSkating"));
            Assert.Equal(3, gb.finishRace("Hinnerk"));
        }, "Hein,Fiete,Hinnerk", "SilverMedal");
        // Finishing also writes each racer's position label.
        Assert.Equal("2.", gb.gameInterface.positionFieteLabel.text);
        Assert.Equal("1.", gb.gameInterface.positionHeinLabel.text);
        check(gb, "SpeedSkating", () => finish("Fiete,Hinnerk,Hein"), "Fiete,Hinnerk,Hein", "GoldMedal");
        check(gb, "SpeedSkating", () => finish("Hinnerk,Hein,Fiete"), "Hinnerk,Hein,Fiete", "BronzeMedal");
        Assert.Equal("3.", gb.gameInterface.positionFieteLabel.text);
    }

    [Fact]
    public void setPointsSplitsTheMaximumIntoThirds()
    {
        GameBase gb = GameScene.standalone("SkiFreestyle");
        GameInterface gi = gb.gameInterface;
        Action<int, int, int> points = (p, low, high) =>
        {
            // Scores p points out of a maximum of 12; the number on the first result panel must
            // then lie between low and high.
            gi.setPoints(p, 12, "SkiFreestyle");
            int shown = int.Parse(gi.resultPanels[0].label.text);
            Assert.InRange(shown, low, high);
        };
        check(gb, "SkiFreestyle", () => points(4, 1, 3), "Hinnerk,Hein,Fiete", "BronzeMedal");
        Assert.Equal(3, gb.fietePosition);
        // A maximum that is no multiple of three: 7 of 10 is above two thirds.
        check(gb, "SkiFreestyle", () => gi.setPoints(7, 10, "SkiFreestyle"), "Fiete,Hinnerk,Hein", "GoldMedal");
        check(gb, "SkiFreestyle", () => points(5, 4, 6), "Hein,Fiete,Hinnerk", "SilverMedal");
        check(gb, "SkiFreestyle", () => points(8, 4, 6), "Hein,Fiete,Hinnerk", "SilverMedal");
        check(gb, "SkiFreestyle", () => points(9, 7, 9), "Fiete,Hinnerk,Hein", "GoldMedal");
        Assert.Equal(1, gb.fietePosition);
        Assert.True(gi.resultPanels[0].gameObject.activeSelf);
    }
}
