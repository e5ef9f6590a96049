// Each job of the game, played through the example's scene with typed lines.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    // Twenty-five bricks spawned and landed: the round is over.
    private static readonly string over="enter\nstart\nwait 55"+string.Concat(Enumerable.Repeat("\nland\nwait 110",25));

    // Runs the example on these lines; gives back the screen it printed first and after each line.
    private static string[] Play(params string[] lines)
    {
        StringWriter output=new StringWriter();
        Example.Run(new StringReader(string.Join("\n",lines)),output);
        // The first line is the screen before any input, so s[k] is the screen after the k-th
        // typed line; the empty piece after the last newline is dropped.
        return output.ToString().Split('\n',StringSplitOptions.RemoveEmptyEntries);
    }

    private static string Counts(string screen)
    {
        // Throws when the screen has no stacked part, since IndexOf then gives -1.
        return screen.Substring(screen.IndexOf("stacked"));
    }

    [Fact]
    public void EnterAndPrivacyScreens()
    {
        Assert.Equal(new[]{"enter home","enter privacy home","enter home","home","no privacy button on this screen"},Play("privacy","close","enter","privacy"));
    }

    [Fact]
    public void StartMakesARound()
    {
        Assert.StartsWith("game | 砖块：25 当前：0m",Play("enter","start")[2]);
        // The scene outlives Run through the stub's static roots, so these searches see the round
        // just played.
        Assert.Equal(35,GameObject.FindGameObjectsWithTag("HeightMonitor").Length);
        Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
    }

    [Fact]
    public void SpawnsAfterASecondThenOnlyAfterStackingAndTwoSeconds()
    {
        // At .02 seconds a step, 45 steps are 0.9 seconds and 55 are 1.1; after land, 11 and 81
        // steps show nothing new, and 111 show one falling brick.
        string[] s=Play("enter","start","wait 45","wait 10","land","wait 10","wait 70","wait 30","wait 150");
        Assert.Equal(new[]{"stacked 0, falling 0","stacked 0, falling 1","stacked 1, falling 0","stacked 1, falling 0","stacked 1, falling 1","stacked 1, falling 1"},new[]{s[3],s[4],s[6],s[7],s[8],s[9]}.Select(Counts));
    }

    [Fact]
    public void HoldingMovesThePlayerWithinBounds()
    {
        string[] s=Play("enter","start","right 100","left 20");
        Assert.Contains("| x 1.35 ",s[3]);
        Assert.Contains("| x 0.35 ",s[4]);
    }

    [Fact]
    public void LandedBrickJoinsTheTowerAfterAFifthOfASecond()
    {
        // The contact comes after land's own step, so wait 9 leaves the brick 9 steps past it and
        // still falling, and wait 1 makes the 10 steps of a fifth of a second.
        string[] s=Play("enter","start","wait 55","land","wait 9","wait 1");
        Assert.Equal("stacked 0, falling 1",Counts(s[5]));
        Assert.Equal("stacked 1, falling 0",Counts(s[6]));
        Transform brick=GameObject.FindGameObjectWithTag("Player").transform.GetChild(0).GetChild(0);
        Assert.Equal("Player",brick.tag);
        Assert.NotNull(brick.GetComponent<BrickControl>());
    }

    [Fact]
    public void HeightRisesOnlyAndBestIsKept()
    {
        // PlayerPrefs persists in a file across runs and tests, so the best is reset first; the
        // second Play is a new Example that still reads the kept 3.
        PlayerPrefs.SetInt("bestheight",0);
        string[] s=Play("enter","start","reach 3","reach 2");
        Assert.Contains("当前：3m 最高：3m",s[3]);
        Assert.Equal(s[3],s[4]);
        Assert.Contains("当前：0m 最高：3m",Play("enter","start")[2]);
    }

    [Fact]
    public void PauseSleepsBricksAndStopsSpawning()
    {
        // s[7] comes after 200 steps while paused, s[9] after 100 steps once resumed, s[12] after
        // a land and 20 steps paused again, and s[15] after a land and 10 steps resumed.
        string[] s=Play("enter","start","wait 55","land","wait 10","pause","wait 200","pause","wait 100","pause","land","wait 20","pause","land","wait 10");
        Assert.StartsWith("game suspend",s[6]);
        Assert.Equal(new[]{"stacked 1, falling 0","stacked 1, falling 1","stacked 1, falling 1","stacked 2, falling 0"},new[]{s[7],s[9],s[12],s[15]}.Select(Counts));
    }

    [Fact]
    public void QuitEndsTheLoop()
    {
        // Only the first screen and quit's reply print; start is never read.
        Assert.Equal(2,Play("quit","start").Length);
    }

    [Fact]
    public void BadLinesAreToldAndTheLoopGoesOn()
    {
        string[] s=Play("fly","wait x","enter");
        Assert.StartsWith("unknown: fly",s[1]);
        Assert.Equal("wait takes a number of steps",s[2]);
        Assert.Equal("home",s[3]);
    }

    [Fact]
    public void TargetRaisesTheLevelOncePerContactUpToThree()
    {
        // s[3] and s[4] follow two target lines in a row, and the second changes nothing.
        string[] s=Play("enter","start","target","target","wait 55","target","land","wait 110","target");
        Assert.Contains("scale 0.6",s[3]);
        Assert.Equal(s[3],s[4]);
        Assert.Contains("砖块：44",s[5]);
        Assert.Contains("scale 0.5",s[6]);
        Assert.Contains("砖块：53",s[8]);
        Assert.Equal(s[8],s[9]);
        Assert.Equal(.5f,GameObject.FindGameObjectWithTag("Brick").transform.localScale.x);
    }

    [Fact]
    public void GameOverWhenTheLastBrickStacks()
    {
        string last=Play(over).Last();
        Assert.StartsWith("game gameover",last);
        Assert.Contains("stacked 25, falling 0 | height 0, best ",last);
    }

    [Fact]
    public void AgainClearsTheTowerAndStartsANewRound()
    {
        // After again, 110 steps give one falling brick over an empty tower.
        string[] s=Play(over,"again","wait 110");
        Assert.StartsWith("game | 砖块：24 当前：0m",s.Last());
        Assert.EndsWith("stacked 0, falling 1",s.Last());
        Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
        Assert.Equal(35,GameObject.FindGameObjectsWithTag("HeightMonitor").Length);
    }

    [Fact]
    public void BackHomeStaysHome()
    {
        string[] s=Play(over,"home","wait 5");
        Assert.Equal(new[]{"home","home"},s.Skip(s.Length-2));
    }
}
