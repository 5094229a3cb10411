using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class StageObjectTests : StageScene
{
    /// <summary>Something that is not the player, with a collider, away from the player's ground ray.</summary>
    static Collider Thing(string name, string tag = "Untagged")
    {
        GameObject go = Obj(name, null, typeof(BoxCollider));
        go.tag = tag;
        go.transform.position = new Vector3(100, 0, 0);
        return go.GetComponent<Collider>();
    }

    /// <summary>Presses Jump for one frame; the player's vertical speed after it.</summary>
    float Press()
    {
        CrossPlatformInputManager.SetButtonDown("Jump");
        Host.Tick();
        return Body.velocity.y;
    }

    /// <summary>Gravity's part: the player is slowed to 1 upward, so a jump shows as a new vertical speed.</summary>
    void Fall() { Body.velocity = new Vector3(Body.velocity.x, 1, Body.velocity.z); }

    /// <summary>The physics' part of a landing: after some air time, back on the ground, still; the next frames see the ground.</summary>
    void Land()
    {
        Host.Run(0.1f);
        Body.velocity = Vector3.zero;
        Player.transform.position = new Vector3(Player.transform.position.x, 0, Player.transform.position.z);
        Host.Tick();
        Host.Tick();
    }

    [Fact]
    public void G2_RunAndJumps_SteeringGroundJumpAndEveryJumpObject()
    {
        GameObject stage = null;
        BuildStage(0, () =>
        {
            stage = Obj("Stage");
            Obj("HeliTrigger", Obj("Heli", stage, typeof(MeshRenderer)), typeof(HelicopterTrigger));
            Add<SuperJumpColision>("Pudding").PudingText = Obj("PudingText", null, typeof(Text)).GetComponent<Text>();
            Add<JumpBox>("Spring").JumpPower = new Vector3(0, 20, 0);
            Add<FlyBox>("Wings");
            GameObject jelly = Obj("Jelly", stage, typeof(DoTweenJellyTrigger));
            jelly.transform.localPosition = new Vector3(3, 1, 20);
            Obj("JellyTrigger", jelly, typeof(JellyDoubleJumpTrigger));
            GameObject ring = Obj("Ring", stage, typeof(DoTweenSwimTrigger));
            ring.transform.localPosition = new Vector3(-3, 1, 30);
            Obj("RingTrigger", ring, typeof(SwimTrigger));
            GameObject box = Tween("SwimBox").gameObject;
            box.transform.position = new Vector3(50, 0, 0);
            box.AddComponent<BoxCollider>();
            box.AddComponent<AutoDownSwimBox>();
            Move.SwimBox = box;
            PlayerThrow thrower = Add<PlayerThrow>("Thrower");
            thrower.bounceHeightY = 5;
            thrower.bounceHeightZ = 10;
            thrower.IsPreexistenceSpeedZero = true;
        });
        Collider npc = Thing("Npc", "NPC");
        Health.closeReadySet();

        // Steering with the Horizontal axis while running forward.
        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        Host.Run(0.3f);
        Assert.True(Body.velocity.x > 0 && Body.velocity.z > 0 && Player.transform.position.z > 0);
        CrossPlatformInputManager.SetAxis("Horizontal", -1);
        Host.Run(0.5f);
        Assert.True(Body.velocity.x < 0);
        CrossPlatformInputManager.SetAxis("Horizontal", 0);

        // A ground jump, and none in the air.
        Assert.Equal(13f, Press(), 3);
        Host.Run(0.1f);
        Fall();
        Assert.Equal(1f, Press(), 3);

        // The helicopter gives one jump in the air, once; an NPC does not take it.
        GameObject heli = G("Heli");
        Host.Send(G("HeliTrigger"), "OnTriggerEnter", npc);
        Assert.True(heli.GetComponent<MeshRenderer>().enabled);
        Host.Send(G("HeliTrigger"), "OnTriggerEnter", PlayerCol);
        Assert.False(heli.GetComponent<MeshRenderer>().enabled);
        Fall();
        Assert.Equal(13f, Press(), 3);
        Fall();
        Assert.Equal(1f, Press(), 3);
        Host.Send(G("HeliTrigger"), "OnTriggerEnter", PlayerCol);
        Fall();
        Assert.Equal(1f, Press(), 3);

        // Jump box: its own force, for the player only.
        Host.Send(G("Spring"), "OnTriggerEnter", npc);
        Assert.Equal(1f, Body.velocity.y, 3);
        Host.Send(G("Spring"), "OnTriggerEnter", PlayerCol);
        Assert.Equal(20f, Body.velocity.y, 3);

        // Super jump pad: leaving cancels it; inside, the next ground jump uses its force.
        Land();
        GameObject pad = G("Pudding"), text = G("PudingText");
        Host.Send(pad, "OnTriggerEnter", PlayerCol);
        Assert.True(text.activeSelf);
        Host.Send(pad, "OnTriggerExit", PlayerCol);
        Assert.False(text.activeSelf);
        Assert.Equal(13f, Press(), 3);
        Land();
        Host.Send(pad, "OnTriggerEnter", PlayerCol);
        Assert.Equal(50f, Press(), 3);

        // Jelly: rides on the player, gives one double jump, then falls away.
        Land();
        GameObject jelly = G("Jelly");
        Host.Send(G("JellyTrigger"), "OnTriggerEnter", PlayerCol);
        Assert.Same(Player.transform, jelly.transform.parent);
        Assert.Equal(new Vector3(0, 0.5f, 0.005f), jelly.transform.localPosition);
        Assert.Equal(13f, Press(), 3);
        Host.Run(0.1f);
        Fall();
        Assert.Equal(13f, Press(), 3);
        Assert.Null(jelly.transform.parent);
        float jellyY = jelly.transform.position.y;
        Host.Run(0.5f);
        Assert.True(jelly.transform.position.y < jellyY);
        Fall();
        Assert.Equal(1f, Press(), 3);

        // Swim ring: rides on the player and arms the swim box; the next jump drops the ring.
        Land();
        GameObject ring = G("Ring"), box = G("SwimBox");
        Host.Send(box, "OnCollisionEnter", new Collision(Player));
        Assert.Equal(TweenState.Playing, T("SwimBox").state);
        Host.Send(G("RingTrigger"), "OnTriggerEnter", PlayerCol);
        Assert.Same(Player.transform, ring.transform.parent);
        Assert.Equal(new Vector3(0, 1.4f, 0.005f), ring.transform.localPosition);
        Assert.True(box.GetComponent<BoxCollider>().enabled);
        Assert.Equal(TweenState.Rewound, T("SwimBox").state);
        Assert.Equal(13f, Press(), 3);
        Assert.Null(ring.transform.parent);
        Assert.False(box.GetComponent<BoxCollider>().enabled);

        // Fly box: half-force jumps in the air, again and again.
        Host.Run(0.1f);
        Host.Send(G("Wings"), "OnTriggerEnter", PlayerCol);
        Fall();
        Assert.Equal(6.5f, Press(), 3);
        Fall();
        Assert.Equal(6.5f, Press(), 3);

        // A throw replaces the player's motion with its impulse.
        Body.velocity = new Vector3(3, 1, 9);
        G("Thrower").GetComponent<PlayerThrow>().doThrow();
        Assert.Equal(new Vector3(0, 5, 10), Body.velocity);

        // Death brings the helicopter, the jelly and the ring back, and stops their falls.
        Host.Send(box, "OnCollisionEnter", new Collision(Player));
        Die();
        Assert.True(heli.GetComponent<MeshRenderer>().enabled);
        Host.Run(1f);
        Assert.Same(stage.transform, jelly.transform.parent);
        Assert.Equal(new Vector3(3, 1, 20), jelly.transform.localPosition);
        Assert.Same(stage.transform, ring.transform.parent);
        Assert.Equal(new Vector3(-3, 1, 30), ring.transform.localPosition);
        Assert.Equal(TweenState.Rewound, T("SwimBox").state);
        Host.Send(G("HeliTrigger"), "OnTriggerEnter", PlayerCol);
        Assert.Equal(1, Move.GimBobJump);
    }

    [Fact]
    public void G3_StageObjects_PlayPauseRestartOnContactAndRewindOnDeath()
    {
        BuildStage(0, () =>
        {
            Tween("Door").gameObject.AddComponent<DoTweenTrigger>().IsCollisionEvent = true;
            DoTweenTargetTrigger bridge = Add<DoTweenTargetTrigger>("BridgeTrigger");
            bridge.IsCollisionEvent = true;
            bridge.TargetObject = Tween("Bridge").gameObject;
            DoTweenTargetList logs = Add<DoTweenTargetList>("LogTrigger");
            logs.IsCollisionEvent = true;
            logs.TargetList = new List<GameObject> { Tween("Log1").gameObject, Tween("Log2").gameObject };
            DoTweenTargetListForNotPlayer rocks = Add<DoTweenTargetListForNotPlayer>("RockTrigger");
            rocks.IsCollisionEvent = true;
            rocks.TargetList = new List<GameObject> { Tween("Rock", Obj("Cliff")).gameObject };
            Add<DoTweenStopTrigger>("SawStop").TargetList = new List<GameObject> { Tween("Saw1", null, true).gameObject };
            DoTweenStopByObject byBall = Add<DoTweenStopByObject>("BallStop");
            byBall.ColObject = Thing("Ball").gameObject;
            byBall.TargetList = new List<GameObject> { Tween("Saw2", null, true).gameObject };
            DoTweenRepeatByObjectCollision gate = Add<DoTweenRepeatByObjectCollision>("Gate");
            gate.CollObject = Thing("Car", "NPC").gameObject;
            gate.Target = Tween("Barrier").gameObject;
            Add<DoTweenHeliCopterTrigger>("Rotor");
            CameraPauseTrigger camLock = Add<CameraPauseTrigger>("CamLock");
            camLock.LockCameraPos = new Vector3(4, 0, 30);
            camLock.MovingTime = 1;
            camLock.SplitAmount = 4;
            Add<BigSizeTrigger>("Mushroom").targetSize = 2;
            GameObject snow = Obj("SnowBall");
            Obj("Hold0", snow);
            Obj("Hold1", snow);
            Add<SnowBallTrigger>("SnowTrigger", snow);
            GameObject crate = Obj("Crate", Obj("Shelf"), typeof(DOTweenAnimation), typeof(Rigidbody), typeof(ParentRewind));
            crate.GetComponent<DOTweenAnimation>().autoPlay = false;
            crate.transform.localPosition = new Vector3(1, 2, 3);
            crate.GetComponent<ParentRewind>().InitKinematic = true;
            Add<DontDestroyObject>("Music");
        });
        Collider npc = Thing("Npc", "NPC");

        // Contact plays: the player's for the player triggers (an NPC's is ignored), by trigger or collision.
        Host.Send(G("Door"), "OnTriggerEnter", npc);
        Assert.Equal(TweenState.Rewound, T("Door").state);
        Host.Send(G("Door"), "OnTriggerEnter", PlayerCol);
        Host.Send(G("BridgeTrigger"), "OnCollisionEnter", new Collision(Player));
        Host.Send(G("LogTrigger"), "OnTriggerEnter", PlayerCol);
        foreach (string n in new[] { "Door", "Bridge", "Log1", "Log2" }) Assert.Equal(TweenState.Playing, T(n).state);

        // The not-player list: an NPC plays and detaches its targets, once.
        Host.Send(G("RockTrigger"), "OnTriggerEnter", PlayerCol);
        Assert.Equal(TweenState.Rewound, T("Rock").state);
        Host.Send(G("RockTrigger"), "OnTriggerEnter", npc);
        Assert.Equal(TweenState.Playing, T("Rock").state);
        Assert.Null(G("Rock").transform.parent);
        T("Rock").DOPause();
        Host.Send(G("RockTrigger"), "OnTriggerEnter", npc);
        Assert.Equal(TweenState.Paused, T("Rock").state);

        // Stops: the player pauses the saw; only the named ball (not a look-alike) pauses the other.
        Host.Send(G("SawStop"), "OnTriggerEnter", npc);
        Assert.Equal(TweenState.Playing, T("Saw1").state);
        Host.Send(G("SawStop"), "OnTriggerEnter", PlayerCol);
        Assert.Equal(TweenState.Paused, T("Saw1").state);
        Host.Send(G("BallStop"), "OnTriggerEnter", Thing("Ball"));
        Assert.Equal(TweenState.Playing, T("Saw2").state);
        Host.Send(G("BallStop"), "OnTriggerEnter", G("Ball").GetComponent<Collider>());
        Assert.Equal(TweenState.Paused, T("Saw2").state);

        // The gate: an object tagged like the car plays the barrier, the next contact restarts it.
        Host.Send(G("Gate"), "OnTriggerEnter", PlayerCol);
        Assert.Equal(TweenState.Rewound, T("Barrier").state);
        Host.Send(G("Gate"), "OnTriggerEnter", npc);
        Host.Run(0.2f);
        Assert.True(T("Barrier").elapsed > 0.1f);
        Host.Send(G("Gate"), "OnCollisionEnter", new Collision(npc.gameObject));
        Assert.Equal(TweenState.Playing, T("Barrier").state);
        Assert.Equal(0f, T("Barrier").elapsed);

        // Big size compounds on each entry, for the player only.
        Host.Send(G("Mushroom"), "OnTriggerEnter", PlayerCol);
        Host.Send(G("Mushroom"), "OnTriggerEnter", PlayerCol);
        Host.Send(G("Mushroom"), "OnTriggerEnter", npc);
        Assert.Equal(4f, Player.transform.localScale.y, 3);
        Assert.Equal(1f, npc.transform.localScale.y, 3);

        // The camera stops following and moves to the lock in 4 steps over 1 s; a 0 keeps that axis.
        Host.Send(G("CamLock"), "OnTriggerEnter", PlayerCol);
        Assert.False(Cam.GetComponent<CameraFollow>().enabled);
        Host.Run(0.3f);
        Assert.Equal(new Vector3(1, 5, 0), Cam.transform.position);
        Host.Run(0.8f);
        Assert.Equal(new Vector3(4, 5, 30), Cam.transform.position);

        // Things the run moved, before the death.
        G("Rotor").transform.DOMove(new Vector3(0, 10, 0), 5f);
        GameObject crate = G("Crate");
        crate.transform.SetParent(null);
        crate.transform.localPosition = new Vector3(9, 9, 9);
        crate.GetComponent<Rigidbody>().isKinematic = false;
        crate.GetComponent<Rigidbody>().velocity = new Vector3(1, 0, 0);
        T("Crate").DOPlay();

        // The snowball holds the player, takes its skin and camera point, and kills it after 1 s.
        Host.Send(G("SnowTrigger"), "OnTriggerEnter", PlayerCol);
        Assert.Same(G("Hold0").transform, Move.CharacterSkin.transform.parent);
        Assert.Same(G("Hold1").transform, G("CameraPoint").transform.parent);
        Assert.False(Move.PlayerShadow.activeSelf);
        Assert.Equal(0f, Move.accel);
        Host.Run(0.9f);
        Assert.False(Health.IsDead);
        Host.Run(0.2f);
        Assert.True(Health.IsDead);

        // Health.OnDie (0.5 s after death) rewinds them.
        Host.Run(0.5f);
        foreach (string n in new[] { "Door", "Bridge", "Log1", "Log2", "Barrier", "Crate" }) Assert.Equal(TweenState.Rewound, T(n).state);
        Assert.Equal(TweenState.Paused, T("Saw1").state);
        Assert.Same(G("Shelf").transform, crate.transform.parent);
        Assert.Equal(new Vector3(1, 2, 3), crate.transform.localPosition);
        Assert.Equal(Vector3.zero, crate.GetComponent<Rigidbody>().velocity);
        Assert.True(crate.GetComponent<Rigidbody>().isKinematic);
        float rotorY = G("Rotor").transform.position.y;
        Host.Run(0.5f);
        Assert.Equal(rotorY, G("Rotor").transform.position.y);
        Host.Send(G("RockTrigger"), "OnTriggerEnter", npc);
        Assert.Equal(TweenState.Playing, T("Rock").state);

        // The kept object outlives the stage scene.
        SceneManager.LoadScene(1);
        Assert.Null(G("Player"));
        Assert.NotNull(G("Music"));
    }

    [Fact]
    public void G3_TweenTriggersWithoutContactEventPlayOnEnableAndIgnoreContacts()
    {
        BuildStage(0, () =>
        {
            Tween("Door").gameObject.AddComponent<DoTweenTrigger>();
            Add<DoTweenTargetTrigger>("NoTarget");
            Add<DoTweenTargetList>("LogTrigger").TargetList = new List<GameObject> { Tween("Log1").gameObject };
        });
        Assert.Equal(TweenState.Playing, T("Door").state);
        Assert.Equal(TweenState.Playing, T("Log1").state);
        GameObject door = G("Door");
        door.SetActive(false);
        Assert.Equal(TweenState.Rewound, door.GetComponent<DOTweenAnimation>().state);
        door.SetActive(true);
        Assert.Equal(TweenState.Playing, T("Door").state);
        T("Log1").DOPause();
        Host.Send(G("LogTrigger"), "OnTriggerEnter", PlayerCol);
        Assert.Equal(TweenState.Paused, T("Log1").state);
        // A trigger left without its target does nothing, on contact or on death.
        Host.Send(G("NoTarget"), "OnTriggerEnter", PlayerCol);
        Die();
        Assert.Equal(TweenState.Rewound, T("Door").state);
    }
}
