// The hero's movement, gun switching, firearms, the minigun and the rockets.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    static Transform Player { get { return Play.Find("player").transform; } }
    static PlayerScript Hero { get { return Play.Get<PlayerScript>("player"); } }
    static int Live(string name) { return Host.Objects.Count(g => g.name == name && g.activeInHierarchy); }
    static float Peak(int holdFrames)
    {
        Play.Level(1, "frames 20", "hold Space");
        float peak = -100;
        for (int i = 0; i < 60; i++)
        {
            Play.Run(i == holdFrames ? "release Space" : "frames 1");
            peak = System.Math.Max(peak, Player.position.y);
        }
        return peak;
    }

    [Fact]
    public void TheHeroRunsJumpsAndDucks()
    {
        Play.Level(1, "frames 20", "hold D", "frames 30");
        Assert.True(Player.position.x > 4);
        Assert.Contains("Run:True", Play.Get<Animator>("player").parameters);
        Assert.True(Play.Get<AudioSource>("Footsteps").isPlaying);
        Assert.True(Live("RunParticles(Clone)") > 0);
        Play.Run("release D", "hold Space", "frames 15");
        Assert.True(Player.position.y > -8);
        Assert.True(Play.Get<AudioSource>("landOnGroundAudio").isPlaying);
        Assert.Equal(1, Live("JumpParticles(Clone)"));
        Play.Run("release Space", "frames 60", "hold S", "frames 10");
        Assert.True(Player.localScale.y < 0.2f);
        Assert.False(Play.Get<PistolScript>("Pistol(Clone)").enabled || Play.Get<SpriteRenderer>("Pistol(Clone)").enabled);
        Play.Run("release S", "frames 20");
        Assert.Equal(0.5f, Player.localScale.y, 2);
        Assert.True(Play.Get<PistolScript>("Pistol(Clone)").enabled && Play.Get<SpriteRenderer>("Pistol(Clone)").enabled);
    }

    [Fact]
    public void ALongerHoldJumpsHigher()
    {
        float hop = Peak(3);
        Assert.True(Peak(40) > hop + 0.5f);
    }

    [Fact]
    public void TheHeroFacesTheMouseAndTheGunsFollow()
    {
        Play.Level(1, "mouse 0 360", "frames 2");
        Assert.True(Player.localScale.x > 0);
        Assert.Equal(10, Play.Get<SpriteRenderer>("Pistol(Clone)").sortingOrder);
        Play.Run("mouse 1280 360", "frames 2");
        Assert.True(Player.localScale.x < 0);
        Assert.Equal(-10, Play.Get<SpriteRenderer>("Pistol(Clone)").sortingOrder);
        Assert.True(Play.Find("Pistol(Clone)").transform.localScale.x < 0);
    }

    [Fact]
    public void ALongFallHurts()
    {
        Play.Level(1, "frames 20");
        Player.position = new Vector3(3, 4, 0);
        Play.Get<Rigidbody2D>("player").velocity = new Vector2(0, 10);
        Play.Run("frames 90");
        Assert.Equal(4, Play.Get<HealthScript>("player").HP);
    }

    [Fact]
    public void KeysAndTheWheelSwitchGuns()
    {
        Play.Level(1, "press Alpha2");
        Assert.Equal(WpnType.qMGun, Hero.Gun);
        Assert.True(Play.Get<QuinMGunScript>("QuinMGun(Clone)").enabled && Play.Get<SpriteRenderer>("QuinMGun(Clone)").enabled);
        Assert.False(Play.Get<PistolScript>("Pistol(Clone)").enabled || Play.Get<SpriteRenderer>("Pistol(Clone)").enabled);
        Assert.Equal("Minigun:", Play.Get<Text>("Title").text);
        Play.Run("scroll 1", "scroll 1");
        Assert.Equal(WpnType.sniper, Hero.Gun);
        Play.Run("scroll 1");
        Assert.Equal(WpnType.pistol, Hero.Gun);
        Play.Run("scroll -1");
        Assert.Equal(WpnType.sniper, Hero.Gun);
        Play.Run("press Alpha3", "hold D", "frames 20");
        Assert.Equal(Player.position, Play.Find("Shotgun(Clone)").transform.position);
        Assert.Equal("Shotgun:", Play.Get<Text>("Title").text);
    }

    [Fact]
    public void TooltipsOffHideTheGunPanel()
    {
        Play.Level(1, "frames 1");
        Game.current.ShowTooltips = false;
        Play.Run("frames 1");
        Assert.False(Play.Get<Image>("DescriptionPanel").enabled || Play.Get<Text>("Title").enabled);
    }

    [Fact]
    public void TheShotgunFiresPelletsFromItsPool()
    {
        Play.Level(1, "frames 20", "mouse 1280 300", "press Alpha3", "hold Mouse0", "frames 3");
        Assert.Equal(20, Live("Bullet(Clone)"));
        Assert.Equal(994, Hero.Ammo);
        Assert.True(Play.Get<Slider>("AmmoSlider").value < 1);
        Assert.NotEqual(Vector3.zero, Play.Find("ScreenShake").transform.localPosition);
        Assert.NotNull(Play.Get<Rigidbody2D>("Clip(Clone)"));
        Play.Run("release Mouse0", "frames 10");
        Assert.True(Player.position.x < 3);
        Assert.All(Host.Objects.Where(g => g.name == "Bullet(Clone)" && g.activeInHierarchy), b => Assert.True(b.transform.position.x > Player.position.x + 1));
        Play.Run("frames 30");
        Assert.Equal(0, Live("Bullet(Clone)"));
        Play.Run("frames 120");
        Assert.Null(Play.Get<Rigidbody2D>("Clip(Clone)"));
    }

    [Fact]
    public void ThePistolIsFreeAndTheScopedRifleCostsAQuarter()
    {
        Play.Level(1, "frames 20", "mouse 1280 360", "press Mouse0");
        Assert.Equal(1000, Hero.Ammo);
        Assert.Equal(1, Live("Bullet(Clone)"));
        Play.Run("press Alpha4", "hold Mouse1", "frames 20", "press Mouse0");
        Assert.Equal(750, Hero.Ammo);
        Assert.Equal(1, Live("sniperBullet(Clone)"));
        Assert.Equal(30, Play.Get<SniperScript>("Sniper(Clone)").recoil);
        Assert.Equal(2.4f, Camera.main.orthographicSize, 2);
        Assert.True(Play.Get<AudioSource>("Sniper(Clone)").isPlaying);
    }

    [Fact]
    public void WallsStopBullets()
    {
        Play.Level(1, "frames 20", "hold D", "frames 60", "mouse 1280 330", "frames 2", "press Mouse0", "frames 10");
        Assert.Equal(0, Live("Bullet(Clone)"));
    }

    [Fact]
    public void TheFourthDryPullEquipsThePistol()
    {
        Play.Level(1, "frames 20", "press Alpha3");
        Hero.Ammo = 3;
        Play.Run("hold Mouse0", "frames 60");
        Assert.Equal(WpnType.shotgun, Hero.Gun);
        Play.Run("frames 40");
        Assert.Equal(WpnType.pistol, Hero.Gun);
        Assert.Equal(3, Hero.Ammo);
    }

    [Fact]
    public void TheMinigunChargesThenFiresTwoStreams()
    {
        Play.Level(1, "frames 20", "mouse 1280 360", "press Alpha2", "hold Mouse0", "frames 10");
        Assert.True(Play.Get<Image>("ChargeFill").enabled);
        Assert.InRange(Play.Get<Slider>("ChargeSlider").value, 0.01f, 0.49f);
        Assert.Equal(0, Live("Bullet(Clone)"));
        Play.Run("frames 40");
        Assert.True(Hero.Ammo < 1000 && Hero.Ammo % 2 == 0);
        Assert.True(Live("Bullet(Clone)") >= 4);
        Assert.True(Play.Get<SpriteRenderer>("Front").color.g < Color.yellow.g);
    }

    [Fact]
    public void TheMinigunOverheatsAndCools()
    {
        Play.Level(1, "frames 20", "mouse 1280 360", "press Alpha2");
        var gun = Play.Get<QuinMGunScript>("QuinMGun(Clone)");
        gun.OverheatTime = 0.5f;
        Play.Run("hold Mouse0", "frames 80");
        int ammo = Hero.Ammo;
        Play.Run("frames 20");
        Assert.Equal(ammo, Hero.Ammo);
        Play.Run("release Mouse0", "frames 10");
        Assert.InRange(gun.OverheatTimer(), 0.01f, 0.49f);
    }

    [Fact]
    public void RocketsFireOnceTheGaugeIsFull()
    {
        Play.Level(1, "frames 1");
        var rockets = Hero.Rockets;
        rockets.RocketTime = 0.5f;
        Play.Run("press F", "frames 40");
        Assert.Equal(WpnType.pistol, Hero.Gun);
        Assert.Equal(1, Play.Get<Slider>("RocketSlider").value);
        Play.Run("mouse 1280 600", "press F", "frames 3");
        Assert.Equal(WpnType.rockets, Hero.Gun);
        Assert.False(Hero.PlayerWeapons.TakeInput);
        Assert.Equal("rocket1", Play.Get<SpriteRenderer>("Rocket(Clone)").sprite.name);
        Play.Run("frames 30");
        Assert.Equal(WpnType.pistol, Hero.Gun);
        Assert.True(Hero.PlayerWeapons.TakeInput);
        Assert.Equal(3, Live("Rocket(Clone)"));
        Play.Run("frames 60");
        Assert.Equal(3, Host.Objects.Count(g => g.name == "RocketExplosion(Clone)"));
    }

    [Fact]
    public void AnExplosionHurtsAllInItsRadiusAndItsSoundOutlivesIt()
    {
        Play.Level(1, "frames 1");
        Transform blast = Hero.Rockets.BulletPrefab.GetComponent<RocketShotScript>().RocketExplosionPrefab;
        Transform zombie = Object.Instantiate(Play.Get<TestScript>("TestScript").zombiePrefab, Player.position + new Vector3(1, 0, 0), Quaternion.identity);
        float x = Player.position.x;
        Object.Instantiate(blast, Player.position + new Vector3(-0.5f, 0, 0), Quaternion.identity);
        Play.Run("frames 3");
        Assert.True(Player.position.x > x + 1);
        Play.Run("frames 57");
        Assert.Equal(4, Play.Get<HealthScript>("player").HP);
        Assert.True(zombie == null);
        Play.Run("frames 70");
        Assert.Equal(0, Live("RocketExplosion(Clone)"));
        Assert.Contains(Host.Objects, g => g.name == "ExplosionSound" && g.transform.parent == null);
    }
}
