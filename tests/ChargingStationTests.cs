/*
 * Checks ChargingStation alone: each test loads a scene of bare stations, steps once so that their
 * Start runs, then calls charge between counted frames and checks what each call gives.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)] // The scene and the score are static

public class ChargingStationTests
{
    [Fact]
    public void GivesWhatIsAskedOncePerChargeDelayAndNoMoreThanItHasLeft()
    {
        ChargingStation station = null;
        SceneManager.scenes["Station"] = () => station = new GameObject("Station").AddComponent<ChargingStation>();
        SceneManager.LoadScene("Station");
        Engine.Step();

        // Expected: 30 now, nothing for the next four frames, then 30 on the fifth; with 60
        // already given, an ask of 50 gets only the 40 left and the last ask gets nothing.
        Assert.Equal(30, station.charge(30));
        for (int i = 0; i < 4; i++)
        {
            Engine.Step();
            Assert.Equal(0, station.charge(30));
        }
        Engine.Step();
        Assert.Equal(30, station.charge(30));
        for (int i = 0; i < 5; i++)
            Engine.Step();
        Assert.Equal(40, station.charge(50));
        for (int i = 0; i < 5; i++)
            Engine.Step();
        Assert.Equal(0, station.charge(10));
    }

    [Fact]
    public void EachStationGivesFromItsOwnEnergy()
    {
        ChargingStation first = null, second = null;
        SceneManager.scenes["Stations"] = () =>
        {
            first = new GameObject("First").AddComponent<ChargingStation>();
            second = new GameObject("Second").AddComponent<ChargingStation>();
        };
        SceneManager.LoadScene("Stations");
        Engine.Step();

        // Taking 100 from the first leaves the second's energy untouched.
        Assert.Equal(100, first.charge(100));
        Assert.Equal(30, second.charge(30));
    }
}
