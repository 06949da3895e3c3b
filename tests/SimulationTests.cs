// The evacuation simulation's jobs: a luggage level on land and a life-vest level on water run from the scenario to
// the last passenger out, and the crew open the exits and direct the flow.
using System.Linq;
using Schemas;
using UnityEngine;
using Xunit;

public class SimulationTests : GameTest
{
    /// <summary>
    /// xUnit creates a new instance for each test, so the scenes are hosted again before every
    /// test.
    /// </summary>
    public SimulationTests() { AeroScene.HostScenes(); }

    /// <summary>The leaf behaviours a person started, in order, among the given names.</summary>
    static string[] Steps(SimulationManager sim, GameObject person, params string[] names)
    {
        // Keeps the queue's order and any repeats. It takes only entries that started and whose
        // subject is this exact person object, compared by reference, and whose action is one of
        // the given names.
        return sim.runtimeEventQueue.Where(e => e.started && ReferenceEquals(e.subject, person) && names.Contains(e.action)).Select(e => e.action).ToArray();
    }

    /// <summary>
    /// The default of -1 tells an unset key apart from a stored 0, so the star checks can see which
    /// stars were never written.
    /// </summary>
    static int Pref(string key) { return PlayerPrefs.GetInt(key, -1); }

    [Fact]
    public void LuggageLevelRunsToTheLastPassengerOutAndScores()
    {
        SimulationManager sim = AeroScene.Play(AeroLevelChoice.AeroGameVersion.Luggage, 4);
        GameObject window = sim.passengers[4].gameObject;
        Assert.Equal((FlightPhaseType.Landing, true), (sim.GetCurrentFlightPhase(), sim.doors[0].openable));
        Assert.Equal("B03", sim.passengers[4].currentSeat.gameObject.name);
        // The whole level must finish within 60 seconds of run time.
        Assert.True(Host.RunUntil(() => sim.gameCompleted, 60f));

        string[] leaves = { "UnfastenSeatBelt", "StandUp", "SideStep", "StepOnAisle", "TakeLuggage", "MoveOnAisle", "Wait", "EnterFLDoor", "EvacuationCompleted" };
        // The window passenger must start exactly these leaves, in this order, each once.
        Assert.Equal(leaves, Steps(sim, window, leaves));
        Assert.Equal(3, sim.errorObservedFrequencies[3]);
        Assert.Equal(3, sim.exitLuggages);
        Assert.Empty(sim.passengersToEvacuate);
        // The cast truncates elapsed time to whole seconds. The score is the remaining seconds
        // times 250, so 80 seconds left gives 20000.
        int secondsLeft = sim.maxTime - (int)sim.secondsElapsed;
        Assert.InRange(secondsLeft, 50, 110);
        Assert.Equal(secondsLeft * 250, Pref("AeroSimsLuggageLevel4Score"));
        // Stars 1 and 3 are stored as 1. Star 2 is never written and reads -1.
        Assert.Equal(new[] { 1, -1, 1 }, new[] { Pref("AeroSimsLuggageLevel4Star1"), Pref("AeroSimsLuggageLevel4Star2"), Pref("AeroSimsLuggageLevel4Star3") });
        Assert.True(Object.FindObjectOfType<AeroUI>().transform.Find("ResultPanel").gameObject.activeSelf);
    }

    [Fact]
    public void LifeVestLevelCountsMissingAndUninflatedVests()
    {
        SimulationManager sim = AeroScene.Play(AeroLevelChoice.AeroGameVersion.LifeVest, 4);
        Passenger first = sim.passengers[0];
        GameObject late = sim.passengers[1].gameObject;
        // At the moment the first passenger reaches the combined inflate-and-exit leaf, it wears
        // its vest but has not yet inflated it.
        Assert.True(Host.RunUntil(() => first.currentLeafBehavior.Name == "InflateAndExitFLDoorOnRaft", 30f));
        Assert.True(sim.evacuationIsOnWater);
        Assert.True(first.hasLifeVest && !first.hasInflatedLiveVest);
        // Unity's overloaded boolean test on an object turns true here once the passenger's object
        // is destroyed on leaving. By then its vest must be inflated.
        Assert.True(Host.RunUntil(() => !first, 5f));
        Assert.True(first.hasInflatedLiveVest);
        Assert.True(Host.RunUntil(() => sim.gameCompleted, 60f));

        string[] leaves = { "TakeAndWearLifeVest", "StepOnAisle", "InflateLifeVest", "MoveOnAisle", "ExitFLDoorOnRaft", "InflateAndExitFLDoorOnRaft" };
        // Unlike the first passenger, the late one inflates its vest in the aisle and then uses
        // the plain ExitFLDoorOnRaft, never the combined leaf.
        Assert.Equal(new[] { "TakeAndWearLifeVest", "StepOnAisle", "InflateLifeVest", "MoveOnAisle", "ExitFLDoorOnRaft" }, Steps(sim, late, leaves));
        Assert.Equal(new[] { 0, 1, 0, 0, 1, 1, 0, 3 }, sim.errorObservedFrequencies);
        Assert.Equal(1, sim.missingLifeVests);
        Assert.Equal(1, sim.notInflatedLifeVests);
        Assert.Equal((sim.maxTime - (int)sim.secondsElapsed) * 250, Pref("AeroSimsLifeVestLevel4Score"));
        Assert.Equal(-1, Pref("AeroSimsLifeVestLevel4Star2"));
    }

    [Fact]
    public void APassengerTakenAwayWhileWaitingForAHeldExitLeavesItHeld()
    {
        SimulationManager sim = AeroScene.Play(AeroLevelChoice.AeroGameVersion.LifeVest, 4);
        Passenger first = sim.passengers[0], last = sim.passengers[5];
        // The wait ends once door 0 is held by the first passenger at its combined exit leaf.
        Assert.True(Host.RunUntil(() => first.currentLeafBehavior.Name == "InflateAndExitFLDoorOnRaft" && !sim.doors[0].free, 30f));
        // The last passenger is sent to the same held exit, and one frame lets it start waiting.
        // Switching it to another exit afterwards must not free the door the first passenger still
        // holds.
        last.SetTrackBehavior(new PersonBehaviorType { Name = "InflateAndExitFLDoorOnRaft", Target = "L1" });
        Host.Frame();
        last.SetTrackBehavior(new PersonBehaviorType { Name = "ExitPlane", Target = "R1" });
        Assert.False(sim.doors[0].free);
    }

    [Fact]
    public void TappingAPassengerAtTheExitLetsEveryoneStillLeave()
    {
        SimulationManager sim = AeroScene.Play(AeroLevelChoice.AeroGameVersion.Luggage, 4);
        Passenger p = sim.passengers[1];
        // The tap comes while this passenger is entering and holding doors[1]. The evacuation
        // queue must still empty within 30 s.
        Assert.True(Host.RunUntil(() => p.currentLeafBehavior.Name == "EnterFLDoor" && !sim.doors[1].free, 30f));
        p.GetComponent<AeroPassengerClick>().OnPointerClick(null);
        Assert.True(Host.RunUntil(() => sim.passengersToEvacuate.Count == 0, 30f));
    }

    [Fact]
    public void PassengersStopBehindThePlayerInTheAisleUntilTheyStepAside()
    {
        SimulationManager sim = AeroScene.Play(AeroLevelChoice.AeroGameVersion.Luggage, 4);
        GameObject player = GameObject.Find("Player");
        // The player gets a collider so that passengers can detect it. It is placed in the aisle
        // at z −0.5; after 15 s everyone is behind it, at z below −0.9, with at least one aisle
        // move stopped.
        player.AddComponent<CapsuleCollider>();
        player.transform.position = new Vector3(0f, 0f, -0.5f);
        Host.Run(15f);
        Assert.All(sim.passengers, p => Assert.True(p.transform.position.z < -0.9f));
        Assert.Contains(sim.passengers, p => p.GetComponent<MoveOnAisleBehavior>() is { stopped: true });
        // Moving the player aside to x 3 must let the flow resume, so that the first passenger
        // leaves within 10 s.
        player.transform.position = new Vector3(3f, 0f, -0.5f);
        Assert.True(Host.RunUntil(() => !sim.passengers[0], 10f));
    }

    [Fact]
    public void CrewOpenTheExitsStandBackUntilOpenThenDirectTheFlow()
    {
        SimulationManager sim = AeroScene.Play(AeroLevelChoice.AeroGameVersion.Luggage, 0);
        CrewMember purser = sim.crew[0], other = sim.crew[1];
        // The queue is cleared so that this crew member runs only the overwing-exit behaviour
        // given next.
        other.behaviorEventQueue.Clear();
        other.SetTrackBehavior(new PersonBehaviorType { Name = "OpenOverwingExit", Target = "LeftOverwing1" });
        Door door = sim.doors[0], hatch = GameObject.Find("LeftOverwing1").GetComponent<Door>();

        // The purser stands back while the door is still opening. Flow management starts only once
        // the door is open.
        Assert.True(Host.RunUntil(() => purser.currentLeafBehavior.Name == "StandBack", 5f));
        Assert.True(door.opening && !door.open);
        Assert.True(Host.RunUntil(() => purser.currentLeafBehavior.Name == "ManageFlowOnExit", 5f));
        Assert.True(door.open);
        Assert.True(Host.RunUntil(() => sim.slides[0].deployed, 3f));
        // After 1.5 s the purser must be at the door's CrewPlace, playing audio, with the
        // StandBack flag cleared.
        Host.Run(1.5f);
        Assert.Equal(door.transform.Find("CrewPlace").position, purser.transform.position);
        Assert.True(purser.GetComponent<AudioSource>().isPlaying);
        Assert.False(purser.GetComponent<Animator>().GetBool("StandBack"));

        Assert.True(Host.RunUntil(() => other.currentLeafBehavior.Name == "ManageFlowOnExit", 3f));
        Assert.True(hatch.open);
        // The opened hatch's model gets a Rigidbody and falls below y 0.
        Assert.NotNull(hatch.doorModel.GetComponent<Rigidbody>());
        Assert.True(hatch.doorModel.transform.position.y < 0f);
    }

    [Fact]
    public void BlockingCrewHoldTheExitUntilItIsOpen()
    {
        SimulationManager sim = AeroScene.Play(AeroLevelChoice.AeroGameVersion.Luggage, 0);
        CrewMember blocker = sim.crew[1];
        blocker.behaviorEventQueue.Clear();
        // BlockExit carries the condition DoorIsOpen. The crew member blocks with a collider
        // radius of 0.45, then goes idle and returns to 0.25 once the door opens.
        blocker.SetTrackBehavior(new PersonBehaviorType { Name = "BlockExit", Target = "L1", BooleanCondition = new AtomicBooleanConditionType { Name = AtomicBooleanConditionNameType.DoorIsOpen } });
        Host.Run(2f);
        Assert.True(blocker.GetComponent<Animator>().GetBool("BlockedExit"));
        Assert.Equal(0.45f, blocker.GetComponent<CapsuleCollider>().radius);
        Assert.True(Host.RunUntil(() => blocker.mainBehavior is IdleBehavior, 6f));
        Assert.True(sim.doors[0].open);
        Assert.False(blocker.GetComponent<Animator>().GetBool("BlockedExit"));
        Assert.Equal(0.25f, blocker.GetComponent<CapsuleCollider>().radius);
    }
}
