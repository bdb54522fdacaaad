using UnityEngine;

/// <summary>
/// Sets a building's model from Resources, named after the building and the level it comes with,
/// as CarModelController does for the car's parts.
/// </summary>
public class BuildingModelController : MonoBehaviour
{
    private static BuildingModelController _instance;

    public static BuildingModelController Instance
    {
        get
        {
            if (!_instance) _instance = FindObjectOfType<BuildingModelController>();
            return _instance;
        }
    }

    public GameObject garageModel;
    public GameObject officeModel;
    public GameObject windTunnelModel;
    public GameObject paintGarageModel;
    public GameObject dynoModel;

    /// <summary>
    /// The model is set at once whether custom or not: buildings have no change animation.
    /// </summary>
    public void ChangeModel(Building building, int lvl, bool custom = false)
    {
        GameObject model = garageModel;
        switch (building.Type)
        {
            case Buildings.Office:
                model = officeModel;
                break;
            case Buildings.Aero:
                model = windTunnelModel;
                break;
            case Buildings.Paint:
                model = paintGarageModel;
                break;
            case Buildings.Dyno:
                model = dynoModel;
                break;
        }
        string path = string.Format("{0}{1} {2}", "Models/Buildings/", building.ResourcesName, lvl);
        model.GetComponent<MeshFilter>().mesh = Resources.Load<GameObject>(path).GetComponentInChildren<MeshFilter>().sharedMesh;
    }
}
