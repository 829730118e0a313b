/*
 * Each test plays one job through the loaded scene, using input and time from Host, then checks
 * the result through Singleton's managers, scene objects and canvas objects found by name. Fling,
 * Source and Output wrap the common steps: a drag from the centre, picking the rise or the effect
 * audio source, and capturing what a click prints. Several tests call Host.Quit and then Start to
 * check what the save folder carries into the next session. Process-wide state such as Console.Out
 * and LANG is swapped only inside try/finally, so the next test sees it restored.
 */
using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Experimental.U2D;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>One test per job of ../shared/JOBS.md, each playing the job's main path through the example's scene.</summary>
public class JobTests : GameTest
{
    /// <summary>Presses on the screen's centre, drags by (dx, dy) pixels and releases.</summary>
    private static void Fling(float dx, float dy)
    {
        // Going by FlingThePiece, 50 pixels make one unit and the launch is the drag reversed, so
        // Fling(0, -200) launches upward and Fling(100, 0) launches to the left.
        Host.Press(400, 300);
        Host.Move(400 + dx, 300 + dy);
        Host.Release();
    }

    /// <summary>The managers' effect source, or the rise source (its clip is "rise").</summary>
    private static AudioSource Source(bool rise)
    {
        // The test is whether the clip is named rise, so Source(false) returns the first source
        // whose clip is null or named otherwise. Array.Find returns null when nothing matches, so
        // a caller's .pitch or .played would then throw.
        return Array.Find(S.AudioManager.GetComponentsInChildren<AudioSource>(), a => (a.clip != null && a.clip.name == "rise") == rise);
    }

    /// <summary>What a click prints (the stand-ins print shares, links and leaderboards).</summary>
    private static string Output(Func<bool> click)
    {
        // The writer is swapped only around the click, and finally puts the old one back even when
        // Assert.True throws. Without that, a failed click would leave every later test printing
        // into this StringWriter.
        TextWriter old = Console.Out;
        StringWriter text = new StringWriter();
        Console.SetOut(text);
        try { Assert.True(click()); }
        finally { Console.SetOut(old); }
        return text.ToString();
    }

    // ---- the jobs ----

    [Theory]
    [InlineData(null, "generic_title", "video")]
    [InlineData("es_ES.UTF-8", "generic_title", "vídeo")]
    [InlineData("zh_CN", "simp_chinese_title", "视频")]
    [InlineData("zh_TW", "traditional_chinese_title", "視頻")]
    public void StartAndMenu(string lang, string title, string video_text)
    {
        // LANG is read when the scene loads, which is why it is set before Start and restored in
        // finally. A null lang removes the variable; that first case expects the generic title and
        // English text.
        string old = Environment.GetEnvironmentVariable("LANG");
        Environment.SetEnvironmentVariable("LANG", lang);
        // This is a second load after the constructor's own, so the menu is rebuilt under the
        // chosen language.
        try { Start(); }
        finally { Environment.SetEnvironmentVariable("LANG", old); }

        Assert.Equal(JHGameManager.GAMESTATE.MENU, State);
        Assert.Equal(new Vector3(0, 1, 0), S.Player.transform.position);
        foreach (string button in new[] { "Play", "Leaderboard", "Share", "Mode", "Store" })
            Assert.True(UI(button).activeInHierarchy && UI(button).GetComponent<Button>().interactable, button);
        // GetComponentsInChildren includes Title's own transform, hence the skip. Every other
        // child must be active exactly when its name is the expected title, so one variant shows
        // and the rest are hidden.
        foreach (Transform t in UI("Title").transform.GetComponentsInChildren<Transform>(true))
            if (t.name != "Title") Assert.Equal(t.name == title, t.gameObject.activeSelf);
        Assert.Equal(video_text, UI("VideoText").GetComponent<Text>().text);
    }

    [Fact]
    public void Play()
    {
        // In MENU a fling must not move the piece.
        Fling(0, -200);
        Assert.Equal(Vector2.zero, S.Player.MyRigidbody.velocity);

        Assert.True(Host.Click("Play"));
        Assert.Equal(JHGameManager.GAMESTATE.PLAYING, State);
        foreach (string button in new[] { "Play", "Leaderboard", "Share", "Mode" })
            Assert.False(UI(button).activeInHierarchy, button);
        // 6 is the starting height cost; Checkpoint buys at it and sees it rise.
        Assert.Equal(6, S.PointsManager.HeightCost);
        Fling(0, -200);
        // The 200-pixel drag is 4 units at 50 pixels a unit. Reversed and scaled by 1.4, it gives
        // 5.6 upward.
        Assert.Equal(new Vector2(0, 5.6f), S.Player.MyRigidbody.velocity);
        Host.Run(0.3f);
        // Points count whole units above the start height of 1, as in LeaderboardsAndAchievements,
        // where y 60 gives 59. So "1" means the rise has passed y 2 but not y 3.
        Assert.Equal("1", scene.CurrentPoints.text);
    }

    [Fact]
    public void FlingThePiece()
    {
        // The && stops at the first click that finds no button, so all three clicks must succeed.
        // ParabolaDebug is set in the store before the preview checks below.
        Assert.True(Host.Click("Store") && Host.Click("ParabolaDebug") && Host.Click("StoreClose"));
        Host.Click("Play");
        Host.Press(400, 300);
        // Moving from (400, 300) to (0, 0) is a drag of (-400, -300) pixels, the (-8, -6) units
        // named below.
        Host.Move(0, 0);
        Assert.True(scene.AimLine.enabled);
        // The preview starts at the piece and rises along the launch.
        Assert.Equal(10, scene.Parabola.positionCount);
        Assert.True(scene.Parabola.GetPosition(1).y > 1);
        // Traced: the length of (-8, -6) is 10, so the cap of 8 scales it to (-6.4, -4.8).
        // Reversed this is (6.4, 4.8), and times 1.4 it is (8.96, 6.72). A drag of 10 is over 6,
        // so smoke is expected.
        Host.Release();
        // The drag (-8, -6) is capped at 8 units, reversed and scaled by 1.4; a drag over 6 makes smoke.
        Assert.Equal(new Vector2(8.96f, 6.72f), S.Player.MyRigidbody.velocity);
        Assert.Contains(S.Player.GetComponentsInChildren<ParticleSystem>(), p => p.name == "Smoke(Clone)");

        Host.Run(0.2f);
        float vy = S.Player.MyRigidbody.velocity.y;
        // A second fling while airborne must not lift the piece: the vertical speed has to end
        // below the value read 0.2 s into the flight.
        Fling(0, -400);
        Assert.True(S.Player.MyRigidbody.velocity.y < vy);
    }

    [Fact]
    public void HeightPointsAndRecords()
    {
        Host.Click("Play");
        // 350 pixels is 7 units, under the cap of 8, so the launch is 7 × 1.4 = 9.8 upward.
        Fling(0, -350);
        Host.Run(1);
        Assert.Equal("5", scene.RecordPoints.text);
        Assert.Equal(5, S.PointsManager.RecordPoints);
        // A new record sets the upload flag and the rise source's pitch of 1.25, compared to three
        // decimal places.
        Assert.True(S.PlayServices.HasToUploadNewScoreToLeaderboard);
        Assert.Equal(1.25f, Source(true).pitch, 3);

        // After the landing the current points fall back to 0, the record of 5 stays and the rise
        // pitch returns to 1.
        Host.Run(1.5f);
        Assert.Equal("0", scene.CurrentPoints.text);
        Assert.Equal("5", scene.RecordPoints.text);
        Assert.Equal(1, Source(true).pitch);
    }

    [Theory]
    [InlineData(0f, 30f, "die")]
    [InlineData(0f, 4f, "crack")]
    [InlineData(31f, 40f, null)]
    public void LandingAndBreaking(float x, float y, string sound)
    {
        Host.Click("Play");
        S.Player.transform.position = new Vector3(x, y, 0);
        Host.Run(2.6f);
        // Only the die case breaks. From y 30 the piece is destroyed, so S.Player compares equal
        // to null, and one death is counted. From y 4 it only cracks. From (31, 40) nothing
        // starting with either name plays.
        bool broken = sound == "die";
        Assert.Equal(broken, S.Player == null);
        Assert.Equal(broken ? 1 : 0, S.PointsManager.TimesDead);
        // The match is by prefix, so any clip whose name begins with the sound counts.
        Assert.Equal(sound != null, Source(false).played.Exists(c => sound != null && c.StartsWith(sound)));
        if (!broken) return;

        // A break goes to DEAD and then to MENU within a second, with the piece back at (0, 1, 0).
        // Two more seconds must not count a second death.
        Assert.Equal(JHGameManager.GAMESTATE.DEAD, State);
        Host.Run(1);
        Assert.Equal(JHGameManager.GAMESTATE.MENU, State);
        Assert.Equal(new Vector3(0, 1, 0), S.Player.transform.position);
        Assert.True(UI("Play").activeSelf);
        Host.Run(2);
        Assert.Equal(1, S.PointsManager.TimesDead);
    }

    [Fact]
    public void ShieldPowerUp()
    {
        Host.Click("Play");
        // The leftward launch of 2.8 is expected to pick up a shield within 1.5 s, shown as a grey
        // tint on the sprite.
        Fling(100, 0);
        Host.Run(1.5f);
        Assert.True(S.Player.HaveShield);
        Assert.Equal(Color.grey, S.Player.GetComponent<SpriteRenderer>().color);

        // 1.5 s later the shield has run out without the piece breaking, and the tint is back to
        // white.
        Host.Run(1.5f);
        Assert.NotNull(S.Player);
        Assert.False(S.Player.HaveShield);
        Assert.Equal(Color.white, S.Player.GetComponent<SpriteRenderer>().color);

        // Without the shield, the fling of 1 unit right and 4 down launches at (-1.4, 5.6) and is
        // expected to end with the piece destroyed.
        Fling(50, -200);
        Host.Run(1.5f);
        Assert.True(S.Player == null);
    }

    [Fact]
    public void Checkpoint()
    {
        // The scene's cost: 6 above the height last bought.
        S.Player.transform.position = new Vector3(25, 9, 0);
        Host.Click("Play");
        Host.Run(0.2f);
        Assert.True(Host.Click("PowerButton"));
        Assert.Equal(new Vector3(25, 9, 0), scene.SpawnPoint.transform.position);
        // y 9 is 8 points above the start height of 1, so the purchase is free against the cost of
        // 6, and the next cost is 8 + 6 = 14.
        Assert.Equal(14, S.PointsManager.HeightCost);

        // At y 12 the piece has 11 points, under 14, so the button offers the video and leaves the
        // spawn at y 9. Watching the video moves the spawn to (31, 12), closes the panel and
        // returns to PLAYING.
        S.Player.transform.position = new Vector3(31, 12, 0);
        Host.Run(0.2f);
        Assert.True(Host.Click("PowerButton"));
        Assert.True(UI("WatchVideoPanel").activeSelf);
        Assert.Equal(new Vector3(25, 9, 0), scene.SpawnPoint.transform.position);
        Assert.True(Host.Click("Video"));
        Assert.Equal(new Vector3(31, 12, 0), scene.SpawnPoint.transform.position);
        Assert.False(UI("WatchVideoPanel").activeSelf);
        Assert.Equal(JHGameManager.GAMESTATE.PLAYING, State);
    }

    [Fact]
    public void CheckpointTutorial()
    {
        Host.Click("Play");
        // On a first run the power button starts hidden.
        Assert.False(UI("PowerButton").activeSelf);
        // The drag is (-2.14, -7) units, length about 7.3 and so under the cap, launching at about
        // (3.0, 9.8). Four seconds let the piece come to rest, and then the button appears.
        Fling(-107, -350);
        Host.Run(4);
        Assert.True(UI("PowerButton").activeSelf);
        // Using the button sets the spawn to the piece's position and ends the tutorial: the
        // canvas flag clears and no tutorial controller is found.
        Assert.True(Host.Click("PowerButton"));
        Assert.Equal(S.Player.transform.position, scene.SpawnPoint.transform.position);
        Assert.False(S.CanvasManager.CPTutorialActive);
        Assert.Null(Host.Find<JHInitialTutorialController>(true));
    }

    [Fact]
    public void HardMode()
    {
        S.PointsManager.RecordPoints = 50;
        // The record and spawn are set before the switch so the switch can be seen to replace
        // them. Hard mode shows its own record of 0 and puts the piece back at (0, 1, 0).
        scene.SpawnPoint.transform.position = S.Player.transform.position = new Vector3(13, 6, 0);
        Assert.True(Host.Click("Mode"));
        Assert.True(UI("HardMode").activeSelf);
        Assert.Equal("0", scene.RecordPoints.text);
        Assert.Equal(new Vector3(0, 1, 0), S.Player.transform.position);

        Host.Click("Play");
        Assert.False(UI("PowerButton").activeSelf);
        // Hard mode runs have no power button and no tutorial.
        Assert.Null(Host.Find<JHInitialTutorialController>());
        Fling(0, -350);
        Host.Run(1);
        // The same 9.8 launch as in HeightPointsAndRecords scores 5 into the hard-mode record
        // only; the normal record stays at 50.
        Assert.Equal(5, S.PointsManager.HcRecordPoints);
        Assert.Equal(50, S.PointsManager.RecordPoints);
        Assert.Equal("5", scene.RecordPoints.text);
    }

    [Fact]
    public void SkinStore()
    {
        // A record of 30 unlocks RED; RuleTests finds it locked at 29.
        S.PointsManager.RecordPoints = 30;
        Assert.True(Host.Click("Store"));
        Assert.Equal(JHGameManager.GAMESTATE.UI, State);
        Assert.True(Host.Click("Skin_RED"));
        Assert.Same(S.SkinManager.GetSkinAsset(JHSkinManager.SKIN.RED).skin_sprite, S.Player.GetComponent<SpriteRenderer>().sprite);

        // Opening the special tab hides the free skins. MULTICOLOR stays locked there: the click
        // shows its lock image and the sprite stays RED.
        Assert.True(Host.Click("SpecialTab"));
        Assert.False(UI("FreeSkins").activeSelf);
        Assert.True(Host.Click("Skin_MULTICOLOR"));
        Host.Run(0.1f);
        Assert.True(UI("lock_image", "Skin_MULTICOLOR").activeSelf);
        Assert.Same(S.SkinManager.GetSkinAsset(JHSkinManager.SKIN.RED).skin_sprite, S.Player.GetComponent<SpriteRenderer>().sprite);

        Assert.True(Host.Click("StoreClose"));
        Assert.Equal(JHGameManager.GAMESTATE.MENU, State);
        Assert.False(UI("StorePanel").activeSelf);

        // A 16 x 16 skin clear above its bottom half: 8 x 4 of its 2-pixel tiles are opaque.
        Texture2D texture = new Texture2D(16, 16);
        for (int x = 0; x < 16; x++)
            for (int y = 0; y < 8; y++)
                texture.SetPixel(x, y, Color.white);
        JHSkinAsset half = ScriptableObject.CreateInstance<JHSkinAsset>();
        half.skin = JHSkinManager.SKIN.RED;
        // The texture is 16 × 16 at 4 pixels a unit. The opaque rows 0 to 7 are the bottom half,
        // because SetPixel counts rows from the bottom.
        half.skin_sprite = Sprite.Create(texture, new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f), 4);
        half.particle_prefab = new GameObject("Particles");
        GameObject skins = new GameObject("Skins");
        // AddComponent on an inactive object defers the component's Awake. Keeping it inactive
        // lets the grid size and the private skin_assets be set before SetActive(true) runs it.
        skins.SetActive(false);
        JHSkinManager manager = skins.AddComponent<JHSkinManager>();
        manager.NumberOfColumns = manager.NumberOfRows = 8;
        GameScene.Set(manager, "skin_assets", new[] { half });
        skins.SetActive(true);
        // An 8 × 8 grid on 16 pixels gives 2-pixel tiles, and only the 8 × 4 tiles of the opaque
        // half get pieces: 32 children in the first slice.
        Assert.Equal(32, manager.dictionary_slices_pool[JHSkinManager.SKIN.RED].slices_pool[0].transform.childCount);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void NoAds(bool approve)
    {
        // Approval decides the purchase: approved sets NoAds and hides the button, declined leaves
        // both as they were.
        UnityPurchasing.ApprovePurchases = approve;
        Assert.True(Host.Click("NoAds"));
        Host.Run(0.1f);
        Assert.Equal(approve, S.AdManager.NoAds);
        Assert.Equal(!approve, UI("NoAds").activeSelf);
    }

    [Fact]
    public void ShareScore()
    {
        S.PointsManager.RecordPoints = 42;
        // Only the record and the store link fragments of the printed share are checked.
        string text = Output(() => Host.Click("Share"));
        Assert.Contains("My High Score: 42. ", text);
        Assert.Contains("Download: https://play.google.com/store/apps/details?id=", text);
    }

    [Fact]
    public void RateTheGame()
    {
        // The Rate button is decided when the scene loads, so a record of 120, above 100, needs a
        // quit and restart to show it.
        S.PointsManager.RecordPoints = 120;
        Host.Quit();
        Start();
        Assert.True(Host.Click("Rate"));
        Assert.True(UI("RatePanel").activeSelf);
        Assert.True(Host.Click("RateLater"));
        Assert.False(UI("RatePanel").activeSelf);

        // RateYes opens the store page, sets AppRated and hides both Rate and its panel. After a
        // restart the saved flag keeps Rate hidden.
        Assert.True(Host.Click("Rate"));
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=", Output(() => Host.Click("RateYes")));
        Assert.True(S.PointsManager.AppRated);
        Assert.False(UI("Rate").activeSelf || UI("RatePanel").activeSelf);
        Host.Quit();
        Start();
        Assert.False(UI("Rate").activeSelf);
    }

    [Fact]
    public void LeaderboardsAndAchievements()
    {
        Assert.True(PlayGamesPlatform.Instance.localUser.authenticated);
        Host.Click("Play");
        // At y 60 the piece reports 59 to the height leaderboard and completes the 50-point
        // achievement at 100. Nothing is reported for the 100-point one.
        S.Player.transform.position = new Vector3(0, 60, 0);
        Host.Run(4);
        Assert.Equal(59, PlayGamesPlatform.Instance.scores["LEADERBOARD_MAX_HEIGHT_ID"]);
        Assert.Equal(100, PlayGamesPlatform.Instance.achievements["ACHIEVEMENT_50_POINTS_ID"]);
        Assert.False(PlayGamesPlatform.Instance.achievements.ContainsKey("ACHIEVEMENT_100_POINTS_ID"));
        Host.Run(1);
        Assert.Contains("Leaderboard LEADERBOARD_MAX_HEIGHT_ID: 59", Output(() => Host.Click("Leaderboard")));
    }

    [Fact]
    public void SaveAndLoad()
    {
        JHPointsManager points = S.PointsManager;
        points.RecordPoints = 42;
        points.HcRecordPoints = 17;
        points.HeightCost = 33;
        points.LastHeightBought = 13;
        points.AppRated = true;
        scene.SpawnPoint.transform.position = new Vector3(7, 4, 0);
        S.SkinManager.CurrentSkinAsset = S.SkinManager.GetSkinAsset(JHSkinManager.SKIN.RED);
        S.SaveManager.AddSharedSkin(JHSkinManager.SKIN.CHICKEN);
        // Quit writes jhp.dat into this test's own save folder.
        Host.Quit();
        Assert.True(File.Exists(Path.Combine(save_dir, "jhp.dat")));

        Start();
        // The four floats come back as written. The spawn returns as the piece's position, and the
        // skin and the shared skin are restored too.
        Assert.Equal(new[] { 42f, 17f, 33f, 13f }, new[] { S.PointsManager.RecordPoints, S.PointsManager.HcRecordPoints, S.PointsManager.HeightCost, S.PointsManager.LastHeightBought });
        Assert.True(S.PointsManager.AppRated);
        Assert.Equal("42", scene.RecordPoints.text);
        Assert.Equal(new Vector3(7, 4, 0), S.Player.transform.position);
        Assert.Same(S.SkinManager.GetSkinAsset(JHSkinManager.SKIN.RED).skin_sprite, S.Player.GetComponent<SpriteRenderer>().sprite);
        Assert.True(S.SaveManager.CheckIfSkinAlreadyShared(JHSkinManager.SKIN.CHICKEN));
    }

    [Fact]
    public void CloudPlatform()
    {
        Host.Click("Play");
        S.Player.transform.position = new Vector3(19, 7, 0);
        JHCloudPlatform cloud = Host.Find<JHCloudPlatform>();
        // From (19, 7) the cloud is expected, after 3 s, to sink to between 4 and 4.6 and fade,
        // and placing a checkpoint is refused. After 5 more seconds the piece is at (19, 1) and
        // the cloud is back near 4.8.
        Host.Run(3);
        Assert.InRange(cloud.transform.position.y, 4, 4.6f);
        Assert.InRange(cloud.GetComponent<SpriteShapeRenderer>().material.color.a, 0.4f, 0.95f);
        Assert.False(S.Player.CanPlaceCheckpoint);
        Host.Run(5);
        Assert.Equal(new Vector3(19, 1, 0), S.Player.transform.position);
        Assert.InRange(cloud.transform.position.y, 4.75f, 4.85f);
    }

    [Fact]
    public void BlackHole()
    {
        // From (37, 15), a 400-pixel fling of 8 units launches at 11.2. Within 11 s one death is
        // counted, and a second later the menu shows MoreSoonPanel.
        S.Player.transform.position = new Vector3(37, 15, 0);
        Host.Click("Play");
        Fling(0, -400);
        Host.Run(11);
        Assert.Equal(1, S.PointsManager.TimesDead);
        Host.Run(1);
        Assert.Equal(JHGameManager.GAMESTATE.MENU, State);
        Assert.True(UI("MoreSoonPanel").activeSelf);
        // The hole's two children are expected to be turned apart, so their rotations differ.
        Transform hole = Host.Find<JHBlackhole>().transform;
        Assert.NotEqual(hole.GetChild(0).rotation, hole.GetChild(1).rotation);
    }

    [Fact]
    public void ShootingStar()
    {
        Transform star = Host.Find<JHShootingStar>().transform;
        // The star moves on its own in the menu. While the store is open it holds still, and after
        // closing it moves on again.
        Host.Run(1);
        Vector3 p = star.position;
        Assert.True(p.x > 6 && p.y < 16);

        Assert.True(Host.Click("Store"));
        Host.Run(1);
        Assert.Equal(p, star.position);

        Assert.True(Host.Click("StoreClose"));
        Host.Run(3);
        Assert.InRange(star.position.x, 6.1f, 9);
    }

    [Fact]
    public void PointsColour()
    {
        Host.Click("Play");
        // At y 60 both point texts are white.
        S.Player.transform.position = new Vector3(0, 60, 0);
        Host.Run(0.1f);
        Assert.Equal(Color.white, scene.CurrentPoints.color);
        Assert.Equal(Color.white, scene.RecordPoints.color);
        // At y 11 the current points turn dark grey (0.1, 0.1, 0.1).
        S.Player.transform.position = new Vector3(0, 11, 0);
        Host.Run(0.1f);
        Assert.Equal(new Color(0.1f, 0.1f, 0.1f), scene.CurrentPoints.color);
    }
}
