using UnityEngine;
using Xunit;

namespace Tests
{
    public class TouchTests
    {
        [Fact]
        public void LeftHalfHopsTowardsTheEnemyRightHalfSwipesAndTaps()
        {
            Play.Start(4);
            Play.Do("menu 1", "wait 2", "battle", "wait 2"); // P1 has no controller here: touches only
            CharacterMotor motor = Play.Get<CharacterMotor>("P1");
            Transform p1 = motor.transform;
            Assert.True(Play.Get<Transform>("P2").position.x < p1.position.x);

            // Jump stick: down on the left half, drag left (towards P2).
            float x0 = p1.position.x;
            Play.Do("touch 1 down 400 500", "wait 1");
            Assert.True(Play.Get<Transform>("BattleHUD/JumpJoystick").gameObject.activeSelf);
            Play.Do("touch 1 move 300 500", "wait 20");
            Assert.True(p1.position.x < x0 - 0.5f, $"P1 went from {x0} to {p1.position.x}");
            Play.Do("touch 1 up", "wait 1");
            Assert.False(Play.Get<Transform>("BattleHUD/JumpJoystick").gameObject.activeSelf);

            // Action stick: a swipe left on the right half preps the left attack, which then swings.
            Play.Until(() => motor.IsPrepReady() && motor.IsGrounded(), 120);
            Play.Sounds.Clear();
            Play.Do("touch 2 down 1500 500", "wait 1", "touch 2 move 1440 500", "wait 1", "touch 2 up", "wait 1");
            Assert.True(motor.IsPrepping());
            Assert.Equal(1, motor.GetAttType());
            Assert.True(Play.Until(() => motor.IsAttacking(), 60) < 60);
            Assert.Contains(Play.Sounds, s => s.StartsWith("swoosh"));

            // A tap on the right half preps the straight attack.
            Play.Until(() => motor.IsPrepReady(), 120);
            Play.Do("touch 3 down 1500 500", "wait 1", "touch 3 up", "wait 1");
            Assert.True(motor.IsPrepping());
            Assert.Equal(4, motor.GetAttType());
        }
    }
}
