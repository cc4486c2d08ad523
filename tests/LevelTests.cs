/*
 * Checks the level flow from start to result: which level is shown, what is restored at the start,
 * the countdown, checkpoints, resets, hazards, time-up, the completion sequence, unlocking and
 * saved bests, and the revive videos. Levels are indexed 0 to 9 while the objective text counts
 * from one. Runs with consent false start without the ad SDK, so the results without a video
 * appear at once.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    static bool[] CheckPointsActive => Enumerable.Range(1, 4).Select(i => Object("CheckPoint" + i).activeSelf).ToArray();

    /// <summary>
    /// Reads a result panel's five texts in order: checkpoints passed, their cash, bonus, total and
    /// elapsed time.
    /// </summary>
    static string[] Result(string panel) =>
        new[] { "CheckPoints", "CheckPointCash", "Bonus", "Total", "Time" }.Select(n => TextOf(panel + n)).ToArray();

    [Fact]
    public void OnlyTheChosenLevelIsActive()
    {
        Play(0, 5);
        Assert.Equal(new[] { "Level5" }, Enumerable.Range(0, 10).Select(i => Object("Level" + i)).Where(o => o.activeSelf).Select(o => o.name));
    }

    [Fact]
    public void TheLevelStartsOnItsObjectiveWithTheSavedCashAndSteeringAndTheSlidersVolumes()
    {
        PlayerPrefs.SetFloat("Cash", 350);
        PlayerPrefs.SetInt("SteeringInputValue", 2);
        // Although 0.4 is saved, the level start takes the music volume from the slider and
        // overwrites the saved value with 1.
        PlayerPrefs.SetFloat("MusicVolume", 0.4f);
        Play(1, 4);
        Assert.Equal("ObjectivePanel", Panel);
        Assert.Equal("Ride the motorbike through every checkpoint of level 5", TextOf("Objective"));
        Assert.Equal("350", TextOf("Cash"));
        Assert.Equal(new[] { "SteeringNormal0", "SteeringNormal1", "SteeringPressed2" }, Manager.btnSteerings.Select(b => b.image.sprite.name));
        Assert.Equal((1f, 1f), (Manager.music_source.volume, PlayerPrefs.GetFloat("MusicVolume")));
    }

    [Fact]
    public void OKObjectiveStartsTheCountdownInMinutesAndSeconds()
    {
        Play(0, 4);
        Run("call GameManager btnEvents OKObjective", "wait 0.02");
        Assert.Equal("PlayPanel", Panel);
        // The display drops in whole seconds: 0.02 seconds in it reads 02:09, and 70 seconds later
        // 00:59.
        Assert.Equal("02:09", TextOf("Timer"));
        Run("wait 70");
        Assert.Equal("00:59", TextOf("Timer"));
    }

    [Fact]
    public void AtZeroWithoutAVideoTheTimeUpResultIsPaid()
    {
        Play(0, 3, consent: false);
        // One checkpoint, then 121 seconds, runs level 3's clock out; the checkpoint is paid at
        // once as 50 cash, and the tally later shows the full 02:00.
        Run("call GameManager btnEvents OKObjective", "enter CheckPoint1", "wait 121");
        Assert.Equal("TimeUpPanel", Panel);
        Assert.Equal(50f, PlayerPrefs.GetFloat("Cash"));
        Run("wait 10");
        Assert.Equal(new[] { "1", "50", "0", "50", "02:00" }, Result("TimeUp"));
    }

    [Fact]
    public void AtZeroLevelsTwoAndSixShowTheirPanelUnpaid()
    {
        Play(0, 6, consent: false);
        Run("call GameManager btnEvents OKObjective", "wait 151");
        Assert.Equal("SpecialLevelPanel", Panel);
        Assert.Equal(0f, PlayerPrefs.GetFloat("Cash"));
    }

    [Fact]
    public void EachCheckpointShowsTheNextAndTheCountAndTheLastCompletesTheLevel()
    {
        Play(2, 0);
        Assert.Equal("0 / 4", TextOf("CheckPointCount"));
        Assert.Equal(new[] { true, false, false, false }, CheckPointsActive);
        Run("call GameManager btnEvents OKObjective", "enter CheckPoint1");
        Assert.Equal("1 / 4", TextOf("CheckPointCount"));
        Assert.Equal(new[] { false, true, false, false }, CheckPointsActive);
        Run("enter CheckPoint2", "enter CheckPoint3");
        Assert.Equal("PlayPanel", Panel);
        Run("enter CheckPoint4");
        Assert.Equal("4 / 4", TextOf("CheckPointCount"));
        Assert.Equal("CompletePanel", Panel);
    }

    [Fact]
    public void ResetPutsTheVehicleAtTheLastPassedCheckpointOrTheFirst()
    {
        Play(0, 0);
        Run("call GameManager btnEvents OKObjective");
        Transform car = Object("Car").transform;
        car.position = new Vector3(7, 7, 7);
        Run("click ResetCar");
        Assert.Equal(Object("CheckPoint1").transform.position, car.position);
        Run("enter CheckPoint1", "enter CheckPoint2", "click ResetCar");
        Assert.Equal(Object("CheckPoint2").transform.position, car.position);
    }

    [Fact]
    public void AHazardWithoutAVideoFailsTheLevelAndPaysTheCheckpointsWithoutBonus()
    {
        Play(0, 3, consent: false);
        // Two checkpoints, ten seconds and then a hazard pay 100 cash, and the tally shows 00:11
        // with no bonus.
        Run("call GameManager btnEvents OKObjective", "enter CheckPoint1", "enter CheckPoint2", "wait 10", "enter Hazard3");
        Assert.Equal("FailPanel", Panel);
        Assert.Equal(100f, PlayerPrefs.GetFloat("Cash"));
        Run("wait 15");
        Assert.Equal(new[] { "2", "100", "0", "100", "00:11" }, Result("Fail"));
    }

    [Fact]
    public void ACompletedLevelShowsItsFramesThenTheCrownThenTheTally()
    {
        Play(0, 3);
        Run("call GameManager btnEvents OKObjective", "wait 30");
        Finish();
        // Half a second after the last checkpoint the second congratulation frame shows while the
        // crown is hidden and the total is empty. After 0.2 seconds more, the crown appears and
        // its parent's Animator runs.
        Run("wait 0.5");
        Assert.Equal("Congratulation2", Manager.congo.sprite.name);
        Assert.False(Manager.crown.gameObject.activeSelf);
        Assert.Equal("", TextOf("CompleteTotal"));
        Run("wait 0.2");
        Assert.True(Manager.crown.gameObject.activeSelf && Manager.crown.transform.parent.GetComponent<Animator>().enabled);
        Run("wait 25");
        // Four checkpoints at 50 each give 200, and a 1000 bonus brings the total to 1200; 30
        // seconds of play read as 00:31.
        Assert.Equal(new[] { "4", "200", "1000", "1200", "00:31" }, Result("Complete"));
    }

    [Theory]
    [InlineData(3, 3, "CompletePanel", 4)]
    [InlineData(3, 1, "CompletePanel", 3)]
    [InlineData(9, 9, "Level9Panel", 10)]
    [InlineData(2, 2, "SpecialLevelPanel", 3)]
    public void CompletingUnlocksTheNextLevelOnlyFromTheHighestAndOpensTheLevelsPanel(int highest, int level, string panel, int unlocked)
    {
        // 1Levels rises by one only when the finished level equals the highest unlocked one.
        // Finishing level 9 opens Level9Panel and level 2 opens SpecialLevelPanel instead of the
        // complete panel.
        PlayerPrefs.SetInt("1Levels", highest);
        Play(1, level);
        Run("call GameManager btnEvents OKObjective");
        Finish();
        Assert.Equal(panel, Panel);
        Assert.Equal(unlocked, PlayerPrefs.GetInt("1Levels"));
    }

    [Theory]
    [InlineData(0, 0, 1200, 31)]
    [InlineData(5000, 40, 5000, 31)]
    [InlineData(500, 20, 1200, 20)]
    public void TheResultAddsToTheCashAndKeepsTheBestCashAndTheBestTime(float bestCash, float bestTime, float savedCash, float savedTime)
    {
        // From 100 cash the 1200 result makes 1300. The best cash keeps the larger value, and the
        // best time keeps the smaller unless the old one is 0. The rows show this: 0 and 0 save
        // 1200 and 31, 5000 and 40 save 5000 and 31, 500 and 20 save 1200 and 20.
        PlayerPrefs.SetFloat("Cash", 100);
        PlayerPrefs.SetFloat("03LevelCash", bestCash);
        PlayerPrefs.SetFloat("03Timer", bestTime);
        Play(0, 3);
        Run("call GameManager btnEvents OKObjective", "wait 30");
        Finish();
        Assert.Equal(1300f, PlayerPrefs.GetFloat("Cash"));
        Assert.Equal((savedCash, savedTime), (PlayerPrefs.GetFloat("03LevelCash"), PlayerPrefs.GetFloat("03Timer")));
    }
}

public class ReviveTests : GameTest
{
    [Fact]
    public void AWatchedReviveVideoPutsTheVehicleAtItsCheckpointAndRestartsTheClock()
    {
        Play(0, 3);
        Run("call GameManager btnEvents OKObjective", "enter CheckPoint1", "enter CheckPoint2", "wait 5", "enter Hazard3",
            "call GameManager btnEvents RewardVideoShowRevive", "wait 2");
        Assert.Equal(("CrashRevivePanel", "01:54"), (Panel, TextOf("Timer")));
        Run("watch", "wait 2");
        Assert.Equal("PlayPanel", Panel);
        // A watched video puts the car on the last passed checkpoint with a yaw of 15 plus 90
        // degrees, compared through the quaternion's y to four places.
        Assert.Equal(Object("CheckPoint2").transform.position, Object("Car").transform.position);
        Assert.Equal(Quaternion.Euler(new Vector3(0, 15 + 90, 0)).y, Object("Car").transform.rotation.y, 4);
        Assert.Equal("01:51", TextOf("Timer"));
    }

    [Fact]
    public void AWatchedTimeUpVideoGivesTwoMoreMinutes()
    {
        Play(0, 0);
        // Level 0 runs out within 91 seconds; with the ad SDK started, the offer panel appears
        // instead of the time-up result.
        Run("call GameManager btnEvents OKObjective", "wait 91");
        Assert.Equal("TimeUpRevivePanel", Panel);
        Run("call GameManager btnEvents RewardVideoShowTimeUp", "watch", "wait 0.02");
        Assert.Equal("PlayPanel", Panel);
        Assert.Equal("01:59", TextOf("Timer"));
        Run("wait 10");
        Finish();
        // The saved time of 101 matches the 91 seconds before the video plus the 10 after it.
        Assert.Equal(101f, PlayerPrefs.GetFloat("00Timer"));
    }

    [Fact]
    public void AfterARestartOnlyTheNewLevelTakesTheReward()
    {
        Play(0, 3);
        Run("call GameManager btnEvents Restart", "wait 0.1", "call GameManager btnEvents OKObjective", "enter Hazard3",
            "call GameManager btnEvents RewardVideoShowRevive", "watch");
        Assert.Equal("PlayPanel", Panel);
    }

    [Theory]
    [InlineData("btnEvents CrossRevive", "FailPanel")]
    [InlineData("btnEvents CrossTimeUp", "TimeUpPanel")]
    [InlineData("revivePlayer", "PlayPanel")]
    [InlineData("timeReward", "PlayPanel")]
    public void TheOffersOtherButtonsOpenTheirPanels(string call, string panel)
    {
        Play(0, 3);
        // After a hazard, each call opens its panel without a video: the cross buttons show the
        // fail or time-up result, and the two direct rewards return to play.
        Run("call GameManager btnEvents OKObjective", "enter Hazard3", "call GameManager " + call);
        Assert.Equal(panel, Panel);
    }
}
