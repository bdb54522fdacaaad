using System;
using UnityEngine;
using Xunit;

public class DriveTests : GameTest
{
    [Fact]
    public void Scratch()
    {
        MoneyController.Instance.money = 1e6;
        Click("drive");
        for (int i = 0; i < 80; i++)
        {
            Wait(0.5f);
            Console.WriteLine($"{Time.time:0.0} {GameController.Instance.gameState} {CarMoveController.Instance.activePath} lap {CarMoveController.Instance.Lap} speed {CarMoveController.Instance.speed:0} pos {CarMoveController.Instance.transform.position} cam {CameraMoveController.Instance.transform.position} rp {MoneyController.Instance.researchPoints:0}");
        }
    }
}
