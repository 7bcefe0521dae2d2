using UnityEngine;
using Xunit;

// Jobs 17 to 21: the battle.
public class BattleTests : Game
{
    [Fact]
    public void TappingTheCreatorSpendsCostAndBrainThenSpawnsAZombie()
    {
        Battle b = StartBattle();
        int money = b.Vars.PlMoney;
        Host.Click(b.Creator.gameObject);
        Assert.Equal(money - b.Creator.cost, b.Vars.PlMoney);
        Assert.Equal(1, b.Vars.PlMozgi);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Zombie"));
        Host.Run(2.1f);
        GameObject[] zombies = GameObject.FindGameObjectsWithTag("Zombie");
        Assert.Single(zombies);
        Assert.InRange(zombies[0].transform.position.x, b.ZombieSpawns[0].position.x, b.ZombieSpawns[0].position.x + 2.6f);
    }
}
