/*
 * Checks tagging by click: a ClickDetector on the main camera turns a Fire1 press at the screen
 * centre, aimed at a monster owned by player 2, into a change of GameLogic.playerWhoIsIt. That
 * change happens only while the local player is it.
 */
using UnityEngine;
using Xunit;

public class TagTests : GameTest
{
    [Fact]
    public void Clicking_the_other_players_monster_makes_its_owner_it()
    {
        HumanMatch();
        var cam = new GameObject("TagCamera") { tag = "MainCamera" }.AddComponent<Camera>();
        cam.transform.position = new Vector3(100, 5, 100);
        cam.gameObject.AddComponent<ClickDetector>();
        var monster = new GameObject("monsterprefab");
        monster.AddComponent<Collider>();
        monster.AddComponent<PhotonView>().owner = new PhotonPlayer(2);
        // The clone sits 10 units straight ahead of the camera, so a centre-screen click lands on
        // its collider; the template is then destroyed.
        Object.Instantiate(monster, new Vector3(100, 5, 110), Quaternion.identity);
        Object.Destroy(monster);
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);

        // While player 3 is it, the click must leave playerWhoIsIt unchanged.
        GameLogic.playerWhoIsIt = 3;
        Input.held.Add("Fire1");
        Do("wait 0.2");
        Assert.Equal(3, GameLogic.playerWhoIsIt);

        // Once the local player is it, a press and release makes the monster's owner, player 2,
        // it.
        GameLogic.playerWhoIsIt = PhotonNetwork.player.ID;
        Do("wait 0.1");
        Input.held.Remove("Fire1");
        Do("wait 0.1");
        Assert.Equal(2, GameLogic.playerWhoIsIt);
    }
}
