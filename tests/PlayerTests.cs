/*
 * Drives the player through its Move, Attack and Item actions and checks movement, tail attacks,
 * pickup, arm and bomb throws, healing, the held-item label and the tail animator. ThrowRight
 * packs the pick-up-and-throw sequence that the landing tests share. Lying finds the one Item with
 * a given name and fails if there are none or several.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    CombatScript Combat => level.player.GetComponent<CombatScript>();

    [Fact]
    public void Move_FollowsTheStickWhileCanMove_AndViewDirKeepsTheLastDirection()
    {
        Action("Move").SetValue(new Vector2(0, 1));
        Run(11);
        // The position trails the stick by one frame: 11 frames up give y = 1 in ten steps of 0.1,
        // and releasing still leaves one more step, hence 1.1 below.
        Assert.Equal(1, level.player.transform.position.y, 3);
        Action("Move").SetValue(Vector2.zero);
        Run(2);
        Assert.Equal(new Vector2(0, 1), Player.viewDir);

        level.ui.SetActive(false);
        // With canMove off the stick no longer moves the player but still turns viewDir.
        Player.canMove = false;
        Action("Move").SetValue(new Vector2(1, 0));
        Run(5);
        Assert.Equal(new Vector3(0, 1.1f, 0), level.player.transform.position);
        Assert.Equal(new Vector2(1, 0), Player.viewDir);
    }

    [Fact]
    public void TailAttack_HitsEnemyLayersInRange_WaitsForItsDelay_AndLightsTheHeldItem()
    {
        Object.Destroy(level.regular);
        Object.Destroy(level.boss);
        Press("Item");
        Run(16);
        Place(level.regular, 1, 0);
        Place(level.boss, 0, 1);
        // Layer 0 takes the boss off the enemy layers, so its hitpoints must stay at 40.
        level.boss.gameObject.layer = 0;

        Press("Attack");
        Assert.True(Combat.isAttacking);
        Assert.Equal(new[] { 10f, 10f, 40f }, new[] { Hp(level.regular), Hp(level.bomber), Hp(level.boss) });
        Assert.True(level.arm.GetComponent<Item>().burning);

        // A press one frame later is ignored; one 15 frames after that hits again for another 5.
        Press("Attack");
        Assert.False(Combat.isAttacking);
        Assert.Equal(10, Hp(level.regular));
        Run(14);
        Press("Attack");
        Assert.Equal(5, Hp(level.regular));
    }

    [Fact]
    public void Pickup_TakesTheNearestItem_HoldsItAtHand_AndDestroysItOnDeath()
    {
        // At 1.1 from the player the bomb is farther than the arm, so the pickup takes the arm.
        level.bomb.transform.position = new Vector3(0, 1.1f, 0);
        Press("Item");
        Assert.Same(level.arm, Held);
        Run(1);
        Assert.Equal(new Vector3(0.3f, 0, 0), level.arm.transform.position);

        PlayerHP._hitpoints = 0;
        Run(1);
        Assert.True(level.arm == null);
        Assert.True(Held == null);
    }

    [Fact]
    public void ArmThrow_HitsTheTarget_ForItsDamage()
    {
        Place(level.regular, 3, 0);
        Press("Item");
        Run(12);
        Press("Item");
        // The throw locks onto the regular at (3,0) and lands 7 to 9 frames later for 10 damage,
        // from 15 to 5, leaving no ArmScript.
        Assert.Same(level.regular, level.player.GetComponent<Targeting>().target);
        Run(6);
        Assert.Equal(15, Hp(level.regular));
        Run(3);
        Assert.Equal(5, Hp(level.regular));
        Assert.Empty(Object.FindObjectsOfType<ArmScript>());
    }

    /// <summary>Picks up, lights if asked, throws after a step to the right, and lets it fly.</summary>
    void ThrowRight(bool light, int frames)
    {
        Press("Item");
        if (light)
        {
            Run(16);
            Press("Attack");
        }
        // One frame of +x stick makes +x the aim and moves the player one 0.1 step, which is why
        // landings are expected at 4.1: 0.1 plus the throw's 4 units.
        Action("Move").SetValue(new Vector2(1, 0));
        Run(1);
        Action("Move").SetValue(Vector2.zero);
        Run(11);
        Press("Item");
        Run(frames);
    }

    static Item Lying(string name) => Object.FindObjectsOfType<Item>().Single(i => i._name == name);

    [Fact]
    public void ArmThrow_WithNoTarget_LandsFourUnitsAlongAimDirAsAnArm()
    {
        ThrowRight(false, 9);
        Assert.True(level.arm == null);
        Assert.Equal(0, Distance(Lying("Arm"), new Vector3(4.1f, 0, 0)), 3);
        Assert.Empty(Object.FindObjectsOfType<ArmScript>());
    }

    [Fact]
    public void UnlitBombThrow_LandsFourUnitsAlongAimDirAsABomb()
    {
        // At 0.5 the bomb is nearer than the arm, so it is the item picked up and thrown.
        level.bomb.transform.position = new Vector3(0, 0.5f, 0);
        ThrowRight(false, 40);
        Assert.Equal(0, Distance(Lying("Bomb"), new Vector3(4.1f, 0, 0)), 3);
        Assert.Empty(Object.FindObjectsOfType<BombScript>());
    }

    [Fact]
    public void BurningBombThrow_LightsItsFuses_AndExplodesASecondAfterLanding()
    {
        level.bomb.transform.position = new Vector3(0, 0.5f, 0);
        Object.Destroy(level.regular);
        Place(level.regular, 4, 1);
        ThrowRight(true, 0);
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.gameObject.name == "fuse");

        // At 86 frames the regular is still at 15; by 88 the blast has taken 20, leaving -5.
        Run(86);
        Assert.Equal(15, Hp(level.regular));
        Run(2);
        Assert.Equal(-5, Hp(level.regular));
        Assert.Empty(Object.FindObjectsOfType<BombScript>());
        Run(1);
        Assert.NotEqual(-10, level.cameraScript.transform.position.z);
    }

    [Fact]
    public void Heal_AddsItsValueAfterAQuarterSecond_UpToFullHitpoints()
    {
        Run(1);
        PlayerHP._hitpoints = 35;
        level.heal.transform.position = new Vector3(-0.5f, 0, 0);
        // The heal at (-0.5,0) is the nearest item; used after 12 frames, it changes nothing for
        // 11 frames, then raises 35 to the full 50 within two more, about 0.25 s.
        Press("Item");
        Run(12);
        Press("Item");
        Run(11);
        Assert.Equal(35, PlayerHP._hitpoints);
        Run(2);
        Assert.Equal(50, PlayerHP._hitpoints);
    }

    [Fact]
    public void ItemLabel_ShowsTheHeldItemAtItsScreenPosition_AndHidesOtherwise()
    {
        Run(1);
        Assert.False(level.label.activeSelf);
        Press("Item");
        Run(1);
        Assert.True(level.label.activeSelf);
        Assert.Equal("Arm", level.label.GetComponent<TMPro.TextMeshProUGUI>().text);
        // 960 + 0.3 × 108 = 992.4 ties the label to the hand's 0.3 x offset, scaled into screen
        // pixels.
        Assert.Equal(960 + 0.3f * 108, level.label.transform.position.x, 2);

        Run(12);
        Press("Item");
        Run(1);
        Assert.False(level.label.activeSelf);

        level.bomb.transform.position = Vector3.zero;
        Press("Item");
        Run(1);
        Assert.True(level.label.activeSelf);
        PlayerHP._hitpoints = 0;
        Run(1);
        Assert.False(level.label.activeSelf);
    }

    [Fact]
    public void Tail_MirrorsViewDir_AndPlaysAttackWhileAttacking()
    {
        Animator tail = level.tail.GetComponent<Animator>();
        Action("Move").SetValue(new Vector2(0, -1));
        Run(16);
        Assert.Equal(-1, tail.GetFloat("Y"));
        Assert.True(tail.GetCurrentAnimatorStateInfo(0).IsName("idle"));
        Press("Attack");
        Assert.True(tail.GetCurrentAnimatorStateInfo(0).IsName("attack"));
        Run(1);
        Assert.True(tail.GetCurrentAnimatorStateInfo(0).IsName("idle"));
    }
}
