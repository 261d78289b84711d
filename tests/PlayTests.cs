/*
 * Drives the running game frame by frame to check player movement, shooting, enemy spawning and
 * motion, hits and scoring, and the follower's path. Tests request collisions with the host's hit
 * command, then count or locate the named clones in the engine's world list. Expected positions
 * follow from speeds in units per second, with sixty frames making one second of game time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : HostTest
{
    static Transform Find(string name) => GameObject.Find(name).transform;

    /// <summary>Runs frames until a spawner has made the named enemy, then one more for its Start.</summary>
    static GameObject AwaitEnemy(string name)
    {
        while (GameObject.Find(name) == null)
        {
            Do("frames 1");
        }
        // The extra frame lets the new enemy's Start run, so its velocity and animator state are
        // already set when the test reads them.
        Do("frames 1");
        return GameObject.Find(name);
    }

    [Fact]
    public void PlayerMovesWithAAndDOnlyDuringARound()
    {
        Do("hold D", "frames 30", "release D");
        Assert.Equal(0, Find("Player").position.x);
        StartRound(1);
        Do("hold A", "frames 60", "release A");
        // A movement speed of 5 over 60 frames takes the player from 0 to -5, which is one second
        // of travel.
        Assert.Equal(-5, Find("Player").position.x, 3);
    }

    [Fact]
    public void HeldMouseFiresOneShotASecondThatFliesUpUntilItTouchesLevel01()
    {
        StartRound(1);
        // The first shot fires on the first held frame and the second sixty frames later, by which
        // time the first has climbed 30 units.
        Do("hold Mouse0", "frames 61", "release Mouse0");
        var shots = Engine.world.Where(g => g.name == "Bullet(Clone)").Select(g => g.transform.position.y).ToList();
        Assert.Equal(2, shots.Count);
        Assert.Equal(-3.5f + 30, shots[0], 3);
        Assert.Equal(-3.5f, shots[1], 3);
        // A bullet touching Level01 is removed, which leaves one of the two.
        Do("hit Bullet(Clone) Level01");
        Assert.Equal(1, Count("Bullet(Clone)"));
    }

    [Fact]
    public void SpawnersMakeEnemiesOnTheirTimerOnlyDuringARound()
    {
        Do("frames 400");
        Assert.Equal(0, Count("AlienBlob(Clone)") + Count("UFO(Clone)"));
        StartRound(1);
        Do("frames 310");
        Assert.Equal(1, Count("AlienBlob(Clone)"));
        Assert.Equal(1, Count("UFO(Clone)"));
    }

    [Fact]
    public void BlobsFallAndLeaveBelowMinusTwoAndSaucersFlyLeftSpinningWithTheBeamOn()
    {
        StartRound(1);
        var blob = AwaitEnemy("AlienBlob(Clone)");
        Do("frames 60");
        // A blob appears at height 6 and falls 200/60 units a second, so after one second it is
        // near 2.67.
        Assert.Equal(6 - 200 / 60f, blob.transform.position.y, 1);
        Do("frames 100");
        // After 160 frames it has fallen about 8.9 units to near -2.9, below -2, and has been
        // removed.
        Assert.DoesNotContain(blob, Engine.world);

        var ufo = AwaitEnemy("UFO(Clone)");
        var turned = ufo.transform.rotation;
        var x = ufo.transform.position.x;
        Do("frames 1");
        Assert.True(ufo.transform.position.x < x);
        Assert.NotEqual(turned, ufo.transform.rotation);
        Assert.True(ufo.GetComponent<Animator>().GetBool("isBeamActive"));
    }

    [Theory]
    [InlineData(1, 200, -10)]
    [InlineData(2, 300, -12)]
    [InlineData(3, 400, -14)]
    [InlineData(4, 500, -16)]
    [InlineData(5, 600, -19)]
    public void SaucersGoFasterAndFurtherEachRound(int round, float speed, float line)
    {
        StartRound(round);
        var ufo = AwaitEnemy("UFO(Clone)");
        // In round r the saucer moves left at 100 × (r + 1) / 60 units a second and is removed
        // once it passes the given line.
        Assert.Equal(-speed / 60, ufo.GetComponent<Rigidbody>().velocity.x, 3);
        ufo.transform.position = new Vector3(line + 0.5f, 4, 0);
        Do("frames 1");
        Assert.Contains(ufo, Engine.world);
        // Placed half a unit right of the line, a round 1 saucer moves about 0.056 a frame and has
        // crossed the line after 11 frames (about 0.61). One frame is not enough in any round, not
        // even round 5 at about 0.17 a frame.
        Do("frames 10");
        Assert.DoesNotContain(ufo, Engine.world);
    }

    [Fact]
    public void SaucerGunsFireShotsThatFallAndLeaveAtMinusTwo()
    {
        StartRound(1);
        AwaitEnemy("UFO(Clone)");
        var shot = GameObject.Find("EnemyBullet(Clone)");
        var from = shot.transform.position.y;
        Do("frames 60");
        // Enemy shots fall 5 units a second and are gone 20 frames later.
        Assert.Equal(from - 5, shot.transform.position.y, 0.1f);
        Do("frames 20");
        Assert.DoesNotContain(shot, Engine.world);
    }

    [Fact]
    public void PlayerShotsScoreByKindAndDifficultyAndRemoveTheEnemysParts()
    {
        Game.difficulty = 2;
        StartRound(1);
        var ufo = AwaitEnemy("UFO(Clone)");
        Do("key Mouse0", "hit UFO(Clone) Bullet(Clone)");
        // At difficulty 2 a saucer is worth 20, which is added to the score, the total and the
        // upgrade points. A blob adds 10 more, giving 30.
        Assert.Equal(20, Game.score);
        Assert.Equal(20, Game.totalPoints);
        Assert.Equal(20, Game.upgradePoints);
        // Of the saucer and its children only the saucer itself remains, and the player bullet
        // used for the hit is removed.
        Assert.Equal(new[] { "UFO(Clone)" }, Engine.world.Where(g => g.transform.parent == ufo.transform || g == ufo).Select(g => g.name));
        Assert.Equal(0, Count("Bullet(Clone)"));
        Assert.True(ufo.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(ufo.GetComponent<AudioSource>().isPlaying);
        Do("frames 100");
        // After 100 more frames no enemy shots remain.
        Assert.Equal(0, Count("EnemyBullet(Clone)"));

        Do("key Mouse0", "hit AlienBlob(Clone) Bullet(Clone)");
        Assert.Equal(30, Game.score);
    }

    [Fact]
    public void EnemyReachingALevelCostsScoreButNeverBelowZero()
    {
        Game.difficulty = 3;
        StartRound(1);
        AwaitEnemy("AlienBlob(Clone)");
        Do("key L", "hit AlienBlob(Clone) Level04");
        // At difficulty 3, the 10 points from L minus a 15 point penalty leave -5 until the next
        // frame raises it back to 0.
        Assert.Equal(-5, Game.score);
        Assert.Equal(0, Count("AlienBlob(Clone)"));
        Do("frames 1");
        Assert.Equal(0, Game.score);
    }

    [Fact]
    public void FollowerGoesRoundTheWaypointChainOnlyWhileTheGameIsActive()
    {
        Do("frames 60");
        // Before a round starts, the follower stays at its starting point.
        Assert.Equal(new Vector3(-4, 2, 0), Find("Follower").position);
        StartRound(1);
        Do("frames 96");
        // 96 frames carry it to (4, 2, 0) and 108 more bring it back to (-4, 2, 0).
        Assert.True(Vector3.Distance(new Vector3(4, 2, 0), Find("Follower").position) < 0.1f);
        Do("frames 108");
        Assert.True(Vector3.Distance(new Vector3(-4, 2, 0), Find("Follower").position) < 0.1f);
        Do("frames 12");
        Assert.Equal(2, Find("Follower").position.y, 2);
        // Twelve frames later it has moved right again along y = 2.
        Assert.True(Find("Follower").position.x > -3.5f);
    }
}
