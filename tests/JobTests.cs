/*
 * Drives the golem example end to end on top of GameTest: each test starts from a freshly loaded
 * Level, places the player or golem by setting positions, runs 1/60 s frames with keys held, then
 * checks Flags state, positions and the printed console text. Printed lines serve as the record of
 * events, so counting them shows that something happened exactly once. The head-look and footstep
 * tests instead build or call components directly, stepping the engine by hand or not at all.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class JobTests : GameTest
{
    [Fact]
    public void IdleGolemEatsAtASpotInRangeAndWandersWhenNoneIsNear()
    {
        var golem = Golem;
        var agent = golem.GetComponent<NavMeshAgent>();
        Player.position = new Vector3(100, 0, -100);
        // The chained assignment makes every eat and idle timer last 1 s, so the timing holds:
        // after 2 s the golem should have stopped within foodStoppingDistance of the spot at (6,
        // 0, 28), and one more second lets the eat timer finish.
        golem.minEatTime = golem.maxEatTime = golem.minIdleTime = golem.maxIdleTime = 1;
        Run(2);
        Assert.True(agent.isStopped);
        Assert.True(Vector3.Distance(golem.transform.position, new Vector3(6, 0, 28)) <= golem.foodStoppingDistance);
        Run(1);
        Assert.Contains("HandleEatTimerFinished", Output);

        // The golem is moved to (-40, 0, 0); the new destination must sit on the ground plane and
        // lie between 0.01 and maxWanderDist from that start, so a destination equal to the start
        // fails.
        var start = golem.transform.position = new Vector3(-40, 0, 0);
        Run(1);
        Assert.Equal(0, agent.destination.y);
        Assert.InRange(Vector3.Distance(agent.destination, start), 0.01f, golem.maxWanderDist);
    }

    [Fact]
    public void UnbondedGolemBacksAwayFromAnEmptyHandedPlayerAndWatchesOneWithACrystal()
    {
        // The player stands 8 units from the golem; the golem must then end up more than 8.5 away,
        // so backing off by over half a unit is required.
        Player.position = Golem.transform.position + new Vector3(0, 0, -8);
        Run(0.3f);
        Assert.Contains(Messages.GolemIsAfraid, Output);
        Assert.True(Vector3.Distance(Player.position, Golem.transform.position) > 8.5f);
        Run(1);
        Assert.Contains("HandlePlayerLeftAwareness", Output);
        Assert.True(Golem.GetComponent<NavMeshAgent>().isStopped);

        // With a crystal in hand the afraid message count stays at the one printed earlier, and
        // the distance stays 8 to three decimal places, meaning the golem held still.
        Flags.Instance.HoldingRedCrystal = true;
        Player.position = Golem.transform.position + new Vector3(0, 0, -8);
        Run(1);
        Assert.Equal(1, Count(Messages.GolemIsAfraid));
        Assert.Equal(8, Vector3.Distance(Player.position, Golem.transform.position), 3);
    }

    [Fact]
    public void OfferedCrystalBringsTheGolemToEatItAndBond()
    {
        // Stepping onto the crystal is expected to pick it up: the flag is set and the object is
        // gone, so Find returns null.
        Player.position = GameObject.Find("Red Crystal").transform.position;
        Run(0.1f);
        Assert.True(Flags.Instance.HoldingRedCrystal);
        Assert.Null(GameObject.Find("Red Crystal"));

        Player.position = Golem.transform.position + new Vector3(0, 0, -8);
        Run(5, KeyCode.E);
        Assert.Equal(1, Flags.Instance.GolemBondLevel);
        Assert.False(Flags.Instance.HoldingRedCrystal);
        Assert.Contains(Messages.Bond1, Output);
        Assert.Equal("Golem Icon", Find<Image>("Tutorial Icon").sprite.name);
        Assert.Contains("Golem Theme (loop)", Output);
    }

    [Fact]
    public void GolemHearsOnlyKnownCommandsFromWithinRange()
    {
        var agent = Golem.GetComponent<NavMeshAgent>();
        Flags.Instance.LevelUpGolemBond(1);
        // At 30 units command 1 must not bring the golem to the player: its destination stays over
        // 1 unit away. At 11 units the same key works.
        Player.position = Golem.transform.position + new Vector3(0, 0, -30);
        Run(0.1f);
        Run(0.1f, KeyCode.Alpha1);
        Assert.True(Vector3.Distance(agent.destination, Player.position) > 1);

        Player.position = Golem.transform.position + new Vector3(0, 0, -11);
        Run(0.1f);
        Run(0.1f, KeyCode.Alpha1);
        // At bond level 1 only command 1 is known, so key 2 must not undo the follow; after 3 s
        // the golem is within playerStoppingDistance.
        Run(0.1f, KeyCode.Alpha2);
        Run(3);
        Assert.InRange(Vector3.Distance(Golem.transform.position, Player.position), 0, Golem.playerStoppingDistance);
    }

    [Fact]
    public void BondZoneLevelsUpAndCalmZoneDisablesTheFearZone()
    {
        // Visit leaves the golem in the zone for one frame, then moves it away so the zone can be
        // entered afresh.
        Visit("Bond 2 Zone");
        Assert.Equal(2, Flags.Instance.GolemBondLevel);
        Assert.Contains(Messages.Bond2, Output);
        Assert.Contains("Success 2", Output);

        // Calm is visited before fear, so the absent fear message shows that the fear zone was
        // turned off.
        Visit("Calm Zone");
        Visit("Fear Zone");
        Assert.DoesNotContain("Forcing fear", Output);
    }

    [Fact]
    public void FearZoneFiresOnceAndAnOfferedCrystalTurnsItOffForGood()
    {
        Visit("Fear Zone");
        Visit("Fear Zone");
        Assert.Equal(1, Count("Forcing fear on golem."));

        var fear = Find<GolemTrigger>("Fear Zone");
        // Clearing both flags lets the zone fire again, so only the crystal offered with E keeps
        // the count at 1.
        fear.Triggered = fear.TriggerOnce = false;
        Flags.Instance.HoldingRedCrystal = true;
        Visit("Fear Zone", KeyCode.E);
        Visit("Fear Zone");
        Assert.Equal(1, Count("Forcing fear on golem."));
    }

    [Fact]
    public void BondLevelNeverGoesDownAndDebugLevelStandsForIt()
    {
        var flags = Flags.Instance;
        flags.debugLevel = 1;
        Assert.True(flags.KnowsCommand(1));
        Assert.False(flags.KnowsCommand(2));
        flags.debugLevel = 0;
        Assert.False(flags.KnowsCommand(1));

        // Levels 2, 1, 2 in turn: the level stays 2, the level 2 message prints once and level 1's
        // never prints.
        flags.LevelUpGolemBond(2);
        flags.LevelUpGolemBond(1);
        flags.LevelUpGolemBond(2);
        Assert.Equal(2, flags.GolemBondLevel);
        Assert.Equal(1, Count(Messages.Bond2));
        Assert.DoesNotContain(Messages.Bond1, Output);
    }

    [Fact]
    public void GolemOnTheSwitchOpensTheDoorsOnce()
    {
        var doors = Find<Doors>("Doors");
        // Each door must move once by moveDistance in opposite directions even though the switch
        // is visited twice.
        var (left, right) = (doors.left.localPosition.x, doors.rght.localPosition.x);
        Visit("Switch");
        Run(doors.moveTime);
        Visit("Switch");
        Run(doors.moveTime);
        Assert.Equal(left + doors.moveDistance, doors.left.localPosition.x, 3);
        Assert.Equal(right - doors.moveDistance, doors.rght.localPosition.x, 3);
        Assert.Equal(1, Count("Success 1"));
    }

    [Fact]
    public void SmashedGolemRestartsTheLevel()
    {
        var golem = Golem;
        var rock = GameObject.Find("Smashing Rock").transform;
        Flags.Instance.HoldingRedCrystal = true;
        golem.transform.position = rock.position;
        Run(0.1f);
        var ragdoll = GameObject.Find("Golem Ragdoll(Clone)");
        Assert.True(ragdoll.GetComponent<Rigidbody>().velocity.normalized == rock.forward);
        Assert.False(golem.golemRenderers[0].enabled);
        Assert.Contains("The golem was smashed", Output);

        // Waits the ragdoll's lifetime plus the fade and a 0.2 s margin; two scene lines count the
        // load done in the GameTest constructor and the restart.
        Run(ragdoll.GetComponent<AutoDeath>().DieAfter + Find<UI>("GameController").fadeTime + 0.2f);
        // The old golem reference reads as null, while the Golem property finds the rebuilt one.
        Assert.True(golem == null);
        Assert.True(Golem.golemRenderers[0].enabled);
        Assert.False(Flags.Instance.HoldingRedCrystal);
        Assert.Equal(2, Count("[scene] Level"));
    }

    [Fact]
    public void FinishLoadsTheEndWhichQuitsOnceAfterItsMessageAndFade()
    {
        Player.position = GameObject.Find("Finish").transform.position;
        // After 5 s the message is shown but no quit yet; 3 more seconds bring exactly one quit.
        Run(5);
        Assert.Contains("Thanks for playing!", Output);
        Assert.DoesNotContain("Application.Quit", Output);
        Run(3);
        Assert.Equal(1, Count("Application.Quit"));
    }

    [Fact]
    public void CameraSettlesBehindAnAnchorLeaningTowardTheGolem()
    {
        Player.position = Vector3.zero;
        Golem.transform.position = new Vector3(10, 0, 0);
        Golem.gameObject.SetActive(false);
        Run(3);
        var camera = GameObject.FindGameObjectWithTag("MainCamera").transform;
        // The expected anchor (1, 0, 0) is one tenth of the way from the player at the origin to
        // the golem at (10, 0, 0).
        Assert.Equal(16, Vector3.Distance(camera.position, new Vector3(1, 0, 0)), 2);
    }

    [Fact]
    public void HeadTurnsTowardItsTargetCutDownBeyondTheLimit()
    {
        Transform Rig(float degrees)
        {
            var look = new GameObject("Rig").AddComponent<HeadLookController>();
            look.root = look.transform;
            look.head = new GameObject("Head").transform;
            look.LookTarget = new GameObject("Target").transform;
            // The target lies on the unit circle in the XZ plane, the given number of degrees from
            // +z: sine gives x, cosine gives z.
            look.LookTarget.position = new Vector3((float)Math.Sin(degrees * Math.PI / 180), 0, (float)Math.Cos(degrees * Math.PI / 180));
            return look.head;
        }
        var (far, near) = (Rig(100), Rig(30));
        Engine.Step(1 / 3f);
        // The 100-degree target is expected to turn the head only 50 degrees, while the 30-degree
        // one is reached in full within the single 1/3 s step.
        Assert.Equal(50, Vector3.Angle(far.forward, Vector3.forward), 0.5);
        Assert.Equal(30, Vector3.Angle(near.forward, Vector3.forward), 0.5);
    }

    [Fact]
    public void FootstepPlaysTheSurfaceClipsAndPutsDustAtTheFoot()
    {
        var steps = Golem.GetComponent<FootstepPlayer>();
        // Surface flag 1 is expected to give the gravel clips, and foot index 0 puts the dust at
        // the left foot's position.
        steps.surfaceFlag = 1;
        steps.AnimEventFootstep(0);
        Assert.Contains("Gravel Step", Output);
        Assert.True(GameObject.Find("Dust(Clone)").transform.position == steps.dustFxPositionLeft.position);
    }
}
