/*
 * Checks the car's looks and motion. The saved paint job selects the material folders loaded at
 * start, and a part level of 5 plays a camera-led model swap. The trips to paint and dyno and back
 * must reach exact end points. The race path counts its laps, and a stand-alone CarPath built over
 * two points shows how distances step, end, rewind and wrap.
 */
using UnityEngine;
using Xunit;

public class CarTests : GameTest
{
    static string MaterialOf(GameObject model)
    {
        // Reads the name of the renderer's material, which the asserts compare against the
        // resource path of each paint job.
        return model.GetComponent<MeshRenderer>().material.name;
    }

    static string MeshOf(GameObject model)
    {
        return model.GetComponent<MeshFilter>().sharedMesh.name;
    }

    [Fact]
    public void PaintJobIsAppliedAtStartAndAThresholdLevelPlaysThePartChange()
    {
        CarModelController models = CarModelController.Instance;
        Assert.Equal("Models/F1/1/Materials/Body Model 1", MaterialOf(models.BodyModelR));
        // Pausing writes the manual save first, so ChangeSave has a save to edit before Restart
        // loads it.
        game.Scene.Pause(true);
        ChangeSave("sc", save => save.PaintJobNumber = 3);
        Restart();
        models = CarModelController.Instance;
        Assert.Equal("Models/F1/3/Materials/Body Model 1", MaterialOf(models.BodyModelL));
        Assert.Equal("Models/F1/3/Materials/Front Wing Model 1", MaterialOf(models.FrontWingModelR));
        Assert.Equal("Models/F1/3/Materials/Rear Wing Model 1", MaterialOf(models.RearWingModelL));
        Assert.Equal("Models/F1/3/Materials/Front Wing Model 6", MaterialOf(models.FWing6R));
        Assert.Equal("Models/Buildings/Garage/3/Material", MaterialOf(models.GarageParts[1]));
        // The paint job changes only materials; the front wing mesh is still model 1.
        Assert.Equal("Models/F1/Front Wing Model 1", MeshOf(models.FrontWingModelR));

        Part wing = StateController.Instance.FWing;
        Vector3 cameraStart = Camera.main.transform.position;
        Vector3 wingStart = models.FrontWingModelR.transform.position;
        wing.Level = 5;
        models.ChangeModel(wing, 5);
        // Level 5 starts a part change, and the upgrades panel stays shown while it runs.
        Assert.True(models.changingPart);
        Assert.True(Shown("CarUpgradesPanel"));
        RunUntil(() => Vector3.Distance(Camera.main.transform.position, models.FWingCameraPos) < 0.01f, 2);
        // Even once the camera has reached FWingCameraPos, the mesh has not been swapped yet.
        Assert.Equal("Models/F1/Front Wing Model 1", MeshOf(models.FrontWingModelR));
        RunUntil(() => !models.changingPart, 5);
        // When changingPart clears, the mesh and material are model 2 in the paint job 3 folder.
        // The camera, the wing and the up state are all back where they started.
        Assert.Equal("Models/F1/Front Wing Model 2", MeshOf(models.FrontWingModelL));
        Assert.Equal("Models/F1/3/Materials/Front Wing Model 2", MaterialOf(models.FrontWingModelR));
        Assert.False(Shown("CarUpgradesPanel"));
        Assert.Equal(cameraStart, Camera.main.transform.position);
        Assert.Equal(wingStart, models.FrontWingModelR.transform.position);
        Assert.True(CameraMoveController.Instance.IsCameraUp);

        wing.Level = 6;
        // Level 6 is not a swap level: no change starts and the camera does not move.
        models.ChangeModel(wing, 6);
        Wait(0.5f);
        Assert.False(models.changingPart);
        Assert.False(Shown("CarUpgradesPanel"));
        Assert.Equal(cameraStart, Camera.main.transform.position);
    }

    /// <summary>
    /// Clicks the trip's button and checks the car is on its way a second later and parked on
    /// the end point once the trip is over.
    /// </summary>
    void Trip(string button, Vector3 end)
    {
        Vector3 start = game.Car.transform.position;
        Click(button);
        GameState driving = GameController.Instance.gameState;
        Assert.NotEqual(GameState.None, driving);
        Wait(1);
        Assert.Equal(driving, GameController.Instance.gameState);
        // After one second the car must be more than 50 units from both ends, so it is mid-trip
        // rather than jumped or stuck.
        Assert.True(Vector3.Distance(start, game.Car.transform.position) > 50);
        Assert.True(Vector3.Distance(end, game.Car.transform.position) > 50);
        RunUntil(() => GameController.Instance.gameState == GameState.None, 5);
        Assert.Equal(end, game.Car.transform.position);
    }

    void TripHome(string button)
    {
        // The flag is set before the click, and the trip must clear it. A second later the car
        // faces a yaw of 180.
        CarMoveController.Instance.gettingBack = true;
        Trip(button, Vector3.zero);
        Assert.False(CarMoveController.Instance.gettingBack);
        Wait(1);
        Assert.Equal(180, game.Car.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void PaintAndDynoTripsGoThereAndBack()
    {
        // The paint trip runs twice, so a trip must also work after a round trip has finished.
        for (int trip = 0; trip < 2; trip++)
        {
            Trip("toPaint", new Vector3(-300, 0, 300));
            TripHome("fromPaint");
        }
        Trip("toDyno", new Vector3(300, 0, -300));
        // At the dyno the car stands with no rotation.
        Assert.Equal(Quaternion.identity, game.Car.transform.rotation);
        TripHome("fromDyno");
    }

    [Fact]
    public void PathsEndAndRewindAndTheRaceLoopsLapsToMakeTimes()
    {
        CarMoveController car = CarMoveController.Instance;
        MoneyController.Instance.money = 1e6;
        Click("drive");
        RunUntil(() => GameController.Instance.gameState == GameState.Race);
        string laps = "";
        RunUntil(() =>
        {
            // Appends car.Lap only when it differs from the last digit recorded, so the string
            // holds each lap value once, in order.
            if (laps.Length == 0 || laps[laps.Length - 1] - '0' != car.Lap)
            {
                laps += car.Lap;
            }
            return GameController.Instance.gameState == GameState.DriveFromRace;
        });
        // lapsToMake is 3: laps 0, 1 and 2 are run, then the counter wraps as the race ends.
        Assert.Equal("0120", laps);
        RunUntil(() => GameController.Instance.gameState == GameState.None && !Shown("DrivePanel"));

        BezierPoint[] points = new BezierPoint[2];
        for (int i = 0; i < 2; i++)
        {
            points[i] = new GameObject("Point " + i).AddComponent<BezierPoint>();
            points[i].transform.position = new Vector3(100 * i, 0, 0);
        }
        CarPath path = new CarPath(10, 10, points);
        // The two points lie at x 0 and 100. Stepping 60 from the start reaches x 60.
        Assert.Equal(new Vector3(60, 0, 0), path.GetNextPointAtDistance(60).position);
        // A second step of 60 would pass the end at 100, so the method returns null.
        Assert.Null(path.GetNextPointAtDistance(60));
        // After the null the path has rewound: a step of 10 lands on x 10.
        Assert.Equal(new Vector3(10, 0, 0), path.GetNextPointAtDistance(10).position);
        // With the loop flag, 10 plus 60 gives 70. A further 60 overruns 100 by 30 and wraps to x
        // 30.
        Assert.Equal(new Vector3(70, 0, 0), path.GetNextPointAtDistance(60, true).position);
        Assert.Equal(new Vector3(30, 0, 0), path.GetNextPointAtDistance(60, true).position);
        Assert.Equal(1, car.Lap);
    }
}
