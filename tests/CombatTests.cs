// Damage and death, the turret, the saucer, the pin, zombies and spawners, level generation.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CombatTests
{
    /// <summary>
    /// The hero is looked up again on each use, because a level load or death replaces or removes
    /// the object.
    /// </summary>
    static Transform Player { get { return Play.Find("player").transform; } }
    static HealthScript PlayerHealth { get { return Play.Get<HealthScript>("player"); } }
    /// <summary>
    /// Index 0 is used below as the pin, 1 as the saucer and 2 as the turret, and each test spawns
    /// its own copy next to the hero.
    /// </summary>
    static Transform[] Enemies { get { return Play.Get<EnemyGen>("EnemyGen").Enemies; } }
    /// <summary>
    /// Reads a field of any access level by name so the tests can check private state such as
    /// isActive or chasing; it returns null when no type has the field, so a cast to bool then
    /// throws and fails the test.
    /// </summary>
    static object Field(object o, string name)
    {
        // DeclaredOnly limits each lookup to the fields that one type declares, so the loop walks
        // up the base types to reach a field declared on a parent class.
        for (System.Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (f != null) return f.GetValue(o);
        }
        return null;
    }
    /// <summary>
    /// Places a clone dx and dy units from the hero, so a positive dx puts it on his right.
    /// </summary>
    static Transform Spawn(Transform prefab, float dx, float dy = 0)
    {
        return Object.Instantiate(prefab, Player.position + new Vector3(dx, dy, 0), Quaternion.identity);
    }

    [Fact]
    public void ShotsAndContactHurtAndKill()
    {
        // The mouse at the right edge of the 1280-wide screen aims the gun to the right, toward
        // the zombie spawned 3 units that way.
        Play.Level(1, "frames 20", "mouse 1280 360", "frames 2");
        Transform zombie = Spawn(Play.Get<TestScript>("TestScript").zombiePrefab, 3);
        Play.Run("frames 2", "press Mouse0", "frames 30");
        Assert.Equal(0, zombie.GetComponent<HealthScript>().HP);
        Assert.True(Play.Find("Explosion(Clone)") && Play.Find("SmokeDust(Clone)") && Play.Find("Shockwave(Clone)"));
        Assert.True(Play.Find("Piece0") != null);
        Play.Run("frames 60");
        Assert.True(zombie == null);
        // A zombie at 0.5 units touches the hero, so this half checks contact damage rather than
        // shots.
        Transform other = Spawn(Play.Get<TestScript>("TestScript").zombiePrefab, 0.5f);
        Play.Run("frames 10");
        // One hit takes the hero from 5 HP to 4, and the slider shows 4 of 5, which is 0.8.
        Assert.Equal(4, PlayerHealth.HP);
        Assert.Equal(0.8f, Play.Get<UnityEngine.UI.Slider>("HealthSlider").value, 2);
        Assert.True(Play.Get<StunScript>("player").isInv);
        Assert.True(Physics2D.GetIgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Bullet")));
        // Contact can hurt the zombie as well, so it is either already destroyed or out of HP.
        Assert.True(other == null || other.GetComponent<HealthScript>().HP <= 0);
        Transform third = Spawn(Play.Get<TestScript>("TestScript").zombiePrefab, 6);
        Play.Run("frames 2");
        // Damaging an enemy directly, with no shot, still has to turn on the camera's chromatic
        // aberration through ShakeScript.
        third.GetComponent<HealthScript>().Damage(1, Player, null);
        Assert.True(Play.Get<UnitySampleAssets.ImageEffects.VignetteAndChromaticAberration>("Main Camera").chromaticAberration > 0);
    }

    [Fact]
    public void TheHeroIsInvincibleForInvTime()
    {
        Play.Level(1, "frames 20");
        PlayerHealth.Damage(1, Player, null);
        // The second hit lands during the invincibility window and is ignored, so HP drops only
        // once.
        PlayerHealth.Damage(1, Player, null);
        Assert.Equal(4, PlayerHealth.HP);
        Assert.True(Physics2D.GetIgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Enemies")));
        // After 70 frames the window has ended and enemies collide with the hero again.
        Play.Run("frames 70");
        Assert.False(Physics2D.GetIgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Enemies")));
        PlayerHealth.Damage(1, Player, null);
        Assert.Equal(3, PlayerHealth.HP);
        // Leaving the level with Escape must also clear the Player and Bullet ignore flag, so a
        // fresh level does not start with shots passing through the hero.
        Play.Run("press Escape", "frames 1");
        Assert.False(Physics2D.GetIgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Bullet")));
    }

    [Fact]
    public void AHitStopsTimeBriefly()
    {
        Play.Level(1, "frames 20");
        Transform zombie = Spawn(Play.Get<TestScript>("TestScript").zombiePrefab, 4);
        Play.Run("frames 2");
        var health = zombie.GetComponent<HealthScript>();
        // Three HP means one point of damage does not kill, so the hit-stop runs without the death
        // effects.
        health.HP = health.MaxHP = 3;
        health.Damage(1, Player, null);
        Play.Run("frames 2");
        // Two frames after the hit time is frozen and the zombie wears the Flatten material; six
        // frames later both are back to normal.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Flatten", zombie.GetComponent<SpriteRenderer>().material.name);
        Play.Run("frames 6");
        Assert.Equal(1, Time.timeScale);
        Assert.NotEqual("Flatten", zombie.GetComponent<SpriteRenderer>().material.name);
    }

    [Fact]
    public void ADyingEnemyDropsItsHiddenPickup()
    {
        Play.Level(1, "frames 2");
        // Takes the first pin whose private pickUp field holds a pickup; Field is needed because
        // pickUp is not public.
        Enemy carrier = Host.Objects.Select(g => g.GetComponent<PinScript>()).First(p => p != null && Field(p, "pickUp") != null);
        var pickup = (Transform)Field(carrier, "pickUp");
        Assert.False(pickup.gameObject.activeSelf);
        // Ten damage is enough to kill the carrier, and the kill must show the hidden pickup where
        // the carrier stood and disable the carrier's script.
        carrier.GetComponent<HealthScript>().Damage(10, Player, null);
        Assert.True(pickup.gameObject.activeSelf);
        Assert.Equal(carrier.transform.position, pickup.position);
        Assert.False(carrier.enabled);
    }

    [Fact]
    public void TheTurretWakesFiresBurstsAndSleeps()
    {
        Play.Level(1, "frames 20");
        var turret = Spawn(Enemies[2], 4).GetComponent<TurretScript>();
        // Short delays let several bursts fit into the 90 frames that follow.
        turret.BurstDelay = 0.2f;
        turret.ShotDelay = 0.1f;
        Play.Run("frames 5");
        Assert.True((bool)Field(turret, "isActive"));
        Play.Run("frames 90");
        // A turned child shows the turret has aimed at the hero.
        Assert.NotEqual(0, turret.transform.GetChild(1).eulerAngles.z);
        Assert.True(Host.Objects.Count(g => g.name == "EnemyBullet(Clone)") >= 3);
        Assert.True(PlayerHealth.HP < 5);
        // At 11 units away the hero is out of the turret's range, and it goes back to sleep.
        Player.position = turret.transform.position + new Vector3(11, 0, 0);
        Play.Run("frames 2");
        Assert.False((bool)Field(turret, "isActive"));
    }

    [Fact]
    public void TheSaucerChasesBeamsAndGoesHome()
    {
        Play.Level(1, "frames 20");
        // Spawned 2 units right and 1 up, close enough to start a chase at once.
        var saucer = Spawn(Enemies[1], 2, 1).GetComponent<SaucerScript>();
        Play.Run("frames 60");
        Assert.True((bool)Field(saucer, "chasing"));
        Assert.True(PlayerHealth.HP < 5);
        // While chasing, the saucer's layer ignores Ground, so it can fly through walls.
        Assert.True(Physics2D.GetIgnoreLayerCollision(saucer.gameObject.layer, LayerMask.NameToLayer("Ground")));
        // Moving the hero far off makes the saucer give up; its beam line is then emptied to zero
        // points.
        Player.position = new Vector3(20, -9, 0);
        Play.Run("frames 2");
        Assert.True((bool)Field(saucer, "returnHome"));
        Assert.Equal(0, saucer.GetComponentInChildren<LineRenderer>().positionCount);
    }

    [Fact]
    public void TheSaucerPatrolsBetweenFlypoints()
    {
        Play.Level(1, "frames 1");
        // Placed at a fixed spot away from the hero, so it should patrol instead of chase.
        var saucer = Object.Instantiate(Enemies[1], new Vector3(27, -4, 0), Quaternion.identity).GetComponent<SaucerScript>();
        Play.Run("frames 90");
        Assert.Equal(1, saucer.PatrolDir.x);
        Assert.False((bool)Field(saucer, "chasing"));
    }

    [Fact]
    public void APinWakesFollowsAndJumpsBesideTheHero()
    {
        Play.Level(1, "frames 20");
        var pin = Spawn(Enemies[0], 2.5f).GetComponent<PinScript>();
        Play.Run("frames 20");
        // Twenty frames is not yet enough to wake the pin; fifty in all is.
        Assert.False((bool)Field(pin, "isActive"));
        Play.Run("frames 30");
        Assert.True((bool)Field(pin, "isActive"));
        // The hero is to the pin's left, so its direction is negative.
        Assert.True(pin.dir.x < 0);
        // Zeroing the private cooldown lets the pin jump right away.
        typeof(PinScript).GetField("cd", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(pin, 0f);
        bool jumped = false;
        // Runs frame by frame until a jump has started and then ended, giving up after 120 frames.
        for (int i = 0; i < 120 && !(jumped && !(bool)Field(pin, "jumping")); i++)
        {
            Play.Run("frames 1");
            jumped |= (bool)Field(pin, "jumping");
        }
        // The pin lands about one unit right of the hero, checked to one decimal place.
        Assert.Equal(Player.position.x + 1, pin.transform.position.x, 1);
    }

    [Fact]
    public void AnAltPinPatrolsTurnsAtEdgesAndHops()
    {
        Play.Level(1, "frames 20");
        // A copy of the level's edge marker sits between the hero and the pin, so the pin walking
        // left meets it and turns.
        Object.Instantiate(Play.Find("edge"), Player.position + new Vector3(1.9f, 0, 0), Quaternion.identity);
        var pin = Spawn(Enemies[0], 2.5f).GetComponent<PinScript>();
        pin.IsAltScript = true;
        // The lowest and highest heights over 120 frames show whether the pin hops.
        float lowest = pin.transform.position.y, highest = lowest;
        for (int i = 0; i < 40; i++)
        {
            Play.Run("frames 3");
            highest = System.Math.Max(highest, pin.transform.position.y);
            lowest = System.Math.Min(lowest, pin.transform.position.y);
        }
        Assert.False((bool)Field(pin, "walkleft"));
        Assert.True(highest > lowest + 0.5f);
    }

    [Fact]
    public void ZombiesWalkToTheHeroAndSpawnersWakeThem()
    {
        Play.Level(1, "frames 20");
        Transform zombie = Spawn(Play.Get<TestScript>("TestScript").zombiePrefab, 4);
        Play.Run("frames 50");
        // The zombie walks left toward the hero at 2 units a second.
        Assert.Equal(-2, zombie.GetComponent<Rigidbody2D>().velocity.x);
        // At least 250 zombie clones exist, most of them inactive, waiting in the spawners' pools.
        Assert.True(Host.Objects.Count(g => g.name == "Zombie(Clone)") >= 250);
        Transform spawner = Play.Find("Spawner").transform;
        spawner.position = Player.position + new Vector3(8, 0, 0);
        // A spawner 8 units from the hero sends out no zombies; at 20 units it releases at least
        // three.
        Play.Run("frames 40");
        Assert.Equal(0, Near(spawner));
        spawner.position = Player.position + new Vector3(20, 0, 0);
        Play.Run("frames 70");
        Assert.True(Near(spawner) >= 3);
    }

    [Fact]
    public void TheLevelIsGeneratedFromItsRooms()
    {
        Play.Level(1, "frames 1");
        Room[,] rooms = Play.Get<RoomPlacement>("LevelGenerator").rooms;
        Assert.Equal(4, rooms.GetLength(0));
        // Row 0 of each room is solid and every row above it is open, as RoomPlacement builds
        // them.
        Assert.Equal(0, rooms[0, 0].Tiles[5][0]);
        Assert.Equal(1, rooms[0, 0].Tiles[5][1]);
        // The 4 by 4 rooms of 20 by 11 tiles make 80 by 44 tiles, each drawn as a quad of 4
        // vertices and 6 triangle indices.
        Mesh mesh = Play.Get<MeshFilter>("LevelGenerator").mesh;
        Assert.Equal(80 * 44 * 4, mesh.vertices.Length);
        Assert.Equal(80 * 44 * 6, mesh.triangles.Length);
        Assert.Equal(mesh.vertices.Length, mesh.uv.Length);
        // Faces only around solid tiles: four solid rows, each with 80 tops, 80 bottoms and two ends.
        Assert.Equal(4 * 162 * 4, Play.Get<MeshCollider>("LevelGenerator").sharedMesh.vertices.Length);
        Vector2[] edge = Play.Get<EdgeCollider2D>("LevelBoundaries").points;
        Assert.Equal(new Vector2(76.8f, 34.56f), edge[2]);
        Assert.Equal(edge[0], edge[4]);
        // Enemy counts come from the random generator, so they are checked against ranges, not
        // exact values.
        float pins = Count("Pin(Clone)"), saucers = Count("Saucer(Clone)"), turrets = Count("Turret(Clone)"), all = pins + saucers + turrets;
        Assert.InRange(all, 120, 210);
        Assert.InRange(pins / all, 0.5f, 0.8f);
        Assert.InRange(saucers / all, 0.05f, 0.25f);
        Assert.InRange(turrets / all, 0.1f, 0.3f);
        // Pickups are given only to pins and saucers, so their share is measured against those
        // two.
        Assert.InRange(Count("Pickup(Clone)") / (pins + saucers), 0.02f, 0.2f);
    }

    static int Near(Transform spawner)
    {
        // Counts active zombies within 3 units of the spawner horizontally, so pooled inactive
        // ones are left out.
        return Host.Objects.Count(g => g.name == "Zombie(Clone)" && g.activeInHierarchy && Mathf.Abs(g.transform.position.x - spawner.position.x) < 3);
    }
    static int Count(string name) { return Host.Objects.Count(g => g.name == name); }
}
