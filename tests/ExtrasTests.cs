// The camera, HUD and effects, pickups and the test keys.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ExtrasTests
{
    static Transform Player { get { return Play.Find("player").transform; } }
    /// <summary>
    /// The main camera's own transform, which moves as it follows the hero.
    /// </summary>
    static Transform Cam { get { return Camera.main.transform; } }

    [Fact]
    public void TheCameraZoomsToTheScreenAndLeadsTowardTheMouse()
    {
        Play.Start("screen 1920 1080", "load 1", "frames 1");
        // The orthographic size is set from the screen size on each load: 5.4 at 1920 by 1080 and
        // 4.8 at 800 by 480.
        Assert.Equal(5.4f, Camera.main.orthographicSize, 3);
        Play.Run("screen 800 480", "load 1", "frames 1");
        Assert.Equal(4.8f, Camera.main.orthographicSize, 3);
        // With the mouse at the left edge, the camera settles on the hero at x = 6.4.
        Play.Run("screen 1280 720", "load 1", "mouse 0 360", "frames 30");
        Assert.Equal(6.4f, Cam.position.x, 3);
        // Walking right with the mouse at the right edge moves the camera ahead of the hero, into
        // a band rather than to one exact value.
        Play.Run("mouse 1280 360", "hold D", "frames 120");
        Assert.InRange(Cam.position.x, 8.4f, 9.9f);
        // A map smaller than the view fixes the camera at one point, (3.2, -1.6).
        Play.Get<CameraScript>("Main Camera").MapSize = new Vector2(10, 5);
        Play.Run("frames 2");
        Assert.Equal(new Vector3(3.2f, -1.6f, 0), Cam.position);
    }

    [Fact]
    public void TheScopeZoomsPansAtTheEdgesAndHoldsTheHero()
    {
        // Weapon 4 with the right button held zooms in, and with the mouse at the right edge the
        // view pans that way.
        Play.Level(1, "frames 20", "press Alpha4", "mouse 1280 360", "hold Mouse1", "frames 5");
        float x = Player.position.x;
        Play.Run("hold D", "frames 40");
        Assert.Equal(2.4f, Camera.main.orthographicSize, 2);
        Assert.True(Cam.position.x > 12);
        // While scoped, holding D does not move the hero.
        Assert.Equal(x, Player.position.x, 2);
        // Releasing the button lets the view zoom back out and the hero walk, and the camera then
        // comes back toward him.
        Play.Run("release Mouse1", "frames 90");
        Assert.True(Camera.main.orthographicSize > 3.5f);
        Assert.True(Player.position.x > 5);
        Assert.True(Cam.position.x < 11);
    }

    [Fact]
    public void TheScreenShakesAndFlashesForAWhile()
    {
        Play.Level(1, "frames 1");
        var shake = Play.Get<ShakeScript>("ScreenShake");
        var effect = Play.Get<UnitySampleAssets.ImageEffects.VignetteAndChromaticAberration>("Main Camera");
        shake.ShakeForSeconds(0.2f, new Vector2(0.5f, 0.5f));
        shake.ChromAberrForSeconds(0.2f, 5);
        Play.Run("frames 2");
        // Home is the zero local position, so any shake shows as a non-zero offset that stays
        // within the 0.5 magnitude.
        Vector3 offset = shake.transform.localPosition;
        Assert.NotEqual(Vector3.zero, offset);
        Assert.InRange(offset.x, -0.5f, 0.5f);
        // ChromAberrForSeconds sets the amount at once, before any Update.
        Assert.Equal(5, effect.chromaticAberration);
        // Once the 0.2 seconds run out, the shake puts the rig back home and the aberration is
        // cleared to 0.
        Play.Run("frames 15");
        Assert.Equal(Vector3.zero, shake.transform.localPosition);
        Assert.Equal(0, effect.chromaticAberration);
    }

    [Fact]
    public void MenuSlatesScaleToTheScreenAndSlideIn()
    {
        Play.Start("screen 1920 1080", "frames 60");
        // At 1920 by 1080 the slate's scale and anchored position are 1.5 and (-75, 252).
        Assert.Equal(1.5f, Play.Find("MainMenu").transform.localScale.x, 3);
        Assert.Equal(-75, Play.Get<RectTransform>("MainMenu").anchoredPosition.x);
        Assert.Equal(252, Play.Get<RectTransform>("MainMenu").anchoredPosition.y, 1);
        Assert.Contains("AnimNumber:1", Play.Get<Animator>("MenuLights").parameters);
        // Going to credits starts its slate far above the screen, from where it slides in.
        Play.Run("click Canvas GoToCredits", "frames 1");
        Assert.True(Play.Get<RectTransform>("Credits").anchoredPosition.y > 1000);
    }

    [Fact]
    public void TheHudScalesAndFollowsTheHeroAndTheMouse()
    {
        Play.Start("screen 1920 1080", "load 1", "mouse 1000 700", "frames 5");
        Assert.Equal(1.5f, Play.Find("HealthSlider").transform.localScale.x, 3);
        Assert.Equal(-375, Play.Find("Clipboard").transform.localPosition.y, 2);
        // The renderQueue has to rise by at least one each frame; the value from before the 30
        // frames is the baseline.
        int queue = Play.Get<Text>("Title").material.renderQueue;
        Play.Run("hold D", "frames 30");
        Assert.True(Play.Get<Text>("Title").material.renderQueue >= queue + 30);
        // The reticle sits on the mouse in world space, the light on the hero at z = 3, and the
        // charge gauge 0.8 above him.
        Assert.Equal((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition), (Vector2)Play.Find("Reticle").transform.position);
        Assert.Equal(new Vector3(Player.position.x, Player.position.y, 3), Play.Find("PlayerLight").transform.position);
        Assert.Equal(Player.position.y + 0.8f, Play.Find("ChargeSlider").transform.position.y, 3);
    }

    [Fact]
    public void AFullGaugeFlashesAndShakes()
    {
        Play.Level(1, "frames 1");
        // A short RocketTime fills the gauge within the 30 frames of the loop.
        Play.Get<PlayerScript>("player").Rockets.RocketTime = 0.2f;
        float lowest = 0;
        for (int i = 0; i < 10; i++)
        {
            Play.Run("frames 3");
            // DeltaAngle turns the 0 to 360 Euler angle into a signed one, so a small clockwise
            // tilt from the shake reads below zero.
            lowest = System.Math.Min(lowest, Mathf.DeltaAngle(0, Play.Find("RocketSlider").transform.eulerAngles.z));
        }
        Assert.True(Play.Find("FullSign") != null);
        Assert.Contains("Flash:True", Play.Get<Animator>("Fill").parameters);
        Assert.True(lowest < 0);
        Play.Run("press F");
        // A long RocketTime keeps the gauge from filling again, so the full sign has to go away
        // within 40 frames.
        Play.Get<PlayerScript>("player").Rockets.RocketTime = 5;
        Play.Run("frames 40");
        Assert.True(Play.Find("FullSign") == null);
    }

    [Fact]
    public void FlashesRingsAndGibsPlayOut()
    {
        Play.Level(1, "frames 20", "mouse 1280 360", "frames 2", "press Mouse0");
        Assert.True(Play.Get<SpriteRenderer>("MuzzleFlash").enabled);
        Play.Run("frames 3");
        // The muzzle flash shows for less than three frames.
        Assert.False(Play.Get<SpriteRenderer>("MuzzleFlash").enabled);
        Transform zombie = Object.Instantiate(Play.Get<TestScript>("TestScript").zombiePrefab, Player.position + new Vector3(5, 0, 0), Quaternion.identity);
        Play.Run("frames 2");
        zombie.GetComponent<HealthScript>().Damage(1, Player, null);
        Play.Run("frames 10");
        // The shockwave ring keeps growing for a while and is gone after 80 frames.
        float ring = Play.Find("Shockwave(Clone)").transform.localScale.x;
        Play.Run("frames 10");
        Assert.True(Play.Find("Shockwave(Clone)").transform.localScale.x > ring);
        // Gib pieces are tinted with red 180 of 255.
        Assert.Equal(180f / 255f, Play.Get<Renderer>("Piece0").material.color.r, 2);
        Play.Run("frames 60");
        Assert.True(Play.Find("Shockwave(Clone)") == null);
    }

    [Fact]
    public void ERestingPickupFliesToTheHeroWhoTakesItsGun()
    {
        // Alpha3 then E gives the hero the shotgun.
        Play.Level(1, "frames 20", "press Alpha3", "press E", "frames 2");
        Assert.Equal(WpnType.shotgun, Play.Get<PlayerScript>("player").Gun);
        Play.Run("press P", "press P", "frames 1");
        // While the pickup is loose, layer 0 ignores the Player layer; once it comes to rest the
        // ignore ends and its second circle collider is off.
        Assert.True(Physics2D.GetIgnoreLayerCollision(0, LayerMask.NameToLayer("Player")));
        Play.Run("frames 60");
        var pickup = Play.Get<PickupScript>("Pickup(Clone)");
        Assert.False(Physics2D.GetIgnoreLayerCollision(0, LayerMask.NameToLayer("Player")));
        Assert.False(pickup.GetComponents<CircleCollider2D>()[1].enabled);
        // The sprite name follows the pickup's type: index 0 is pistol and 1 is minigun.
        Assert.Equal("pistol minigun".Split(' ')[(int)pickup.type], pickup.GetComponent<SpriteRenderer>().sprite.name);
        // E pulls the resting pickup to the hero, who takes its gun and destroys it; its type can
        // still be read from the managed object afterward.
        Play.Run("press E", "frames 30");
        Assert.True(pickup == null);
        Assert.Equal(pickup.type, Play.Get<PlayerScript>("player").Gun);
    }

    [Fact]
    public void TestKeysDropAPickupSpawnAZombieAndReload()
    {
        Play.Level(1, "frames 20", "press L", "frames 1");
        Transform zombie = Play.Find("Zombie(Clone)").transform;
        // L spawns a zombie between 0.4 and 2.1 units left of the hero.
        Assert.InRange(Player.position.x - zombie.position.x, 0.4f, 2.1f);
        Play.Run("press P", "frames 1");
        Assert.True(Play.Find("Pickup(Clone)") != null);
        Player.position = new Vector3(60, -9, 0);
        // R reloads the level, putting the hero back at his start, x = 3.
        Play.Run("press P", "frames 90", "press R", "frames 1");
        Assert.Equal(3, Player.position.x, 1);
    }
}
