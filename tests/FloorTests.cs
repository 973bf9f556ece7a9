/*
 * Checks the floor cycle through Play's commands: the start pod and the typed objective, the first
 * wave, the door that opens once a floor is cleared, and the fade into the next floor. Loot
 * gathers every sprite in the scene whose name contains Potion or PowerUp, so clones count too.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class FloorTests
{
    static SpriteRenderer[] Loot() =>
        Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.name.Contains("Potion") || r.name.Contains("PowerUp")).ToArray();

    [Fact]
    public void PlayerWaitsForThePodDoorAndTheObjectiveIsTypedWithTheNextSubjectEachLoad()
    {
        Menu();
        Do("click StartGame", "wait 1.1", "key 0 1", "wait 1.8");
        // After 1.1 s to start and 1.8 s of holding up, the player is still held at y = −10 in the
        // pod.
        Assert.Equal(-10f, Player.transform.position.y);
        Do("wait 0.3");
        Assert.True(Player.transform.position.y > -10f);
        // 0.3 s later it has moved, and the pod door has slid left past x = −0.4.
        Assert.True(Find("PodDoor").transform.position.x < -0.4f);
        Do("key 0 0", "wait 0.2");
        Assert.Equal("Welcome subject 0.", Text("TextObjective"));
        Do("wait 4.1");
        // The objective types itself: the greeting is up at 0.2 s, the objective 4.1 s later.
        Assert.Equal("Your objective: KILL THEM ALL!", Text("TextObjective"));
        Do("click Retry");
        Player.SendMessage("TakeDamage", 1000);
        Do("click Retry", "wait 2.2");
        // The subject number rises from 0 to 1 across the reload after death.
        Assert.Equal("Welcome subject 1.", Text("TextObjective"));
    }

    [Fact]
    public void FirstWaveBringsTwoEnemiesAwayFromThePlayerAndClearingItOpensTheDoor()
    {
        IntoGame();
        Assert.Equal("Floor 1", Text("txt_wave"));
        Assert.Equal(2, Enemies.Length);
        // Both spawn at least 5 units from the player's start at (0, −10).
        Assert.All(Enemies, e => Assert.True(Vector3.Distance(At(e), new Vector2(0, -10)) >= 5));
        Assert.All(Enemies, e => Assert.Equal("100/100", Health(e)));
        Assert.Null(Find("DoorOpen"));
        KillAll();
        Do("wait 1");
        Assert.NotNull(Find("DoorOpen"));
        Assert.Null(Find("DoorClosed"));
        Assert.True(Find("Door").GetComponent<BoxCollider2D>().enabled);
        // The message is still being typed, so only the prefix typed so far is compared.
        Assert.StartsWith("Good job.".Substring(0, Text("TextObjective").Length), Text("TextObjective"));
        Do("wait 2.5");
        Assert.StartsWith("Proceed", Text("TextObjective"));
    }

    [Fact]
    public void OpenDoorLeadsToTheNextFloorWithStrongerEnemiesAndNoPodOrLoot()
    {
        IntoGame();
        foreach (EnemyHealth e in Enemies)
        {
            e.GetComponent<LootTable>().enemyDropChance = 100;
            // A sure drop weighted on the first two items puts loot on the floor, so the later
            // empty check shows the next floor leaves it behind.
            e.GetComponent<LootTable>().itemWeights = new[] { 1, 1, 0, 0, 0, 0 };
        }
        KillAll();
        Do("wait 1");
        Assert.NotEmpty(Loot());
        // Stands below the door at (0, 11.5), then walks up through it.
        WalkTo(new Vector2(0, 11.5f), 0.3f);
        Do("key 0 1", "wait 0.7", "key 0 0");
        Assert.True(Find("fade_img").GetComponent<Image>().canvasRenderer.GetAlpha() > 0.3f);
        // Mid fade, with alpha above 0.3, the floor label has not changed yet.
        Assert.Equal("Floor 1", Text("txt_wave"));
        Do("wait 0.8");
        Assert.Equal("Floor 2", Text("txt_wave"));
        Assert.Null(Find("Pod"));
        Assert.InRange(Enemies.Length, 2, 5);
        // Floor 2 spawns two to five enemies, each at 110 health, 10 over floor 1.
        Assert.All(Enemies, e => Assert.Equal("110/110", Health(e)));
        Assert.Empty(Loot());
        Do("wait 1.1");
        Assert.Equal(0f, Find("fade_img").GetComponent<Image>().canvasRenderer.GetAlpha());
        Assert.NotNull(Find("DoorClosed"));
        // Once the fade ends, the door is closed again with its collider off.
        Assert.False(Find("Door").GetComponent<BoxCollider2D>().enabled);
    }
}
