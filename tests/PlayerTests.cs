using UnityEngine;
using Xunit;

public class BlockTests : SceneTest
{
    [Fact]
    public void HoldingBlockBlocksDrainsStaminaAndReleasingEndsIt()
    {
        // Holding the binding pressed, without a release, keeps the block up while a second of
        // frames runs; 100 falling to about 80 is the drain rate the other figures here rely on.
        StandIn.Press(Block);
        Run(1f);
        Assert.True(S.Stats.IsBlocking);
        Assert.True(S.SwordAnimator.GetBool("IsBlocking"));
        Assert.Equal(80f, S.Stats.CurrentStamina, 0.5f);
        StandIn.Release(Block);
        // The animator flag is checked only after a frame has run following the release.
        Run(1f / 60f);
        Assert.False(S.SwordAnimator.GetBool("IsBlocking"));
    }

    [Fact]
    public void RunningOutOfStaminaEndsTheBlockAndAnotherNeedsOneStamina()
    {
        StandIn.Press(Block);
        // At about 20 a second, 5 s of holding uses all 100; the test expects the block to have
        // ended by 5.05 s and stamina to read 0.5, not zero.
        Run(5.05f);
        Assert.Equal(0.5f, S.Stats.CurrentStamina, 0.01f);
        Assert.False(S.Stats.IsBlocking);
        Assert.False(S.SwordAnimator.GetBool("IsBlocking"));
        StandIn.Release(Block);
        StandIn.Press(Block);
        // A fresh press at 0.5 stamina must not start a block, so too little stamina refuses a
        // block as well as ending one.
        Assert.False(S.Stats.IsBlocking);
    }

    [Fact]
    public void DisabledBlockEndsTheBlockAndIgnoresInput()
    {
        StandIn.Press(Block);
        S.Blocking.SetBlockEnabled(false);
        Assert.False(S.Stats.IsBlocking);
        Click(Block);
        Assert.False(S.Stats.IsBlocking);
    }

    [Fact]
    public void DeadPlayerNeitherDrainsNorAnimates()
    {
        // Taking the full 100 first leaves the player dead, so the held block then neither drains
        // stamina nor sets the animator flag.
        S.Stats.TakeDamage(100f);
        StandIn.Press(Block);
        Run(1f);
        Assert.Equal(100f, S.Stats.CurrentStamina);
        Assert.False(S.SwordAnimator.GetBool("IsBlocking"));
    }

    [Fact]
    public void InputReachesBlockAttackAndSwitchAfterTheyAreReEnabled()
    {
        Run(0.6f);
        // Turning the three components off and on again must leave each one still answering its
        // binding, which the three actions below check in turn.
        S.Blocking.enabled = S.Combat.enabled = S.Switcher.enabled = false;
        S.Blocking.enabled = S.Combat.enabled = S.Switcher.enabled = true;
        Click(Attack);
        Assert.True(S.SwordAnimator.GetBool("Attack"));
        // The block is held while the switch is clicked, so switching is expected to work during a
        // block and leaves the block in place.
        StandIn.Press(Block);
        Click(Switch);
        Assert.True(S.Stats.IsBlocking);
        Assert.False(S.Switcher.IsSwordEquipped);
    }
}

public class PlayerStatsTests : SceneTest
{
    [Fact]
    public void HealthStopsAtZeroStaminaComesBackToMaxAndEventsAreRaised()
    {
        int changes = 0, blocks = 0;
        S.Stats.OnStaminaChanged.AddListener(() => changes++);
        S.Stats.OnBlocked.AddListener(() => blocks++);
        // Two hits of 60 give 0 rather than -20, so health is held at zero.
        S.Stats.TakeDamage(60f);
        S.Stats.TakeDamage(60f);
        Assert.Equal(0f, S.Stats.CurrentHealth);
        S.Stats.DrainStaminaOnAttack();
        Assert.Equal(95f, S.Stats.CurrentStamina);
        Run(0.25f);
        Assert.Equal(97.5f, S.Stats.CurrentStamina, 0.01f);
        // The drain of 5 raises one change, and 0.25 s at 60 frames a second is 15 frames, each
        // raising one while stamina climbs from 95 to 97.5 at 10 a second.
        Assert.Equal(1 + 15, changes);
        Run(1f);
        Assert.Equal(100f, S.Stats.CurrentStamina);
        int changesAtFull = changes;
        // Once stamina is back to 100, further frames raise no change event.
        Run(0.5f);
        Assert.Equal(changesAtFull, changes);
        S.Stats.StartBlocking();
        Assert.Equal(1, blocks);
    }
}

public class AttackTests : SceneTest
{
    [Fact]
    public void AttackSetsTheTriggerAndTakesItsStamina()
    {
        Run(0.6f);
        Click(Attack);
        Assert.True(S.SwordAnimator.GetBool("Attack"));
        Assert.Equal(95f, S.Stats.CurrentStamina);
    }

    [Fact]
    public void AttackIsRefusedWithTooLittleStaminaWhileBlockingAndWithinTheCooldown()
    {
        Run(0.6f);
        // A cost of 101 is above the full 100, so this click is refused; with the block held the
        // next one is too, and the single assertion covers both.
        StandIn.Set(S.Combat, "_staminaCostPerAttack", 101f);
        Click(Attack);
        StandIn.Set(S.Combat, "_staminaCostPerAttack", 5f);
        StandIn.Press(Block);
        Click(Attack);
        Assert.False(S.SwordAnimator.GetBool("Attack"));
        StandIn.Release(Block);
        Click(Attack);
        Assert.True(S.SwordAnimator.GetBool("Attack"));
        // A second click straight after a successful attack falls inside the cooldown, so stamina
        // stays at 95 instead of dropping to 90.
        Click(Attack);
        Assert.Equal(95f, S.Stats.CurrentStamina);
    }
}

public class EnemyTests : SceneTest
{
    [Fact]
    public void WeaponHitsKillTheEnemyOnceAndItsTouchHurtsThePlayer()
    {
        // Messages go to the enemy as if a collider had entered its trigger: the player's collider
        // costs the player 25, the sword's costs the enemy health.
        S.Enemy.SendMessage("OnTriggerEnter", S.PlayerCollider);
        Assert.Equal(75f, S.Stats.CurrentHealth);
        for (int hit = 0; hit < 5; hit++) S.Enemy.SendMessage("OnTriggerEnter", S.SwordCollider);
        Assert.Equal(0f, S.EnemyHealth.CurrentHealth);
        // Right after the killing hit the object still compares as non-null; only after a frame
        // does it read as destroyed, as Unity's overloaded equality reports for a destroyed
        // object.
        Assert.True(S.Enemy != null);
        Run(1f / 60f);
        Assert.True(S.Enemy == null);
    }

    [Fact]
    public void BlockedTouchDoesNoDamage()
    {
        StandIn.Press(Block);
        S.Enemy.SendMessage("OnTriggerEnter", S.PlayerCollider);
        Assert.Equal(100f, S.Stats.CurrentHealth);
    }
}

public class StaminaUITests : SceneTest
{
    [Fact]
    public void HudShowsFillTextAndTheLowColourAtTheThreshold()
    {
        Run(0.6f);
        Click(Attack);
        Assert.Equal(0.95f, S.HudFill.fillAmount);
        Assert.Equal("95", S.HudText.text);
        Assert.Equal(new Color(0.2f, 0.8f, 0.4f), S.HudFill.color);
        // 95 minus the raised cost of 70 leaves 25, shown in the low colour; one frame at 10 a
        // second brings it to about 25.17 and the normal colour, so the expected colours put the
        // boundary at 25 with 25 itself counting as low.
        StandIn.Set(S.Stats, "_attackStaminaCost", 70f);
        S.Stats.DrainStaminaOnAttack();
        Assert.Equal(new Color(0.9f, 0.3f, 0.2f), S.HudFill.color);
        Run(1f / 60f);
        Assert.Equal(new Color(0.2f, 0.8f, 0.4f), S.HudFill.color);
    }

    [Fact]
    public void HudHidesAfterTheDelayAtFullAndComesBackOnADropOrABlock()
    {
        Run(1f / 60f);
        Assert.False(S.HudContainer.activeSelf);
        S.Stats.DrainStaminaOnAttack();
        // The HUD, hidden at full stamina, shows again one frame after a drop.
        Run(1f / 60f);
        Assert.True(S.HudContainer.activeSelf);
        Run(2f);
        Assert.True(S.HudContainer.activeSelf);
        // Stamina is full again about 0.5 s after the drain of 5, so the HUD still showing at 2 s
        // and gone by 2.6 s puts the hide delay after reaching full between about 1.5 and 2.1 s.
        Run(0.6f);
        Assert.False(S.HudContainer.activeSelf);
        // A block shows the HUD at once, with no frame run after the press.
        StandIn.Press(Block);
        Assert.True(S.HudContainer.activeSelf);
    }
}

public class WeaponSwitcherTests : SceneTest
{
    [Fact]
    public void SwitchTogglesBetweenSwordAndHandAndBack()
    {
        // One frame runs first so the scene's start-up hides the arm, leaving the sword equipped.
        Run(1f / 60f);
        Assert.False(S.Arm.activeSelf);
        Click(Switch);
        Assert.False(S.Sword.activeSelf);
        Assert.True(S.Arm.activeSelf);
        Click(Switch);
        Assert.True(S.Sword.activeSelf);
        Assert.False(S.Arm.activeSelf);
    }

    [Fact]
    public void EquipChangesNothingWhenAlreadyInThatState()
    {
        S.Switcher.EquipSword();
        Assert.True(S.Switcher.IsSwordEquipped);
        S.Switcher.EquipHand();
        // Equipping the hand twice must leave the same state as equipping it once.
        S.Switcher.EquipHand();
        Assert.False(S.Sword.activeSelf);
        Assert.True(S.Arm.activeSelf);
    }
}

public class ArmAnimatorTests : SceneTest
{
    [Fact]
    public void ClipSpritesAreShownInTurnAtTheFrameRate()
    {
        S.Switcher.EquipHand();
        Assert.Equal("idle_0", S.ArmImage.sprite.name);
        Run(0.3f);
        Assert.Equal("idle_2", S.ArmImage.sprite.name);
    }

    [Fact]
    public void LoopingClipStartsOverAndAnotherStaysOnItsLastFrameRaisingItsEventOnce()
    {
        S.Switcher.EquipHand();
        // By 0.55 s the looping idle clip is back on its first sprite.
        Run(0.55f);
        Assert.Equal("idle_0", S.ArmImage.sprite.name);
        var finished = new System.Collections.Generic.List<string>();
        S.ArmAnimator.OnAnimationFinished.AddListener(finished.Add);
        S.ArmAnimator.Play("Punch");
        // An unknown clip name leaves the punch playing, which then holds its last sprite and
        // reports its end once, under its own name.
        S.ArmAnimator.Play("Unknown");
        Run(1f);
        Assert.Equal("punch_2", S.ArmImage.sprite.name);
        Assert.Equal(new[] { "Punch" }, finished);
    }
}
