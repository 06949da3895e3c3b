using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

public class SimulationTests : GameTest
{
    readonly ITestOutputHelper output;
    public SimulationTests(ITestOutputHelper output) { this.output = output; AeroScene.RegisterPrefabs(); }

    static SimulationManager Play(string scenario, AeroLevelChoice.AeroGameVersion version, int level)
    {
        var choice = ((GameObject)Object.Instantiate(Resources.Load("AeroLevelChoice"))).GetComponent<AeroLevelChoice>();
        choice.gameVersion = version;
        choice.chosenLevel = level;
        return AeroScene.BuildPlay(scenario);
    }

    [Fact]
    public void Smoke()
    {
        SimulationManager sim = Play("LandEvacuation", AeroLevelChoice.AeroGameVersion.Luggage, 4);
        for (int s = 0; s < 60 && !sim.gameCompleted; s++)
        {
            Host.Run(1f);
            output.WriteLine($"t={s}  left={sim.passengersToEvacuate?.Count} " + string.Join(" | ", sim.passengers.Where(p => p).Select(p => $"{p.name.Replace("Passenger","")}:{(p.mainBehavior ? p.mainBehavior.behaviorName.Replace("ExitPlane","EP") : "-")}/{p.currentLeafBehavior?.Name} {p.transform.position} {typeof(Animator).GetField("state", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(p.GetComponent<Animator>())} seat={p.currentSeat?.gameObject.name}")));
            if (s % 3 == 0) output.WriteLine("   crew " + string.Join(" | ", sim.crew.Where(p => p).Select(p => $"{p.name.Replace("Passenger","")}:{(p.mainBehavior ? p.mainBehavior.behaviorName.Replace("ExitPlane","EP") : "-")}/{p.currentLeafBehavior?.Name} {p.transform.position}")) + " doors " + string.Join(",", sim.doors.Select(d => d.open + "/" + d.free)) + " slides " + string.Join(",", sim.slides.Select(d => d.deployed)));
        }
        foreach (var e in Host.Errors.Take(10)) output.WriteLine("ERR " + e);
    }
}
