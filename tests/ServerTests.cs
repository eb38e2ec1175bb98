/*
 * Checks the features that talk to the game server, using GSServer seeded with scores and a
 * movable "today": the leaderboard layout, the new-record display and achievement, the anonymous
 * game over, and the daily power bonus. Scores are added or the date is moved before the scripted
 * steps, and the tests then read the leaderboard rows, game-over labels, reported progress and
 * power charges.
 */
using System;
using System.Linq;
using GameSparks.Api.Requests;
using GameSparks.Core;
using Xunit;

public class ServerTests : SceneTest
{
	static LeaderboardManager Board { get { return GameScene.leaderboard; } }

	static void GameOverWith(int score)
	{
		StartRun();
		Vars.SetInt("score", score);
		Game.player.GetComponent<HealthManager>().ReduceHealth(100);
		Do("wait 2");
	}

	[Fact]
	public void TheLeaderboardShowsTheTopTenOrTheTopFiveAndTheRowsAroundThePlayer()
	{
		// P1 to P12 score 1200 down to 100 in steps of 100 (1300 - i*100). Ann's 150 falls between
		// P11 (200) and P12 (100), so she ranks 12th.
		for (int i = 1; i <= 12; i++) {
			GSServer.AddScore("P" + i, 1300 - i * 100);
		}
		GSServer.AddScore("Ann", 150);
		Do("login Ann", "wait 10", "click Leaderboard", "wait 4");
		Assert.True(Shown("LeaderboardMenu"));
		Assert.Equal("12", Board.playerRank.text);
		Assert.Equal("150", Board.playerScore.text);
		// Outside the top ten, rows 1-5 hold the top five and rows 6-10 hold ranks 8 to 12, with
		// Ann last.
		Assert.Equal("P1", Board.line1Name.text);
		Assert.Equal("1200", Board.line1Score.text);
		Assert.Equal("P5", Board.line5Name.text);
		Assert.Equal("8", Board.line6Rank.text);
		Assert.Equal("P8", Board.line6Name.text);
		Assert.Equal("12", Board.line10Rank.text);
		Assert.Equal("Ann", Board.line10Name.text);

		// At 950 Ann sits between P3 (1000) and P4 (900), at rank 4. She is now inside the top
		// ten, so the plain top ten shows and row 10 is P9.
		GSServer.AddScore("Ann", 950);
		Do("click CloseLeaderboard", "click Leaderboard", "wait 4");
		Assert.Equal("4", Board.playerRank.text);
		Assert.Equal("950", Board.playerScore.text);
		Assert.Equal("Ann", Board.line4Name.text);
		Assert.Equal("P9", Board.line10Name.text);
		Assert.Equal("10", Board.line10Rank.text);

		// The rows come back from the manager's cache after a scene load.
		Do("click CloseLeaderboard", "click NewGame", "wait 1", "click Pause", "click MainMenu", "wait 0.1");
		Assert.Equal("4", Board.playerRank.text);
		Assert.Equal("Ann", Board.line4Name.text);
	}

	[Fact]
	public void AScoreOverTheBestShowsTheNewRecordAndReportsTheAchievementOneBelowDoesNot()
	{
		GSServer.AddScore("Bob", 1000);
		Do("login Ann");
		// 500 is below Bob's 1000, so there is no record label and no progress is reported for
		// Ann.
		GameOverWith(500);
		Assert.True(Game.finalScoreValue.activeSelf);
		Assert.False(Game.highScoreLabel.activeSelf);
		Assert.False(UnityEngine.Social.reportedProgress.ContainsKey("Ann"));

		GameOverWith(1500);
		Assert.True(Game.highScoreLabel.activeSelf);
		Assert.Equal("Ann", Game.highScorePlayer.GetComponent<UnityEngine.TextMesh>().text);
		UnityEngine.TextMesh record = Game.highScoreLabel.GetComponent<UnityEngine.TextMesh>();
		// Right after game over, the record label is still fading in. Two seconds later it is
		// fully opaque.
		Assert.InRange(record.color.a, 0.1f, 0.5f);
		Do("wait 2");
		Assert.Equal(1, record.color.a);
		Assert.Equal(100, UnityEngine.Social.reportedProgress["Ann"][GPGSIds.achievement_world_record]);
	}

	[Fact]
	public void AnAnonymousGameOverShowsTheFinalScoreAndSendsNothing()
	{
		GameOverWith(700);
		Assert.True(GameSparksManager.instance.anonymous);
		Assert.True(Game.finalScoreLabel.activeSelf);
		Assert.Equal("700", Game.finalScoreValue.GetComponent<UnityEngine.TextMesh>().text);
		// A fresh device login as another player reads the board. Zero entries shows the anonymous
		// 700 was never posted.
		new DeviceAuthenticationRequest().SetDisplayName("Bob").Send(response => { });
		// Starting at -1 makes the check fail if the response callback has not run by then.
		int entries = -1;
		new LeaderboardDataRequest().SetLeaderboardShortCode("SCORES").SetEntryCount(10).Send(response => entries = response.Data.Count());
		Assert.Equal(0, entries);
	}

	[Fact]
	public void TheDailyBonusChargesOnePowerOnceADay()
	{
		Do("login Ann", "wait 10", "click NewGame", "wait 0.5");
		// Exactly one of the three powers starts fully charged, and exactly one matching plane is
		// shown.
		Assert.Equal(1, new[] { "1", "2", "3" }.Count(key => Powers.powerCharge.GetFloat(key) == 1));
		UnityEngine.GameObject[] planes = { GameScene.daily.powerup1plane, GameScene.daily.powerup2plane, GameScene.daily.powerup3plane };
		Assert.Single(planes, plane => plane.activeSelf);

		// A second run on the same day gets no bonus: every charge is 0.
		Do("click Pause", "click MainMenu", "wait 10", "click NewGame", "wait 0.5");
		Assert.Equal(0, new[] { "1", "2", "3" }.Count(key => Powers.powerCharge.GetFloat(key) > 0));

		// Moving the server date one day forward makes the bonus available again.
		GSServer.today = GSServer.today.AddDays(1);
		Do("click Pause", "click MainMenu", "wait 10", "click NewGame", "wait 0.5");
		Assert.Equal(1, new[] { "1", "2", "3" }.Count(key => Powers.powerCharge.GetFloat(key) == 1));
	}
}
