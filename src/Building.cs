/// <summary>
/// A team building: its price, whether that price is in research points, and its level. Every
/// level change is announced through OnBuildingLevelChanged.
/// </summary>
public class Building
{
    public Buildings Type;
    public string ResourcesName;
    public double BaseCost;
    public bool CostInRP;

    private int[] thresholds;
    private int _level;

    public delegate void OnBuildingLevelChangedEvent(Buildings building);

    public static event OnBuildingLevelChangedEvent OnBuildingLevelChanged;

    public void SetThresholds(int[] thresholds)
    {
        this.thresholds = thresholds;
    }

    /// <summary>
    /// Setting the level raises OnBuildingLevelChanged even when the value is unchanged, and also
    /// while the save is being loaded.
    /// </summary>
    public int Level
    {
        get
        {
            return _level;
        }
        set
        {
            _level = value;
            OnBuildingLevelChanged?.Invoke(Type);
        }
    }
}
