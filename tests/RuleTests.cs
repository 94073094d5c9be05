/*
 * Checks game rules by driving the game through the GameTest harness. Each test calls Launch
 * first, some with MyConstants key-value pairs that later assertions read back from PlayerPrefs.
 * Tests then click, advance simulated time or wait on a condition with Until, and assert on texts,
 * PlayerPrefs, object state and score. Gameplay tests call StartRun before touching the run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void ScoresFromAThousandShowInKForm()
    {
        Launch();
        Game.IncreaseScore(999);
        Assert.Equal("999", Game.scoreText.text);
        // 999 plus 235 is 1234, which shows with two decimals and a K suffix.
        Game.IncreaseScore(235);
        Assert.Equal("1.23 K", Game.scoreText.text);
    }

    [Fact]
    public void ShopSetsTheMaxRateFlagAtLevelTwoAndRefusesTooFewPtsAndTheLastLevel()
    {
        Launch((MyConstants.PTS, 1500), (MyConstants.SHOOTING_SPEED_LEVEL, 2), (MyConstants.SHOOTING_POWER_LEVEL, 4));
        Click("Upgrade");
        Host.Run(0.4f);
        // At power level 4 the power cost shows "-", so 4 is the last power level.
        Assert.Equal(("1.5K PTS", "1K PTS", "-"), (Text("PTS"), Text("SpeedCost"), Text("PowerCost")));

        // Upgrading speed from level 2 spends 1000 of the 1500 pts, leaving 500, and writes the
        // max-rate flag, a 0.2 shoot rate and a 1.5 speed.
        Click("UpgradeSpeed");
        Assert.Equal(1, PlayerPrefs.GetInt(MyConstants.IS_MAX_SHOOT_RATE));
        Assert.Equal(0.2f, PlayerPrefs.GetFloat(MyConstants.BALL_SHOOT_RATE));
        Assert.Equal(1.5f, PlayerPrefs.GetFloat(MyConstants.SHOOTING_SPEED));
        Assert.Equal(("500 PTS", "Level 4"), (Text("PTS"), Text("SpeedLevel")));

        // With only 500 pts left, a second speed click changes neither the pts nor the level.
        Click("UpgradeSpeed");
        Assert.Equal(("500 PTS", "Level 4"), (Text("PTS"), Text("SpeedLevel")));

        Click("UpgradePower");
        Host.Run(0.4f);
        // The MaxLevel popup is shown after 0.4 seconds and hidden again one second later.
        Assert.Equal(Vector3.one, Find("MaxLevel").transform.localScale);
        Assert.Equal(1, PlayerPrefs.GetInt(MyConstants.SHOOTING_POWER));
        Host.Run(1);
        Assert.Equal(Vector3.zero, Find("MaxLevel").transform.localScale);
    }

    [Fact]
    public void OneMoreLifeIsOfferedFromAScoreOfOneHundred()
    {
        // 99 and 100 sit on either side of the threshold, so each branch runs once.
        foreach (int score in new[] { 99, 100 })
        {
            Launch();
            StartRun();
            Game.score = score;
            Game.Gameover();
            Assert.Equal(score >= 100, Find("OneMoreLife").activeSelf);
            Assert.Equal(score < 100, Find("GameOverPanel").activeSelf);
        }
    }

    [Fact]
    public void RowsAboveReachTakeBallsWithoutScoring()
    {
        Launch();
        var pool = Find("InactiveBalls").transform;
        var first = pool.GetChild(0);
        StartRun();
        Until(() => first.parent == pool);
        // The first ball returned to the pool while Row0 was still above 5.5, and nothing was
        // scored.
        Assert.True(first.position.y < 5.8f);
        Assert.True(Find("Row0").transform.localPosition.y > 5.5f);
        Assert.Equal(0, Game.score);
        Until(() => Game.score > 0);
        Assert.True(Find("Row0").transform.localPosition.y <= 5.5f);
    }

    [Fact]
    public void EverySecondRecycledRowMayOfferABooster()
    {
        Launch();
        StartRun();
        var boosters = BoosterManager._instance.transform;
        int offered = 0;
        for (int row = 1; row <= 20; row++)
        {
            int before = boosters.childCount;
            BlockGenerator.instance.RepositionBlock();
            // Odd-numbered recycles never add a booster.
            if (row % 2 == 1) Assert.Equal(before, boosters.childCount);
            offered += boosters.childCount - before;
        }
        // Ten even recycles give between one and nine offers, so an offer is neither never nor
        // certain.
        Assert.InRange(offered, 1, 9);
    }

    [Fact]
    public void SpeedAndPowerBoostsLastFiveSeconds()
    {
        Launch();
        StartRun();
        Drop(1, 0, -1);
        Until(() => BoosterManager._instance.isBallSpeed);
        // The tolerance of 4 decimals allows for float error in 0.16, which is 0.8 times the base
        // rate of 0.2.
        Assert.Equal(0.16f, Game.ballShootRate, 4);
        Host.Run(5);
        Assert.False(BoosterManager._instance.isBallSpeed);
        Assert.Equal(0.2f, Game.ballShootRate);

        Drop(2, 0, -1);
        Until(() => BoosterManager._instance.isBallPower);
        Assert.Equal((2, 1f), (Game.ballPower, Game.activeBalls.localScale.x));
        Host.Run(5);
        Assert.Equal((1, 0.7f), (Game.ballPower, Game.activeBalls.localScale.x));
    }

    [Fact]
    public void SmashBreaksABlockWithOneHit()
    {
        Launch((MyConstants.SHOOTING_SPEED, 5f));
        StartRun();
        Drop(3, 0, -1);
        Until(() => BoosterManager._instance.isBlockSmash);
        var blocks = Enumerable.Range(0, 4).Select(i => BlockAt(0, i)).ToList();
        Until(() => Game.score > 0);
        // Exactly one of the four captured blocks is hidden, and the score equals its blockNo, so
        // one hit broke it.
        var hit = blocks.Single(b => !b.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(hit.blockNo, Game.score);
    }

    [Fact]
    public void BoostersMissedByTheShooterAreRemovedByTheBoosterDestroyer()
    {
        Launch();
        StartRun();
        Host.Press(540, 500);
        Host.Step();
        Host.Move(540 + 5 * 192, 500);
        var booster = Drop(0, -2, 0);
        // Until waits for Unity's overloaded null check, which is true once the booster object is
        // destroyed.
        Until(() => booster == null);
        Assert.False(BoosterManager._instance.isBooster);
    }
}
