/*
 * Exercises the regular, bomber and boss enemies, their context-based steering and their legs.
 * Each test switches off or destroys what it does not need and places the rest. It then runs
 * frames until a condition holds and asserts on enemy states, hitpoints, Item objects left in the
 * scene and the sound lines captured by Sounds. Lying counts the scene's Item objects whose _name
 * matches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static EnemyAI;

public class EnemyTests : GameTest
{
    static int Lying(string name) => Object.FindObjectsOfType<Item>().Count(i => i._name == name);

    [Fact]
    public void Regular_HuntsStalksAndAttacks_AndResetsOtherEnemiesAttackTimers()
    {
        level.bomber.gameObject.SetActive(false);
        // With atkResetChance at 1, the boss's atkTimer is expected to equal the time of the
        // regular's first frame in Attack.
        Host.Set(level.regular, "atkResetChance", 1f);
        Place(level.regular, 5, 0);
        var states = new HashSet<EnemyStates>();
        float attackTime = 0;
        RunUntil(() =>
        {
            states.Add(level.regular.state);
            if (level.regular.state == EnemyStates.Attack && attackTime == 0)
            {
                attackTime = Time.time;
            }
            return PlayerHP._hitpoints < 50;
        });
        Assert.Superset(new HashSet<EnemyStates> { EnemyStates.Hunt, EnemyStates.Stalk, EnemyStates.Attack }, states);
        Assert.Equal(45, PlayerHP._hitpoints);
        Assert.Equal(attackTime, level.boss.atkTimer);
    }

    [Fact]
    public void Regular_HuntsAlongItsTrail_WhenThePlayerIsOutOfSight()
    {
        level.bomber.gameObject.SetActive(false);
        Place(level.player.transform, 7, 0);
        Run(2);
        Place(level.player.transform, 0, 0);
        // Within 200 frames the regular must come within 1.2 of the spot the player left, and
        // still be hunting there.
        RunUntil(() => Distance(level.regular, new Vector3(7, 0, 0)) < 1.2f, 200);
        Assert.Equal(EnemyStates.Hunt, level.regular.state);
    }

    [Fact]
    public void Regular_DropsItsItemsOnDeath()
    {
        Run(1);
        level.regular.GetComponent<HP>()._hitpoints = 0;
        Run(1);
        Assert.True(level.regular == null);
        Assert.Equal(2, Lying("Arm"));
    }

    [Fact]
    public void Bomber_ClosesIn_WindsUp_AndExplodesAfterItsDelayInAttack()
    {
        level.regular.gameObject.SetActive(false);
        Place(level.bomber, 5, 0);
        // The bomber now carries a heal and a bomb that needs no priming; afterwards one Bomb and
        // two Heal items are expected, so the heal drops and the bomb is not left behind.
        Host.Set(level.bomber, "items", new[] { new ItemSpawn { item = level.bomb, needntPrime = true }, new ItemSpawn { item = level.heal } });
        string sounds = Sounds(() => RunUntil(() => level.bomber.state == EnemyStates.Attack));
        Assert.Contains("sound: windup", sounds);
        Assert.Contains("sound: fuse", sounds);
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.gameObject.name == "fuse fire");
        float attackTime = Time.time;

        RunUntil(() => level.bomber == null);
        // The blast must come 1.5 s after entering Attack, give or take 0.05 s, and cost the
        // player 10 of 50 hitpoints.
        Assert.InRange(Time.time - attackTime, 1.45f, 1.55f);
        Assert.Equal(40, PlayerHP._hitpoints);
        Assert.Equal(1, Lying("Bomb"));
        Assert.Equal(2, Lying("Heal"));
    }

    [Fact]
    public void Bomber_KilledBeforeItWasPrimed_DropsItsBomb()
    {
        Run(1);
        level.bomber.GetComponent<HP>()._hitpoints = 0;
        Run(1);
        Assert.Equal(2, Lying("Bomb"));
    }

    [Fact]
    public void Boss_StrikesInRangeOnceItsDelayPassed_ThenBacksOff()
    {
        level.regular.gameObject.SetActive(false);
        level.bomber.gameObject.SetActive(false);
        Rigidbody2D body = level.boss.GetComponent<Rigidbody2D>();
        Run(1);
        // One frame at (1,0) puts the boss in Attack, yet the player keeps all 50 hitpoints
        // because the attack delay has not passed.
        Place(level.boss, 1, 0);
        Run(1);
        Assert.Equal(EnemyStates.Attack, level.boss.state);
        Assert.Equal(50, PlayerHP._hitpoints);

        // An atkTimer of -10 puts the last attack far in the past, so the delay has passed; the
        // boss is put back at (1,0) at rest.
        level.boss.atkTimer = -10;
        Place(level.boss, 1, 0);
        body.velocity = Vector2.zero;
        Run(1);
        Assert.Equal(42, PlayerHP._hitpoints);
        Assert.Equal(EnemyStates.Stalk, level.boss.state);
        Run(1);
        Assert.True(body.velocity.x > 0);
    }

    [Fact]
    public void Steering_WeighsDirections_AwayFromWallsObstaclesAndOtherEnemies()
    {
        Run(1);
        var steering = Object.FindObjectOfType<ContextBasedSteering>();
        EnemyAI boss = level.boss;
        // From (22,0) toward (26,0) the way is clear and the result points straight at the target;
        // in the next two cases the direction must turn away from the target.
        Assert.True(steering.MoveDirection(new Vector3(22, 0, 0), new Vector3(26, 0, 0), boss).normalized.x > 0.99f);
        Assert.True(steering.MoveDirection(new Vector3(17, 0, 0), new Vector3(14, 0, 0), boss).x > 0);
        Assert.True(steering.MoveDirection(new Vector3(10, 3.5f, 0), new Vector3(10, 10, 0), boss).y < 0);

        // The bool picks the sense of circling: true gives +y and false gives -y at these
        // positions.
        Assert.True(steering.MoveInCircle(new Vector3(25, 0, 0), boss.transform.position, boss, 3, true).y > 0.99f);
        Assert.True(steering.MoveInCircle(new Vector3(25, 0, 0), boss.transform.position, boss, 3, false).y < -0.99f);

        Place(level.regular, 22, 1);
        Assert.True(steering.MoveDirection(new Vector3(22, 0, 0), new Vector3(22, 10, 0), boss).y < 0);
    }

    [Fact]
    public void Legs_StepTheFoot_AndSoundFootstepsOutsideStalk()
    {
        level.bomber.gameObject.SetActive(false);
        level.boss.gameObject.SetActive(false);
        // Destroys only the component that level.regular refers to, not its GameObject, so the
        // state can be set by hand while the body and legs remain.
        Object.Destroy(level.regular);
        Run(1);
        level.regular.state = EnemyStates.Stalk;
        Place(level.regular, 12, 2);
        Transform foot = Object.FindObjectsOfType<Transform>().Single(t => t.gameObject.name == "foot");
        Assert.DoesNotContain("footstep", Sounds(() => Run(60)));
        Assert.True(Distance(foot, new Vector3(12.3f, 1.7f, 0)) < 0.3f);

        level.regular.state = EnemyStates.Idle;
        Assert.Contains("sound: footstep", Sounds(() => Run(40)));
    }
}
