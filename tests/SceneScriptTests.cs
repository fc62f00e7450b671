using System;
using System.IO;
using System.Reflection;
using GoogleMobileAds.Api;
using Heyzap;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The scene scripts: intro, music, overlay, counters, noise, ads, colour correction, decals.</summary>
public class SceneScriptTests : SceneTest
{
    /// <summary>
    /// GetField with these flags finds only fields declared on the runtime type itself. An unknown
    /// name gives a null FieldInfo and throws on GetValue.
    /// </summary>
    static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o); }

    static GameObject Obj(string name) { return LevelScene.Make(name, Vector3.zero); }

    /// <summary>
    /// Returns an intro one frame after building it, with the start-up visibility already asserted,
    /// so callers check only what changes.
    /// </summary>
    static AnimController Intro()
    {
        GameObject go = Obj("Intro");
        go.AddComponent<Animator>();
        AnimController intro = go.AddComponent<AnimController>();
        intro.animCamera = Obj("AnimCamera");
        intro.mainCamera = Obj("MainCamera");
        intro.startGamePanel = Obj("StartPanel");
        intro.loadingPanel = Obj("LoadingPanel");
        intro.skipAnimButton = Obj("SkipButton");
        intro.skipAnimPanel = Obj("SkipPanel");
        Engine.Frame();
        Assert.True(intro.animCamera.activeSelf && intro.skipAnimPanel.activeSelf);
        Assert.False(intro.mainCamera.activeSelf || intro.startGamePanel.activeSelf || intro.loadingPanel.activeSelf);
        return intro;
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheIntroEndsByTheSkipClickOrAt15Seconds(bool click)
    {
        AnimController intro = Intro();
        // At 14.8 s the animation still runs. Either the skip click or 0.3 s more, reaching 15.1
        // s, switches to the main camera and start panel.
        Engine.Run(14.8f);
        Assert.True(intro.animCamera.activeSelf && AnimController.anim.enabled);
        if (click) intro.skipAnimButton.SendMessage("OnClick");
        else Engine.Run(0.3f);
        Assert.True(intro.mainCamera.activeSelf && intro.startGamePanel.activeSelf);
        Assert.False(intro.animCamera.activeSelf || intro.skipAnimPanel.activeSelf || AnimController.anim.enabled);
    }

    [Fact]
    public void AClickOnAnotherObjectOnlyHidesTheSkipPanelAndAnimControlSpeedsTimeBy14()
    {
        AnimController intro = Intro();
        // onClick is called with an object that is not the skip button, and this only hides the
        // skip panel.
        UIEventListener.Get(intro.skipAnimButton).onClick(Obj("Other"));
        Assert.False(intro.skipAnimPanel.activeSelf);
        Assert.True(intro.animCamera.activeSelf && AnimController.anim.enabled);
        Assert.False(intro.mainCamera.activeSelf || intro.startGamePanel.activeSelf);

        intro.animControl();
        Assert.False(AnimController.anim.enabled);
        Assert.Equal(15f, Time.timeScale);
    }

    /// <summary>
    /// Rows: Sound 0 stops the music. With Sound 1 it plays, except when GameSound is 1, the time
    /// scale is 0 and it was not already playing.
    /// </summary>
    [Theory]
    [InlineData(1, 1, 1f, false, true)]
    [InlineData(1, 1, 0f, false, false)]
    [InlineData(1, 1, 0f, true, true)]
    [InlineData(1, 0, 1f, true, false)]
    [InlineData(0, 1, 0f, false, true)]
    [InlineData(0, 0, 1f, true, false)]
    public void MusicFollowsTheSoundSettingsAndTheTimeScale(int gameSound, int sound, float timeScale, bool playing, bool expected)
    {
        PlayerPrefs.SetInt("GameSound", gameSound);
        PlayerPrefs.SetInt("Sound", sound);
        GameObject go = Obj("Music");
        AudioSource music = go.AddComponent<AudioSource>();
        music.clip = LevelScene.Sound("Music", 60);
        go.AddComponent<bgMusic>();
        if (playing) music.Play();
        Time.timeScale = timeScale;
        Engine.Frame();
        Assert.Equal(expected, music.isPlaying);
    }

    [Fact]
    public void TheBloodOverlayShowsExactlyWhileTheTimeScaleIs1()
    {
        // Starting at scale 0 hides the splash on the first frame. Afterwards it shows only at
        // scale 1, not at 2 or 0.5.
        Time.timeScale = 0;
        GameObject blood = Obj("BloodSplash");
        Obj("Overlay").AddComponent<bloodSpashOnOff>().bloodSplash = blood;
        Engine.Frame();
        Assert.False(blood.activeSelf);
        foreach (float scale in new[] { 1f, 2f, 1f, 0.5f })
        {
            Time.timeScale = scale;
            Engine.Frame();
            Assert.Equal(scale == 1f, blood.activeSelf);
        }
    }

    [Fact]
    public void PlayersAreCountedAndTheFirstNamedEachFrame()
    {
        // Hero is made first and is the name reported.
        LevelScene.Make("Hero", Vector3.zero, null, "Player");
        GameObject second = LevelScene.Make("Sidekick", Vector3.zero, null, "Player");
        findNumberplayer counter = Obj("Counter").AddComponent<findNumberplayer>();
        Engine.Frame();
        Assert.Equal(2, counter.PlayerNumber);
        Assert.Equal("Hero", counter.PlayerName);
        // Destroy takes effect at the end of a frame, so two frames pass before the count of 1 is
        // read.
        UnityEngine.Object.Destroy(second);
        Engine.Frame();
        Engine.Frame();
        Assert.Equal(1, counter.PlayerNumber);
    }

    [Fact]
    public void PlayerHealthFindsThePlayerAndAdManagerAndHidesTheGameOverPanel()
    {
        // The player and the AdManager-tagged object exist before PlayerHealth's first frame, and
        // it finds both.
        TPSA_PlayerController player = LevelScene.Player(LevelScene.MainCamera());
        GameObject adManager = LevelScene.Make("AdManager", Vector3.zero, null, "AdManager");
        PlayerHealth health = Obj("PlayerHealth").AddComponent<PlayerHealth>();
        health.gameOverPanel = Obj("HealthGameOver");
        Engine.Frame();
        Assert.Same(player, health._PlayerHealthScript);
        Assert.Same(adManager, health.AdsManager);
        Assert.False(health.gameOverPanel.activeSelf);
    }

    [Fact]
    public void NoiseChangesSmoothlyWithin1OfZero()
    {
        // Noise is looked up by name in the game assembly and built with 2f. Its public Update is
        // then invoked by reflection once per frame.
        Type type = typeof(AnimController).Assembly.GetType("Noise");
        object noise = Activator.CreateInstance(type, 2f);
        MethodInfo update = type.GetMethod("Update");
        float last = 0, min = 1, max = -1;
        for (int i = 0; i < 180; i++)
        {
            Engine.Frame();
            float value = (float)update.Invoke(noise, null);
            Vector2 seed = Field<Vector2>(noise, "seed");
            // Each value is Perlin noise at the current seed mapped from 0..1 to -1..1; for
            // example, 0.6 gives 0.2. Successive values differ by at most 0.15, and over 180
            // frames they span more than 0.2.
            Assert.Equal(Mathf.PerlinNoise(seed.x, seed.y) * 2 - 1, value);
            Assert.InRange(value, -1f, 1f);
            if (i > 0) Assert.InRange(Math.Abs(value - last), 0f, 0.15f);
            last = value;
            min = Math.Min(min, value);
            max = Math.Max(max, value);
        }
        Assert.True(max - min > 0.2f);
    }

    static void Load(int level)
    {
        // Two Engine frames run after the load before the caller checks anything.
        Application.LoadLevel(level);
        Engine.Frame();
        Engine.Frame();
    }

    [Fact]
    public void AdsFollowTheSceneLoaded()
    {
        // Levels 0 to 3 all build the ad manager. Heyzap and Unity show counts are noted first and
        // compared as deltas.
        for (int i = 0; i <= 3; i++) Engine.Levels[i] = () => LevelScene.AdManager();
        int heyzap = HZInterstitialAd.ShowCount, unity = Advertisement.ShowCount;
        LevelScene.AdManager();
        Engine.Frame();
        BannerView banner = Field<BannerView>(GameObject.Find("AdmobBanner").GetComponent<AdmobBanner>(), "bannerView");
        Assert.True(HeyzapAds.Started && Advertisement.isInitialized && banner.IsShowing);
        Assert.Equal(heyzap + 1, HZInterstitialAd.ShowCount);
        // At start the Admob interstitial is not shown, while Heyzap has shown one interstitial
        // and the banner is up.
        Assert.False(Field<InterstitialAd>(GameObject.Find("Interstitial").GetComponent<Interstitial>(), "interstitial").IsShown);

        // Level 3 hides the banner and shows one Unity ad. Level 0 shows the banner and another
        // Heyzap interstitial. Level 1 hides the banner and shows neither.
        Load(3);
        Assert.False(banner.IsShowing);
        Assert.Equal(unity + 1, Advertisement.ShowCount);
        Load(0);
        Assert.True(banner.IsShowing);
        Assert.Equal(heyzap + 2, HZInterstitialAd.ShowCount);
        Load(1);
        Assert.False(banner.IsShowing);
        Assert.Equal(unity + 1, Advertisement.ShowCount);
    }

    [Fact]
    public void TheFirstBannerAndInterstitialLiveOnAndLaterCopiesDestroyThemselves()
    {
        Engine.Levels[1] = () => LevelScene.AdManager();
        LevelScene.AdManager();
        Engine.Frame();
        AdmobBanner banner = GameObject.Find("AdmobBanner").GetComponent<AdmobBanner>();
        Interstitial inter = GameObject.Find("Interstitial").GetComponent<Interstitial>();
        // The second AdmobBanner already reads as null right after AddComponent, while the first
        // banner keeps showing.
        AdmobBanner second = Obj("AdmobBanner").AddComponent<AdmobBanner>();
        Assert.True(second == null);
        Assert.True(Field<BannerView>(banner, "bannerView").IsShowing);

        // Level 1 builds another ad manager. The first banner and interstitial survive, and
        // exactly one untagged object of each name remains.
        Load(1);
        Assert.True(banner != null && inter != null);
        foreach (string name in new[] { "AdmobBanner", "Interstitial" })
            Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == name);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void AnInterstitialStartingInScene1Or2ShowsItsAdThenShowAdmobInterRequestsTheNext(int level)
    {
        Engine.Levels[level] = () => LevelScene.AdManager();
        // Loading scene 1 or 2 shows the first interstitial.
        Load(level);
        Interstitial inter = GameObject.Find("Interstitial").GetComponent<Interstitial>();
        InterstitialAd first = Field<InterstitialAd>(inter, "interstitial");
        Assert.True(first.IsShown);

        AdsController ads = GameObject.Find("AdManager").GetComponent<AdsController>();
        // Console output is restored in finally, so a failing call cannot leave it redirected.
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { ads.showAdmobInter(); }
        finally { Console.SetOut(console); }
        // The first showAdmobInter finds the ad not loaded, logs that, and replaces the
        // interstitial with a new one. The second call shows that one, and what is held afterwards
        // reports loaded.
        Assert.Contains("Not Loaded AdmobInter", log.ToString());
        InterstitialAd next = Field<InterstitialAd>(inter, "interstitial");
        Assert.NotSame(first, next);
        ads.showAdmobInter();
        Assert.True(next.IsShown);
        Assert.True(Field<InterstitialAd>(inter, "interstitial").IsLoaded());
    }

    [Fact]
    public void ColorCorrectionBlitsThroughTheRampSetEachFrame()
    {
        GameObject go = Obj("Camera");
        go.AddComponent<Camera>();
        ColorCorrectionEffect effect = go.AddComponent<ColorCorrectionEffect>();
        effect.shader = Shader.Find("Hidden/Grayscale Effects");
        // The ramp is swapped each frame. Each blit uses the effect's shader with that frame's
        // ramp as _RampTex, from a 1920-wide source.
        foreach (Texture ramp in new[] { new Texture2D(256, 4), new Texture2D(256, 4) })
        {
            effect.textureRamp = ramp;
            Engine.Frame();
            Material material = Graphics.LastBlit.material;
            Assert.Same(effect.shader, material.shader);
            Assert.Same(ramp, material.GetTexture("_RampTex"));
            Assert.Equal(1920, Graphics.LastBlit.source.width);
        }
    }

    [Fact]
    public void DecalObjectsGetTheDSRenderers()
    {
        DS_Decals decals = Obj("Decals").AddComponent<DS_Decals>();
        DS_SkinnedDecals skinned = Obj("SkinnedDecals").AddComponent<DS_SkinnedDecals>();
        // After one frame, each decal component has a renderer of its matching type on a child of
        // its own transform.
        Engine.Frame();
        Assert.IsType<DS_DecalsMeshRenderer>(decals.DecalsMeshRenderer);
        Assert.Same(decals.transform, decals.DecalsMeshRenderer.transform.parent);
        Assert.IsType<DS_SkinnedDecalsMeshRenderer>(skinned.SkinnedDecalsMeshRenderer);
        Assert.Same(skinned.transform, skinned.SkinnedDecalsMeshRenderer.transform.parent);
    }
}
