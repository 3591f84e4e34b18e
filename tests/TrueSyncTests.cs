/*
 * Builds a scene with a sync manager, camera, input manager and two players, lets the menu join a
 * room, then clicks start and checks the scene loads. Axis and jump input then drive the first
 * player's velocity, facing scale, animator state and camera target, with no engine errors.
 */
using System.Linq;
using TrueSync;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TrueSyncTests : EngineTest
{
    [Fact]
    public void MasterStartsTheSceneAndSyncedInputDrivesThePlayer()
    {
        // Assigned by the scene builder below and read only after start loads the scene.
        PlayerManagerTrueSync player = null;
        SceneManager.RegisterScene("TrueSyncScene", () =>
        {
            Make<TrueSyncManager>();
            Make<CameraFollow>("Main Camera");
            Make<InputManagerNet>();
            player = Make<PlayerManagerTrueSync>("Player");
            player.speed = 8;
            player.jumpForce = 12;
            player.gameObject.AddComponent<Animator>();
            player.gameObject.AddComponent<TSRigidBody2D>();
            player.gameObject.AddComponent<TSTransform2D>();
            // The other player's object starts after this client's: the camera stays on this one.
            PlayerManagerTrueSync other = Make<PlayerManagerTrueSync>("Player2");
            // Id 2 gives this object a different owner from the first player.
            other.owner = new TSPlayerInfo { Id = 2 };
            other.gameObject.AddComponent<Animator>();
            other.gameObject.AddComponent<TSRigidBody2D>();
        });
        Make<MenuTrueCtrl>();
        // Four frames let the menu join the room and show its labels.
        Engine.Frames(4);
        Assert.Equal("room1", PhotonNetwork.room.Name);
        Assert.Equal(new[] { "players: 1", "start" }, GUI.Shown.ToArray());

        GUI.Click("start");
        Engine.Frame();
        Assert.Equal("TrueSyncScene", SceneManager.GetActiveScene().name);

        Input.SetAxis("Horizontal", 0.75f);
        Engine.Frame();
        // Horizontal axis 0.75 times speed 8 gives 6.
        Assert.Equal(6f, (float)player.tsRigidBody2D.velocity.x);
        Assert.Equal(0.3f, player.transform.localScale.x);
        Assert.Same(player.gameObject, CameraFollow.instance.cel);

        Press("Jump");
        Input.SetAxis("Horizontal", -0.5f);
        Engine.Frame();
        // Jump sets vertical velocity to jumpForce 12, while the negative axis flips the scale
        // sign.
        Assert.Equal(12f, (float)player.tsRigidBody2D.velocity.y);
        Assert.Equal(3, player.GetComponent<Animator>().GetInteger("State"));
        Assert.Equal(-0.3f, player.transform.localScale.x);
        Engine.Frame();
        Assert.Equal(2, player.GetComponent<Animator>().GetInteger("State"));
        Assert.Empty(Engine.errors);
    }
}
