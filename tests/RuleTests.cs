using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using STATE = JHGameManager.GAMESTATE;

/// <summary>The rules under the jobs: limits and their edges, refusals, what a mode or a file must leave alone.</summary>
public class RuleTests : GameTest
{
    private static AudioSource[] Sources { get { return S.AudioManager.GetComponentsInChildren<AudioSource>(); } }

    private static void Place(float x, float y, float vx = 0, float vy = 0)
    {
        S.Player.transform.position = new Vector3(x, y, 0);
        S.Player.MyRigidbody.velocity = new Vector2(vx, vy);
    }

    private static Sprite SkinSprite(JHSkinManager.SKIN skin) { return S.SkinManager.GetSkinAsset(skin).skin_sprite; }

    // Each case starts clear of any surface; the contact speed is the velocity after that many steps of gravity.
    [Theory]
    [InlineData(0, 1.5f, 0, -11.2f, false)] // lands at 11.8 along the normal: a crack
    [InlineData(0, 1.5f, 0, -11.6f, true)]  // lands at 12.2: breaks
    [InlineData(-18.5f, 5, -6, 15, false)]  // hits the left wall at 15.3, but at 6 along its normal
    public void CrashSpeedCountsAlongTheContactNormal(float x, float y, float vx, float vy, bool breaks)
    {
        Assert.True(Host.Click("Play"));
        foreach (AudioSource s in Sources) s.played.Clear();
        Place(x, y, vx, vy);
        Host.Run(0.2f);

        string[] sounds = Sources.SelectMany(s => s.played).ToArray();
        Assert.Equal(!breaks, sounds.Any(s => s.StartsWith("crack")));
        Assert.Equal(breaks, sounds.Contains("die"));
        Assert.Equal(breaks ? STATE.DEAD : STATE.PLAYING, State);
        Assert.Equal(breaks, S.Player == null);
    }

    [Fact]
    public void CheckpointVideoPromptBelowTheCostAndAFreeMoveAtIt()
    {
        // On Step2 before the run: the tutorial is skipped, the power button shows; 5 points, cost 6.
        Place(13, 6);
        Host.Run(0.2f);
        Assert.True(Host.Click("Play"));
        Host.Run(0.2f);
        Assert.Equal(5, S.PointsManager.Points);
        Vector3 first = S.GameManager.PlayerSpawnPos.position;

        Assert.True(Host.Click("PowerButton"));
        Assert.True(UI("WatchVideoPanel").activeSelf);
        Assert.Equal(STATE.UI, State);
        Assert.True(Host.Click("VideoClose"));
        Assert.False(UI("WatchVideoPanel").activeSelf);
        Assert.Equal(STATE.PLAYING, State);
        Assert.Equal(first, S.GameManager.PlayerSpawnPos.position);
        Assert.Equal(6, S.PointsManager.HeightCost);

        // A best of 6 this run, exactly the cost, then at rest on Step2.
        Place(13, 7);
        Host.Run(2);
        Assert.Equal(6, S.PointsManager.Points);
        Assert.True(Host.Click("PowerButton"));
        Assert.False(UI("WatchVideoPanel").activeSelf);
        Assert.Equal(S.Player.transform.position, S.GameManager.PlayerSpawnPos.position);
        Assert.Equal(6, S.GameManager.PlayerSpawnPos.position.y, 2);
        Assert.Equal(12, S.PointsManager.HeightCost);
    }

    private static void Rise(float height, params string[] reached)
    {
        Place(0, 1 + height);
        Host.Frame();
        Assert.Equal(height, S.PointsManager.RecordPoints);
        Assert.Equal(reached.Select(h => "ACHIEVEMENT_" + h + "_POINTS_ID"), PlayGamesPlatform.Instance.achievements.Keys.OrderBy(k => k.Length));
    }

    [Fact]
    public void HeightAchievementsPassSeveralThresholdsInOneRiseAndWaitAtTheFirstUnmet()
    {
        Assert.True(Host.Click("Play"));
        Rise(120, "50", "100");

        Start();
        Assert.True(Host.Click("Play"));
        Rise(60, "50");
        Rise(120, "50", "100");

        // The first asset still achieved from an earlier session is passed over.
        Start();
        JHAchievementAsset[] assets = (JHAchievementAsset[])typeof(JHPlayServices).GetField("achievements_array", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(S.PlayServices);
        GameScene.Set(assets[0], "achieved", true);
        Assert.True(Host.Click("Play"));
        Rise(120, "100");
    }

    [Fact]
    public void ANormalRiseLeavesTheHardModeRecord()
    {
        S.PointsManager.RecordPoints = 30;
        S.PointsManager.HcRecordPoints = 11;
        Assert.True(Host.Click("Mode"));
        Assert.Equal("11", scene.RecordPoints.text);
        Assert.True(Host.Click("Mode"));
        Assert.Equal("30", scene.RecordPoints.text);

        Assert.True(Host.Click("Play"));
        Place(0, 42);
        Host.Frame();
        Assert.Equal(41, S.PointsManager.RecordPoints);
        Assert.Equal(11, S.PointsManager.HcRecordPoints);
        Assert.Equal("41", scene.RecordPoints.text);
    }

    [Theory]
    [InlineData(100, false)]
    [InlineData(101, true)]
    public void RateButtonNeedsARecordAbove100(float record, bool shows)
    {
        S.PointsManager.RecordPoints = record;
        Host.Quit();
        Start();
        Assert.Equal(shows, UI("Rate").activeSelf);
    }

    [Fact]
    public void SaveWritesEveryFieldAndAMalformedFileLoadsNothing()
    {
        // A checkpoint on Step3, where a player can buy one.
        scene.SpawnPoint.transform.position = new Vector3(25, 9, 0);
        S.SkinManager.CurrentSkinAsset = S.SkinManager.GetSkinAsset(JHSkinManager.SKIN.RED);
        S.PointsManager.RecordPoints = 45;
        S.PointsManager.HcRecordPoints = 12;
        S.PointsManager.LastHeightBought = 25;
        S.PointsManager.HeightCost = 45;
        S.SaveManager.AddSharedSkin(JHSkinManager.SKIN.CHICKEN);
        S.PointsManager.AppRated = true;
        Host.Quit();

        string file = Path.Combine(save_dir, "jhp.dat");
        JsonElement d = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
        Assert.Equal(new float[] { 25, 9, 0, 45, 12, 45, 25 },
            new[] { "position_x", "position_y", "position_z", "record_score", "hc_record_score", "checkpoint_refresh", "last_checkpoint_bought" }
            .Select(f => d.GetProperty(f).GetSingle()));
        Assert.Equal((int)JHSkinManager.SKIN.RED, d.GetProperty("my_skin").GetInt32());
        Assert.Equal(new[] { (int)JHSkinManager.SKIN.CHICKEN }, d.GetProperty("skins_shared").EnumerateArray().Select(e => e.GetInt32()));
        Assert.True(d.GetProperty("app_rated").GetBoolean());

        // The piece appears on Step3 before any run.
        Start();
        Assert.Equal(new Vector3(25, 9, 0), S.Player.transform.position);

        // Cut off in the middle: no field of it is taken, and OnLoaded stays silent.
        File.WriteAllText(file, "{\"record_score\": 150, \"app_rated\": fa");
        bool loaded = false;
        S.SaveManager.OnLoaded.AddListener(() => loaded = true);
        S.SaveManager.Load();
        Assert.False(loaded);
        Assert.Equal(45, S.PointsManager.RecordPoints);
        Assert.True(S.PointsManager.AppRated);
    }

    [Fact]
    public void RecordSkinLockedBelowItsPriceAndShareSkinRememberedThroughTheSave()
    {
        S.PointsManager.RecordPoints = 29;
        Assert.True(Host.Click("Store"));
        Assert.True(UI("lock_image", "Skin_RED").activeSelf);
        Assert.False(Host.Click("Skin_RED"));

        // Sharing unlocks and chooses it; another skin is chosen after.
        Assert.True(UI("share_image", "Skin_CHICKEN").activeSelf);
        Assert.True(Host.Click("Skin_CHICKEN"));
        Assert.Equal(SkinSprite(JHSkinManager.SKIN.CHICKEN), S.Player.GetComponent<SpriteRenderer>().sprite);
        Assert.True(Host.Click("Skin_DEFAULT"));
        Assert.True(Host.Click("StoreClose"));

        Host.Quit();
        Start();
        Assert.Equal(SkinSprite(JHSkinManager.SKIN.DEFAULT), S.Player.GetComponent<SpriteRenderer>().sprite);
        Assert.True(Host.Click("Store"));
        Assert.False(UI("share_image", "Skin_CHICKEN").activeSelf);
    }

    [Fact]
    public void InterstitialsAreSpacedAndPlayWaitsForOne()
    {
        // A declined no-ads purchase leaves them on.
        Assert.True(Host.Click("NoAds"));
        Host.Run(120);
        Assert.True(Host.Click("Play"));
        Place(-8, 3);
        Host.Run(0.5f);
        Assert.Equal(STATE.DEAD, State);
        Assert.True(S.AdManager.ShowingInterstitialAd);
        // Back in the menu while the ad still shows: Play starts no run.
        Host.Run(1.1f);
        Assert.True(Host.Click("Play"));
        Assert.Equal(STATE.MENU, State);

        // A second death within time_between_ads (120 s) of the first: none.
        Host.Run(2);
        Assert.False(S.AdManager.ShowingInterstitialAd);
        Assert.True(Host.Click("Play"));
        Place(-14, 3, 0, -20);
        Host.Run(0.5f);
        Assert.Equal(STATE.DEAD, State);
        Assert.False(S.AdManager.ShowingInterstitialAd);
    }

    [Fact]
    public void ARespawnUnderTheOpenStoreLeavesTheMenuToReturnTo()
    {
        scene.SpawnPoint.transform.position = new Vector3(25, 9, 0);
        Assert.True(Host.Click("Play"));
        Place(-8, 3);
        Host.Run(0.5f);
        Assert.Equal(STATE.DEAD, State);
        Assert.True(Host.Click("Store"));
        Host.Run(1);
        Assert.Equal(new Vector3(25, 9, 0), S.Player.transform.position);
        Assert.True(Host.Click("StoreClose"));
        Assert.Equal(STATE.MENU, State);

        // The mode switch moves the resting piece, so a hard-mode run starts from the first spawn point.
        Assert.True(Host.Click("Mode"));
        Assert.True(Host.Click("Play"));
        Assert.Equal(new Vector3(0, 1, 0), S.Player.transform.position);
    }
}
