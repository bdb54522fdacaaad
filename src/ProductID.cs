/// <summary>
/// The in-app purchase products.
/// </summary>
public enum ProductID
{
    paint,
    dyno,
    paintAndDyno,
    drive,
    bonus,
    money,
    moneyAndBonus,
    ultimate
}
