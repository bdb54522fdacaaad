using System;

/// <summary>
/// An upgradable car part: its price and research income bases, its level, and the levels at
/// which its 3D model changes.
/// </summary>
public class Part
{
    public Parts Type;
    public string ResourcesName;
    public double BaseCost;
    public double BaseRPPS;
    public int Level;

    // Levels at which the part gets a new model. Steering, Gearbox and Turbo never get any.
    private int[] thresholds;

    /// <summary>
    /// Multiplier on the car's acceleration from the levels of all parts: 1 to just under 2.
    /// </summary>
    public static float totalSpeedBonus = 1;

    public void SetThresholds(int[] thresholds)
    {
        this.thresholds = thresholds;
    }

    public bool IsThreshold()
    {
        if (thresholds == null) return false;
        return Array.IndexOf(thresholds, Level) >= 0;
    }

    /// <summary>
    /// 1 plus the number of thresholds reached, so a part with five thresholds has models 1 to 6.
    /// </summary>
    public int GetModelNumber()
    {
        int modelNumber = 1;
        if (thresholds == null) return modelNumber;
        foreach (int threshold in thresholds)
        {
            if (threshold <= Level) modelNumber++;
        }
        return modelNumber;
    }

    /// <summary>
    /// Must run after every part in StateController.AllCarParts has its level set.
    /// </summary>
    public static void RecalculateTotalSpeedBonus()
    {
        int levels = 0;
        foreach (Part part in StateController.Instance.AllCarParts)
        {
            levels += part.Level;
        }
        // 1 with every part at level 0; grows with the levels but stays below 2, so the car's
        // acceleration stays stable.
        totalSpeedBonus = 1 + levels / (levels + 100f);
    }
}
