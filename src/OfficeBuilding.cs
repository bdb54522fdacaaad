using System;

/// <summary>
/// The office. Its level sets the share of income earned while the player is away.
/// </summary>
public class OfficeBuilding : Building
{
    /// <summary>
    /// 0.1 at level 0, plus 0.01 per level, capped at 1 (reached at level 90).
    /// </summary>
    public double CurrentBonus
    {
        get
        {
            return Math.Min(1, 0.1 + 0.01 * Level);
        }
    }
}
