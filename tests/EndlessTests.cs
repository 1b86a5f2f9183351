using static Phone;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The endless modes, played from their menus. The device's random numbers are seeded so each game runs the same way
// (and as long) every time; the machine is never turned, so it is overrun within a minute or two of play.
public class EndlessTests
{
	static readonly Vector3 Centre = new Vector3(-20, 0, 45);


	static float Dist(Ball ball)
	{
		Vector3 p = ball.transform.position;
		return (float)Math.Sqrt((p.x - Centre.x) * (p.x - Centre.x) + (p.z - Centre.z) * (p.z - Centre.z));
	}

	// Taps a mode's button on the screen shown, then Embark once the play screen is up.
	static void Start(string button)
	{
		Host.Click(button);
		Phone.Wait(1);
		Assert.Equal("MainGameplayScene", Engine.sceneName);
		Host.Click("EmbarkButton");
	}

	// Plays on, untouched, until the end menu shows; calls watch after each frame. Returns the seconds played.
	static float PlayToEnd(float maxSeconds, Action watch)
	{
		for (int frame = 0; frame < maxSeconds * 60 && !Shown("RestartButton"); frame++)
		{
			Engine.Step();
			if (watch != null) watch();
		}
		Assert.Empty(Engine.errors);
		Assert.True(Shown("RestartButton"), "no end menu after " + maxSeconds + " s");
		return float.Parse(Text("Seconds").Replace(" seconds", ""));
	}

	static KeyValuePair<string, int> Sent(string board, int value) { return new KeyValuePair<string, int>(board, value); }

	// A free group of balls of one colour side by side, and the balls a group holds.
	static BallGroup Row(BallType colour, int count)
	{
		BallGroup group = new BallGroup(1, 1, Manager());
		for (int x = 0; x < count; x++) group.AddBall(Manager().GetNewBall(colour), x, 0);
		return group;
	}

	static IEnumerable<Ball> BallsOf(BallGroup group) { return group.GetBalls().Cast<Ball>().Where(b => b != null); }

	// Job 9: Extreme.
	[Fact]
	public void ExtremeBallsComeFasterAndScoreTheEndKeepsShowsAndSendsTheRecordsAndMinuteAchievements()
	{
		Phone.Fresh("InfiniteModeScreen");
		UnityEngine.Random.seed = 5;
		OpenFeintFacade.loggedIn = true;
		Phone.Wait(0.5f);
		// Points the title screen's attract game scored before the player left it.
		BallManager.score = 60;
		Start("ExtremeButton");
		Assert.Equal("Score: 0", Text("ScoreText"));

		// A new ball enters at the screen's left or right edge (2800 units out); note when each one comes.
		List<float> arrivals = new List<float>();
		HashSet<Ball> atEdge = new HashSet<Ball>();
		int bestScoreSeen = 0;
		float played = PlayToEnd(120, delegate
		{
			HashSet<Ball> now = new HashSet<Ball>(Balls().Where(b => Mathf.Abs(b.transform.position.x) == 2800));
			if (now.Any(b => !atEdge.Contains(b))) arrivals.Add(Time.timeSinceLevelLoad);
			atEdge = now;
			if (Shown("ScoreText") && Text("ScoreText").StartsWith("Score: "))
				bestScoreSeen = Math.Max(bestScoreSeen, int.Parse(Text("ScoreText").Substring(7)));
		});

		// They keep coming, each sooner after the last than the one before.
		Assert.True(arrivals.Count > 20);
		float firstGap = arrivals[2] - arrivals[1], lastGap = arrivals[arrivals.Count - 1] - arrivals[arrivals.Count - 2];
		Assert.True(lastGap < firstGap - 0.2f, "gaps " + firstGap + " then " + lastGap);
		Assert.True(bestScoreSeen > 0);

		// The end: the score (popping points plus a point a second) and both records, kept and sent (after the four
		// records sent once at launch).
		Assert.True(played >= 60 && played < 180, "played " + played);
		int score = int.Parse(Text("StarRating").Substring(7));
		Assert.Equal("Score: " + score, Text("StarRating"));
		Assert.True(score >= bestScoreSeen + (int)played);
		float best = PlayerPrefs.GetFloat("ExtremeTime");
		Assert.Equal(played, best, 2);
		Assert.Equal(score, PlayerPrefs.GetInt("ExtremeScore"));
		Assert.Equal("Best Time: " + best + "\nBest Score: " + score, Text("YourBest"));
		Assert.False(Shown("ScoreText"));
		Assert.Equal(new[] { Sent("743957", (int)(best * 100)), Sent("718837", score) }, OpenFeintFacade.scores.Skip(4));

		// Survived a minute but not three: the one-minute achievement only.
		Assert.Equal(new[] { (int)Achievements.Extreme1 }, OpenFeintFacade.achievements);
	}

	// Job 10: Cluster.
	[Fact]
	public void ClusterGroupsComeInTurningTheEndKeepsAndShowsTheRecordsAndTheBestTimesMinuteAchievements()
	{
		Phone.Fresh("InfiniteModeScreen");
		UnityEngine.Random.seed = 2;
		Phone.Wait(0.5f);
		Start("ClusterButton");

		// A group in flight (two or more balls side by side, well off the machine) turns as it comes in.
		Dictionary<Ball, Ball> partner = new Dictionary<Ball, Ball>();
		Dictionary<Ball, float> angle = new Dictionary<Ball, float>();
		Dictionary<Ball, float> firstDist = new Dictionary<Ball, float>();
		int turningAndComingIn = 0;
		float played = PlayToEnd(120, delegate
		{
			if (turningAndComingIn > 0) return;
			List<Ball> flying = Balls().Where(b => Dist(b) > 1700).ToList();
			foreach (Ball a in flying)
			{
				Ball b = flying.Where(x => x != a).OrderBy(x => (x.transform.position - a.transform.position).magnitude).FirstOrDefault();
				if (b == null || (b.transform.position - a.transform.position).magnitude > 260) continue;
				Vector3 d = b.transform.position - a.transform.position;
				float ang = Mathf.Atan2(d.z, d.x);
				Ball was;
				if (partner.TryGetValue(a, out was) && was == b)
				{
					if (Mathf.Abs(ang - angle[a]) > 0.001f && Dist(a) < firstDist[a] - 200) turningAndComingIn++;
				}
				else firstDist[a] = Dist(a);
				partner[a] = b;
				angle[a] = ang;
			}
		});
		Assert.True(turningAndComingIn > 0);

		int score = int.Parse(Text("StarRating").Substring(7));
		Assert.Equal(played, PlayerPrefs.GetFloat("ClusterTime"), 2);
		Assert.Equal(score, PlayerPrefs.GetInt("ClusterScore"));
		Assert.Equal("Best Time: " + PlayerPrefs.GetFloat("ClusterTime") + "\nBest Score: " + score, Text("YourBest"));
		Assert.Equal("", PlayerPrefs.GetString("NotLoggedAchievement"));

		// The minute achievements go by the best time kept: a device whose record is four minutes earns the three
		// and four minute ones when its next game ends, however short (kept until the player logs in).
		PlayerPrefs.SetFloat("ClusterTime", 240);
		Phone.Relaunch("InfiniteModeScreen");
		Phone.Wait(0.5f);
		Start("ClusterButton");
		PlayToEnd(120, null);
		Assert.Equal((int)Achievements.HotPotato3 + "A" + (int)Achievements.HotPotato4 + "A", PlayerPrefs.GetString("NotLoggedAchievement"));
		Assert.StartsWith("Best Time: 240\n", Text("YourBest"));
	}

	// Job 11: Matching (the menu's second mode button).
	[Fact]
	public void MatchingEndsWhenABallHitsWithoutPoppingAndKeepsAndShowsTheBestTime()
	{
		Phone.Fresh("InfiniteModeScreen");
		UnityEngine.Random.seed = 1;
		Phone.Wait(0.5f);
		Start("MatchingButton");
		int machine = Balls().Count(b => Dist(b) < 1550);
		float played = PlayToEnd(60, null);

		// Ended long before the machine could be overrun: one ball stuck to it, and nothing popped.
		Assert.True(played < 10, "played " + played);
		Assert.Equal(machine + 1, Balls().Count(b => Dist(b) < 1550));
		Assert.Equal(played, PlayerPrefs.GetFloat("RandomModeTime"), 2);
		Assert.Equal("Best Time: " + PlayerPrefs.GetFloat("RandomModeTime"), Text("StarRating"));
	}

	// A Matching pop clears every ball of the colour joined to the one hit, and leaves that one.
	[Fact]
	public void AMatchingPopClearsEveryJoinedBallOfTheColourButTheOneHit()
	{
		Phone.Fresh("InfiniteModeScreen");
		Phone.Wait(0.5f);
		Start("MatchingButton");
		BallGroup group = Row(BallType.Red, 4);
		group.SetPosition(new Vector2(0, 0));
		Ball hit = group.GetBalls()[0, 0];
		Assert.True(group.Pop(hit, BallType.Red));
		Assert.Equal(new[] { hit }, BallsOf(group));
	}

	// A turned group's balls stay put when it is recentred, and when it is turned to line up with a group it hits the
	// ball that touched joins that group at the point of contact.
	[Fact]
	public void ATurnedGroupsBallsStayPutWhenItIsRecentredOrLinedUpWithTheGroupItHits()
	{
		Phone.Fresh("InfiniteModeScreen");
		Phone.Wait(0.5f);
		Start("ClusterButton");
		BallGroup row = Row(BallType.Red, 3);
		row.SetRotation(1);
		List<Ball> balls = BallsOf(row).ToList();
		List<Vector3> was = balls.Select(b => b.transform.position).ToList();
		row.CalculateCenter();
		row.SetRotation(1);
		for (int i = 0; i < 3; i++) Assert.True((balls[i].transform.position - was[i]).magnitude < 0.1f, "moved " + i);

		BallGroup lone = Row(BallType.Blue, 1);
		lone.SetPosition(new Vector2(0, 0));
		BallGroup pair = Row(BallType.Green, 2);
		pair.SetRotation(0.5f);
		// Its second ball touches the lone ball from the left, at (-210, 0).
		pair.SetPosition(new Vector2(-210 - 240 * Mathf.Cos(0.5f), -240 * Mathf.Sin(0.5f)));
		CollisionData touch = lone.CheckCollision(pair);
		Assert.True(touch.didCollisionOccur);
		lone.Attach(pair, touch);
		Vector3 joined = BallsOf(lone).Where(b => b.GetColour() == BallType.Green).Select(b => b.transform.position)
			.OrderBy(p => new Vector2(p.x + 210, p.z).magnitude).First();
		Assert.Equal(new Vector3(-240, joined.y, 0), joined);
	}

	// Job 12: Casual (the pack screen's special modes).
	[Fact]
	public void CasualRebuildsAnOverrunMachineFromAPresetAndPlayGoesOn()
	{
		Phone.Fresh("PackSelectScreen");
		UnityEngine.Random.seed = 4;
		Phone.Wait(0.5f);
		Host.Click("SpecialModeButton");
		Phone.Wait(0.5f);
		Start("CasualButton");
		Assert.Equal(LevelType.Casual, LevelLoader.levelType);

		// The machine: the balls that stand still (it is never turned) within its reach. Rebuilt, it is suddenly a small
		// machine of a preset's size (7, 11 or 19 balls) where a frame or two before a big one reached far out.
		Dictionary<Ball, Vector3> last = new Dictionary<Ball, Vector3>();
		List<List<Ball>> recent = new List<List<Ball>>();
		float rebuiltAt = -1;
		for (int frame = 0; frame < 200 * 60 && rebuiltAt < 0; frame++)
		{
			Engine.Step();
			List<Ball> balls = Balls();
			List<Ball> still = balls.Where(b => last.ContainsKey(b) && last[b].Equals(b.transform.position) && Dist(b) < 1550).ToList();
			if (new[] { 7, 11, 19 }.Contains(still.Count) && still.Max(b => Dist(b)) < 700
				&& recent.Any(m => m.Count > 20 && m.Max(b => Dist(b)) > 1000))
				rebuiltAt = Time.timeSinceLevelLoad;
			recent.Add(still);
			if (recent.Count > 3) recent.RemoveAt(0);
			last = balls.ToDictionary(b => b, b => b.transform.position);
		}
		Assert.Empty(Engine.errors);
		Assert.True(rebuiltAt > 0, "no rebuilt machine");

		// Play goes on: no end menu, the clock runs on and balls keep coming to the new machine.
		float clock = float.Parse(Text("Seconds").Replace(" seconds", ""));
		bool newBall = false;
		for (int frame = 0; frame < 5 * 60; frame++)
		{
			Engine.Step();
			newBall |= Balls().Any(b => Mathf.Abs(b.transform.position.x) == 2800);
		}
		Assert.Empty(Engine.errors);
		Assert.False(Shown("RestartButton"));
		Assert.Equal(clock + 5, float.Parse(Text("Seconds").Replace(" seconds", "")), 1);
		Assert.True(newBall);
	}

	// Job 27: each endless mode keeps its own records, only beaten ones are replaced, and logged in they are sent to
	// that mode's boards (the stored ones once at launch, the new ones at each game's end).
	[Fact]
	public void EachEndlessModeKeepsItsOwnRecordsReplacesOnlyBeatenOnesAndSendsThem()
	{
		Phone.Fresh("InfiniteModeScreen");
		PlayerPrefs.SetFloat("ExtremeTime", 1000);
		PlayerPrefs.SetInt("ExtremeScore", 1);
		PlayerPrefs.SetFloat("ClusterTime", 1);
		PlayerPrefs.SetInt("ClusterScore", 100000);
		PlayerPrefs.SetFloat("RandomModeTime", 1000);
		UnityEngine.Random.seed = 3;
		OpenFeintFacade.loggedIn = true;
		Phone.Wait(0.5f);

		Start("ExtremeButton");
		PlayToEnd(120, null);
		int extremeScore = PlayerPrefs.GetInt("ExtremeScore");
		Assert.Equal("Score: " + extremeScore, Text("StarRating"));
		Assert.True(extremeScore > 1);
		Assert.Equal(1000, PlayerPrefs.GetFloat("ExtremeTime"));
		Assert.Equal("Best Time: 1000\nBest Score: " + extremeScore, Text("YourBest"));

		// Back to the endless menu by the end menu's Levels button, then Cluster.
		Host.Click("LevelSelectButton");
		Phone.Wait(1);
		Assert.Equal("InfiniteModeScreen", Engine.sceneName);
		Start("ClusterButton");
		float clusterTime = PlayToEnd(120, null);
		Assert.Equal(clusterTime, PlayerPrefs.GetFloat("ClusterTime"), 2);
		Assert.Equal(100000, PlayerPrefs.GetInt("ClusterScore"));
		Assert.Equal("Best Time: " + PlayerPrefs.GetFloat("ClusterTime") + "\nBest Score: 100000", Text("YourBest"));

		Host.Click("LevelSelectButton");
		Phone.Wait(1);
		Start("MatchingButton");
		PlayToEnd(60, null);
		Assert.Equal(1000, PlayerPrefs.GetFloat("RandomModeTime"));
		Assert.Equal("Best Time: 1000", Text("StarRating"));

		// Each mode's records stayed with it.
		Assert.Equal(1000, PlayerPrefs.GetFloat("ExtremeTime"));
		Assert.Equal(extremeScore, PlayerPrefs.GetInt("ExtremeScore"));
		Assert.Equal(new[] {
			Sent("743967", 100), Sent("743947", 100000), Sent("743957", 100000), Sent("718837", 1),
			Sent("743957", 100000), Sent("718837", extremeScore),
			Sent("743967", (int)(PlayerPrefs.GetFloat("ClusterTime") * 100)), Sent("743947", 100000),
			Sent("844446", 100000) }, OpenFeintFacade.scores);
	}
}
