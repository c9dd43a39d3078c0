using Xunit;

namespace Game.Tests
{
    public class PlayerTests : PlayTest
    {
        [Fact]
        public void ShieldTakesAHitBeforeHealth()
        {
            StartRun();
            PlayerController player = PlayerController.Instance;
            player.maxShield = player.currentShield = 2f;
            float health = player.playerHealth;

            player.TakeDamage(3f);
            session.Frames(1);

            Assert.Equal(0f, player.currentShield);
            Assert.Equal(health - 1f, player.playerHealth, 3);
        }
    }
}
