/// <summary>
/// Lifetime totals of the player's game, saved with the game.
/// </summary>
[System.Serializable]
public class Stats
{
    public int noOfGameStarts;
    public double totalRPEarned;
    public double totalMoneyEarned;
    public double RPEarnedFromDriving;
    public double moneySpentOnDriving;
    public int tapsOnCar;
}
