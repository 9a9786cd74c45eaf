using System;
using UnityEngine;
using Xunit;

// The scripts keep scores and flags in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays each job of ../shared/jobs.md through the example host, as a key script would.
/// </summary>
public class JobTests
{
    const float GreenX = -2.052f, BlueX = 8.692f, SpawnY = 1.233f;

    // Puts back the statics a fresh game starts with, then opens the title, or a stage.
    static void NewGame(string stage = null)
    {
        ScoreTracker.score1 = ScoreTracker.score2 = 0;
        ScoreTracker.newMatch = false;
        AttackDetection1.p2Win = AttackDetection2.p1Win = false;
        CharacterControl.directionFacing = "Right";
        CharacterControl.hitstun = CharacterControl.airdodging = false;
        CharacterControl2.directionFacing = "Left";
        CharacterControl2.hitstun = CharacterControl2.airdodging = false;
        Game.Start();
        if (stage != null) {
            Play("1 Space", "click " + stage, "20");
        }
    }

    static void Play(params string[] lines)
    {
        foreach (string line in lines) {
            Game.Play(line);
        }
    }

    static bool Shown(string name) => GameObject.Find(name) != null;
    static Vector3 At(string name) => GameObject.Find(name).transform.position;
    static Rigidbody2D Body(string name) => GameObject.Find(name).GetComponent<Rigidbody2D>();

    // Plays the line, then frames with nothing held, and gives the highest y the fighter reached.
    static float Peak(string fighter, string line, int frames)
    {
        Play(line);
        float peak = At(fighter).y;
        for (int i = 0; i < frames; i++) {
            Play("1");
            peak = Math.Max(peak, At(fighter).y);
        }
        return peak;
    }

    [Fact]
    public void Menu_OpensStageSelect_GoesBack_AndQuits()
    {
        NewGame();
        Assert.True(Shown("Title Screen"));
        Assert.False(Shown("Stage Screen"));
        Play("1 Space");
        Assert.Equal("Menu", Engine.SceneName);
        Assert.True(Shown("Stage Screen"));
        Assert.False(Shown("Title Screen"));
        Play("click Back", "10");
        Assert.True(Shown("Title Screen"));
        Assert.False(Shown("Stage Screen"));
        Play("click Quit");
        Assert.True(Engine.Ended);
    }

    [Theory]
    [InlineData("Battlefield", "Error", 3.506752f)]
    [InlineData("Error", "Battlefield", 0.9537963f)]
    public void Match_LoadsBattleWithTheChosenStage(string stage, string other, float backgroundY)
    {
        NewGame(stage);
        Assert.Equal("Battle", Engine.SceneName);
        Assert.Equal(stage, MenuController.stage);
        Assert.True(Shown(stage));
        Assert.False(Shown(other));
        Assert.Equal(new Vector3(3.6905f, backgroundY, 0), At("Background"));
    }

    [Fact]
    public void Player1_RunsAt8_AndTurnsFreelyInsideTheDashWindow()
    {
        NewGame("Battlefield");
        Play("10 D");
        Assert.Equal(GreenX + 1.6f, At("GreenSlime").x, 2);
        Play("1 A", "1 A");
        Assert.False(CharacterControl.hitstun);
        Assert.Equal("Left", CharacterControl.directionFacing);
        Assert.Equal(-8f, Body("GreenSlime").velocity.x, 0.1);
    }

    [Fact]
    public void Player2_RunsJumpsAirDodgesAndDropsOnTheArrowsAndKeypad()
    {
        NewGame("Battlefield");
        Play("10 LeftArrow");
        Assert.Equal(BlueX - 1.6f, At("BlueSlime").x, 2);
        // A full jump lands on the platform over x 5.2 to 9.2 (top 2.6), and DownArrow drops through.
        Play("6 Keypad0", "60");
        Assert.Equal(3.2f, At("BlueSlime").y, 2);
        // Falling through it is airborne, not standing on it.
        Play("1 DownArrow", "5");
        Assert.False(CharacterControl2.isGrounded);
        Play("55");
        Assert.Equal(SpawnY, At("BlueSlime").y, 2);
        // Dodging before the rise reaches the platform, whose inside counts as ground.
        Play("6 Keypad0", "1", "2 Keypad8 RightArrow");
        Assert.True(CharacterControl2.airdodging);
        Assert.Equal(10f, Body("BlueSlime").velocity.x, 1);
    }

    [Theory]
    [InlineData("GreenSlime", "BlueSlime", "D", "I", 1)]
    [InlineData("BlueSlime", "GreenSlime", "LeftArrow", "Keypad9", 2)]
    public void Attack_ShowsTheBoxAhead_AndAHitScoresHidesAndRespawns(string attacker, string loser, string run, string attack, int player)
    {
        NewGame("Battlefield");
        Play($"57 {run}", $"1 {run} {attack}");
        // The box sits about 0.5 ahead of the side faced, for 0.1 s.
        Assert.Equal(0.5f, (At(attacker + " Attack").x - At(attacker).x) * (player == 1 ? 1 : -1), 1);
        Play("1");
        Assert.Equal(player == 1 ? 1 : 0, ScoreTracker.score1);
        Assert.Equal(player == 2 ? 1 : 0, ScoreTracker.score2);
        Assert.False(GameObject.Find(loser).GetComponent<SpriteRenderer>().enabled);
        Play("5");
        Assert.False(Shown(attacker + " Attack"));
        // All input stops: a jump press does nothing.
        Play("10 Space Keypad0");
        Assert.Equal(SpawnY, At(attacker).y, 2);
        Play("60");
        Assert.True(GameObject.Find(loser).GetComponent<SpriteRenderer>().enabled);
        // Both are back at their spawn points, the one still sliding from its run not far off.
        Assert.InRange(At("GreenSlime").x, GreenX - 0.2f, GreenX + 0.2f);
        Assert.InRange(At("BlueSlime").x, BlueX - 0.2f, BlueX + 0.2f);
        Assert.Equal(1, ScoreTracker.score1 + ScoreTracker.score2);
    }

    [Theory]
    [InlineData("GreenSlime", "A", 2)]
    [InlineData("BlueSlime", "RightArrow", 1)]
    public void FallingOntoTheBlastzone_ScoresOncePerFall(string faller, string run, int player)
    {
        NewGame("Battlefield");
        Play($"40 {run}", "40");
        Assert.Equal(-9.4f, At(faller).y, 2);
        Assert.Equal(player == 1 ? 1 : 0, ScoreTracker.score1);
        Assert.Equal(player == 2 ? 1 : 0, ScoreTracker.score2);
        Assert.False(GameObject.Find(faller).GetComponent<SpriteRenderer>().enabled);
        Play("100");
        Assert.Equal(SpawnY, At(faller).y, 2);
        Assert.Equal(1, ScoreTracker.score1 + ScoreTracker.score2);
    }

    [Fact]
    public void ScoreMarkers_ShowAsEachScoreReaches1_2And3()
    {
        NewGame("Battlefield");
        for (int score = 0; score <= 3; score++) {
            for (int marker = 1; marker <= 3; marker++) {
                Assert.Equal(marker <= score, Shown("Green Marker " + marker));
                Assert.Equal(marker <= score - 1, Shown("Blue Marker " + marker));
            }
            ScoreTracker.UpdateScore(1);
            if (score > 0) {
                ScoreTracker.UpdateScore(2);
            }
            Play("1");
        }
    }

    [Fact]
    public void MatchEnd_ShowsTheBanner_ResetsScores_OpensStageSelect_AndBackKeepsTheTitle()
    {
        NewGame("Error");
        ScoreTracker.UpdateScore(2);
        ScoreTracker.UpdateScore(2);
        ScoreTracker.UpdateScore(2);
        Play("1");
        Assert.True(Shown("Blue Wins"));
        Assert.False(Shown("Green Wins"));
        Play("70");
        Assert.Equal("Battle", Engine.SceneName);
        Assert.True(Shown("Blue Wins"));
        Play("10");
        Assert.Equal("Menu", Engine.SceneName);
        Assert.True(Shown("Stage Screen"));
        Assert.Equal(0, ScoreTracker.score1 + ScoreTracker.score2);
        Play("click Back", "10");
        Assert.True(Shown("Title Screen"));
        Assert.False(Shown("Stage Screen"));
    }

    [Fact]
    public void Camera_FollowsTheMidpoint_AndZoomsOutOnlyPastAnOffsetOf6()
    {
        NewGame("Battlefield");
        // Spawned 10.744 apart: offset 1 + 10.744 / 2 = 6.372, size offset / 2 + 3.
        Assert.Equal(6.186f, GameObject.Find("Main Camera").GetComponent<Camera>().orthographicSize, 2);
        // Once player 1 has run up and slid to a stop, they are close.
        Play("20 D", "150");
        float midX = (At("GreenSlime").x + BlueX) / 2;
        Assert.Equal(midX, At("Main Camera").x, 2);
        Assert.Equal(6f, GameObject.Find("Main Camera").GetComponent<Camera>().orthographicSize);
    }

    // Player 1's box is out after a frame's Update, player 2's in a FixedUpdate: with no frame
    // between, both touch in the same physics step; with one, player 2 hits during player 1's win.
    [Theory]
    [InlineData("1 I", "")]
    [InlineData("1 I", "1")]
    public void Trade_ScoresOnce(string attack, string wait)
    {
        NewGame("Battlefield");
        Play("58 D", attack, wait, "1 Keypad9", "10");
        Assert.Equal(1, ScoreTracker.score1 + ScoreTracker.score2);
    }

    // Knocked out as it runs off the ledge, a fighter lands on the blastzone during its pause: the
    // hit and the fall are one exchange.
    [Theory]
    [InlineData("Space", "A", "LeftArrow", "I", 1)]
    [InlineData("Keypad0", "RightArrow", "D", "Keypad9", 2)]
    public void HitAsItRunsOffTheLedge_ScoresOnce(string jump, string toLedge, string run, string attack, int player)
    {
        NewGame("Battlefield");
        // The attacker hops to its ledge and lands there facing out; the other runs past it.
        Play($"6 {jump}", $"17 {toLedge}", "60", $"90 {run}", $"1 {run} {attack}", "80");
        Assert.Equal(player == 1 ? 1 : 0, ScoreTracker.score1);
        Assert.Equal(player == 2 ? 1 : 0, ScoreTracker.score2);
    }

    [Fact]
    public void UpdateScore_IgnoresValuesOtherThan1And2()
    {
        NewGame();
        ScoreTracker.UpdateScore(0);
        ScoreTracker.UpdateScore(3);
        Assert.Equal(0, ScoreTracker.score1 + ScoreTracker.score2);
    }

    [Fact]
    public void Jump_ReleasedInTheSquatIsAShortHop_HeldIsAFullJump()
    {
        // The Error stage has no platforms to land on; its fighters stand at y 0.94.
        NewGame("Error");
        Assert.Equal(0.94f, At("GreenSlime").y, 2);
        float shortHop = Peak("GreenSlime", "1 Space", 60) - 0.94f;
        float fullJump = Peak("GreenSlime", "6 Space", 60) - 0.94f;
        // Rising at gravity scale 2: 6.5 reaches about 1.05, 10 about 2.5.
        Assert.InRange(shortHop, 0.9f, 1.2f);
        Assert.InRange(fullJump, 2.3f, 2.7f);
    }

    [Fact]
    public void AirJumps_Give7_UpToMaxJumps()
    {
        NewGame("Error");
        Play("6 Space", "10");
        for (int jump = 1; jump <= 3; jump++) {
            Play("1 Space", "1");
            // The ground jump is the first of maxJumps 3: two air jumps, then none.
            if (jump < 3) {
                Assert.InRange(Body("GreenSlime").velocity.y, 6.4f, 7f);
            } else {
                Assert.True(Body("GreenSlime").velocity.y < 6);
            }
            Play("5");
        }
    }

    [Fact]
    public void AirDodge_OncePerAirtime_ThenFreeFall_AndLandingInItWavedashes()
    {
        NewGame("Error");
        Play("6 Space", "10", "2 U D");
        Assert.True(CharacterControl.airdodging);
        Assert.Equal(10f, Body("GreenSlime").velocity.x, 1);
        Play("40");
        Assert.False(CharacterControl.airdodging);
        // Free fall: neither a second dodge nor an air jump.
        Play("2 U W", "1 Space", "1");
        Assert.False(CharacterControl.airdodging);
        Assert.True(Body("GreenSlime").velocity.y < 0);

        Play("60", "6 Space", "5", "2 U S A");
        float slide = 0;
        for (int i = 0; i < 30; i++) {
            Play("1");
            slide = Math.Min(slide, Body("GreenSlime").velocity.x);
        }
        Assert.Equal(-13f, slide, 1);
        Assert.True(CharacterControl.hitstun);
    }

    [Fact]
    public void LateReversal_SkidsBackAt10_AndLocksInputFor20Steps()
    {
        NewGame("Battlefield");
        Play("25 D", "1 A");
        Assert.True(CharacterControl.hitstun);
        Assert.Equal("Left", CharacterControl.directionFacing);
        Assert.InRange(Body("GreenSlime").velocity.x, 9.5f, 10f);
        Play("15 A");
        Assert.True(CharacterControl.hitstun);
        Assert.True(Body("GreenSlime").velocity.x > 0);
        Play("10 A");
        Assert.False(CharacterControl.hitstun);
        Assert.Equal(-8f, Body("GreenSlime").velocity.x, 0.1);
    }

    [Fact]
    public void DownDropsThroughAPlatform_ButNotTheGround()
    {
        NewGame("Battlefield");
        // A full jump lands on the platform over x -2.5 to 1.5 (top 2.6).
        Play("6 Space", "60");
        Assert.Equal(3.2f, At("GreenSlime").y, 2);
        // Falling through it is airborne, not standing on it.
        Play("1 S", "5");
        Assert.False(CharacterControl.isGrounded);
        Play("55");
        Assert.Equal(SpawnY, At("GreenSlime").y, 2);
        Play("1 S", "60");
        Assert.Equal(SpawnY, At("GreenSlime").y, 2);
    }
}
