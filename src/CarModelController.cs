/*
 * Keeps the car's model pieces in step with the player's parts by loading meshes and materials
 * from Resources paths. The paths are built from a part's model number and the current or
 * temporary paint job number. Every setter writes both the R and L object of a piece, but only the
 * R set is animated. ChangeModel either swaps a piece at once (custom) or, for threshold parts,
 * starts ShowNewPart. ShowNewPart raises OnPartChangeStart, tweens the camera through
 * CameraMoveController to a per-part close-up and lifts the R car. It then pulls the changed piece
 * out, swaps its look, reassembles the car, returns the camera and raises OnPartShown.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;

public class CarModelController : MonoBehaviour
{

	private static CarModelController _instance;
	public static CarModelController Instance
	{
		get
		{
			if (!_instance)
			{
				_instance = FindObjectOfType<CarModelController>();
			}

			return _instance;
		}
	}

	public delegate void OnCarPartChangeEvent();

	public event OnCarPartChangeEvent OnPartChangeStart;
	public event OnCarPartChangeEvent OnPartShown;

    /// <summary>
    /// R pieces are swapped and also animated by scrapCar and movePartOnChange.
    /// </summary>
    public GameObject BodyModelR;
	public GameObject FrontRightSuspensionModelR;
	public GameObject FrontLeftSuspensionModelR;
	public GameObject RearRightSuspensionModelR;
	public GameObject RearLeftSuspensionModelR;
	public GameObject FrontRightTiresModelR;
	public GameObject FrontLeftTiresModelR;
	public GameObject RearRightTiresModelR;
	public GameObject RearLeftTiresModelR;
	public GameObject FrontWingModelR;
	public GameObject RearWingModelR;

	/// <summary>
	/// These front-wing objects always get the materials for front wing models 1 and 6, whatever
	/// the current part level.
	/// </summary>
	public GameObject FWing1R;
	public GameObject FWing1L;
	public GameObject FWing6R;
	public GameObject FWing6L;

	/// <summary>
	/// Every object here gets the same garage material, chosen by paint job.
	/// </summary>
	public GameObject[] GarageParts;

	/// <summary>
	/// Duration of each piece tween and of most waits between steps in ShowNewPart. This lets each
	/// tween finish before the next one reads the piece's position.
	/// </summary>
	public float partMoveTime = 0.3f;
    /// <summary>
    /// L pieces get the same mesh and material as their R twins but are never moved here.
    /// </summary>
    public GameObject BodyModelL;
    public GameObject FrontRightSuspensionModelL;
	public GameObject FrontLeftSuspensionModelL;
	public GameObject RearRightSuspensionModelL;
	public GameObject RearLeftSuspensionModelL;
	public GameObject FrontRightTiresModelL;
	public GameObject FrontLeftTiresModelL;
	public GameObject RearRightTiresModelL;
	public GameObject RearLeftTiresModelL;
	public GameObject FrontWingModelL;
	public GameObject RearWingModelL;

	/// <summary>
	/// Camera pose for each part type's close-up, used by ShowNewPart.
	/// </summary>
	public Vector3 FTiresCameraPos;
	public Vector3 FTiresCameraRot;

	public Vector3 FSusCameraPos;
	public Vector3 FSusCameraRot;

	public Vector3 FWingCameraPos;
	public Vector3 FWingCameraRot;

	public Vector3 RTiresCameraPos;
	public Vector3 RTiresCameraRot;

	public Vector3 RSusCameraPos;
	public Vector3 RSusCameraRot;

	public Vector3 RWingCameraPos;
	public Vector3 RWingCameraRot;

	public Vector3 AeroCameraPos;
	public Vector3 AeroCameraRot;

    // Use this for initialization
    void Start()
    {
        // custom=true applies the stored parts straight away without the animated sequence.
        SetPaintJob(true);
    }

    public void SetPaintJob(bool custom = false)
    {
		// Nothing is applied when no Aerodynamics part is stored. With the default custom=false,
		// each of the three parts goes through ChangeModel's threshold check and may start the
		// animated swap.
		if(StateController.Instance.Aerodynamics != null)
		{
	        ChangeModel(StateController.Instance.Aerodynamics, StateController.Instance.Aerodynamics.Level, custom);
	        ChangeModel(StateController.Instance.FWing, StateController.Instance.FWing.Level, custom);
	        ChangeModel(StateController.Instance.RWing, StateController.Instance.RWing.Level, custom);
	        SetGaragePartsMaterials();
		}
    }

	IEnumerator ShowNewPart(Part part)
    {
        OnPartChangeStart();

        Action<Part, bool> action;

		Vector3 pos = Vector3.zero;
		Vector3 rot = Vector3.zero;

		bool doChange = true;

		// Each handled type picks its setter and close-up pose. Other types still raise both
		// events but skip the animation.
		switch (part.Type)
		{
			case Parts.FrontTires:

				action = SetFrontTiresModel;
				pos = FTiresCameraPos;
				rot = FTiresCameraRot;

				break;
			case Parts.FrontSuspension:

				action = SetFrontSuspensionModel;
				pos = FSusCameraPos;
				rot = FSusCameraRot;

				break;
			case Parts.RearSuspension:

				action = SetRearSuspensionModel;
				pos = RSusCameraPos;
				rot = RSusCameraRot;

				break;
			case Parts.RearTires:

				action = SetRearTiresModel;
				pos = RTiresCameraPos;
				rot = RTiresCameraRot;

				break;
			case Parts.FrontWing:
				
				action = SetFrontWingModel;
				pos = FWingCameraPos;
				rot = FWingCameraRot;
				
				break;
			case Parts.RearWing:

				action = SetRearWingModel;
				pos = RWingCameraPos;
				rot = RWingCameraRot;
				
				break;
			case Parts.Aerodynamics:

				action = SetBodyModel;
				pos = AeroCameraPos;
				rot = AeroCameraRot;

				break;
			default:

				action = (Part p, bool b) =>{};
				doChange = false;
				
				break;
		}

		if(doChange)
		{
			changingPart = true;
			// Captures the camera pose before moving so the camera can return to exactly this view
			// afterwards.
			Vector3 cameraPosition = Camera.main.transform.position;
			Vector3 cameraRotation = Camera.main.transform.rotation.eulerAngles;

			AnimationController.Instance.ToggleCarUpgradesPanel();

			yield return new WaitForSeconds(partMoveTime);

			// saveSourcePosition is false, so the raised view stays as saved. canMoveCamera is
			// false, which locks touch input. ignoreCanBeMoved is true because OnPartChangeStart
			// has just made CameraMoveController refuse ordinary moves.
			CameraMoveController.Instance.SetCameraPosition(pos, rot, false, false, true, 0.5f);

			// playingTween clears only when DOTween reports no playing tweens at all, so this
			// waits for every tween in the scene.
			while(CameraMoveController.Instance.playingTween)
			{
				yield return null;
			}

	        // Lifts the whole R car before the changed piece is pulled out, so the pieces separate
	        // in two stages.
	        scrapCar(true);

	        yield return new WaitForSeconds(partMoveTime);

	        movePartOnChange(part.Type, true);

	        yield return new WaitForSeconds(partMoveTime);
	        
			// The look is swapped while the piece is out of place, so the change happens off the
			// assembled car.
			action(part, false);

	        movePartOnChange(part.Type, false);

	        // Gives the piece's return tween time to finish before the car is lowered.
	        yield return new WaitForSeconds(0.5f);

	        scrapCar(false);

			CameraMoveController.Instance.SetCameraPosition(cameraPosition, cameraRotation, false, false, true, 0.5f);

			while(CameraMoveController.Instance.playingTween)
			{
				yield return null;
			}

			// Toggled a second time, which reverses the first toggle.
			AnimationController.Instance.ToggleCarUpgradesPanel();

			changingPart = false;
		}

        OnPartShown();
    }

    /// <summary>
    /// True only between the start and end of the animated sequence.
    /// </summary>
    public bool changingPart = false;

    public void ChangeModel(Part part, int lvl, bool custom = false)
    {
        if (custom)
        {
            // Swaps the piece at once. Types not listed are ignored.
            switch (part.Type)
            {
                case Parts.FrontSuspension:
                    SetFrontSuspensionModel(part, false);
                    break;
                case Parts.RearSuspension:
                    SetRearSuspensionModel(part, false);
                    break;
                case Parts.FrontTires:
                    SetFrontTiresModel(part, false);
                    break;
                case Parts.RearTires:
                    SetRearTiresModel(part, false);
                    break;
                case Parts.FrontWing:
                    SetFrontWingModel(part, false);
                    break;
                case Parts.RearWing:
                    SetRearWingModel(part, false);
                    break;
                case Parts.Aerodynamics:
                    SetBodyModel(part, false);
                    break;
                default:                    
                    break;
            }
        }
        else if(!custom && part.IsThreshold())
        {
            // Non-custom changes animate only when the part reports a threshold. Otherwise nothing
            // changes here.
            StartCoroutine(ShowNewPart(part));
        }
    }

	void scrapCar(bool there)
    {
        // Every piece rises by 5. Tires move 6 and suspensions 3 sideways, and wings move 3
        // forward or back.
        int move = 5;


        movePart(FrontLeftTiresModelR, new Vector3(-6, move), there);
        movePart(FrontRightTiresModelR, new Vector3(6, move), there);

        movePart(FrontLeftSuspensionModelR, new Vector3(-3, move), there);
        movePart(FrontRightSuspensionModelR, new Vector3(3, move), there);

        movePart(FrontWingModelR, new Vector3(0, move, 3), there);

        movePart(BodyModelR, new Vector3(0, move, 0), there);

        movePart(RearWingModelR, new Vector3(0, move, -3), there);


        movePart(RearRightSuspensionModelR, new Vector3(3, move), there);
        movePart(RearLeftSuspensionModelR, new Vector3(-3, move), there);

        movePart(RearRightTiresModelR, new Vector3(6, move), there);
        movePart(RearLeftTiresModelR, new Vector3(-6, move), there);
    }

    void movePart(GameObject go, Vector3 move, bool there)
    {
        // The target is computed from the position when called, so a move with there=false undoes
        // one with there=true only if the first tween has finished.
        go.transform.DOMove(go.transform.position + (there ? move : -move), partMoveTime);
    }

    void movePartOnChange(Parts part, bool away)
    {
        GameObject model = FrontLeftTiresModelR;
        GameObject model2 = FrontLeftTiresModelR;

        Vector3 move = Vector3.one;
        Vector3 move2 = Vector3.one;

        // With m = -50, tires spread 50 to each side, front suspension rises 50, and rear
        // suspension and rear wing rise 75. The front wing moves +50 on z.
        int m = -50;

        switch (part)
        {
            case Parts.FrontTires:

                model = FrontLeftTiresModelR;
                model2 = FrontRightTiresModelR;

                move = new Vector3(m, 0, 0);
                move2 = new Vector3(-m, 0, 0);

                break;
			case Parts.FrontSuspension:

                model = FrontLeftSuspensionModelR;
                model2 = FrontRightSuspensionModelR;

                move = new Vector3(0, -m, 0);
                move2 = new Vector3(0, -m, 0);

                break;
            case Parts.RearSuspension:

                model = RearLeftSuspensionModelR;
                model2 = RearRightSuspensionModelR;

                move = new Vector3(0, -1.5f * m, 0);
                move2 = new Vector3(0, -1.5f * m, 0);

                break;
            case Parts.RearTires:

                model = RearLeftTiresModelR;
                model2 = RearRightTiresModelR;

                move = new Vector3(m, 0, 0);
                move2 = new Vector3(-m, 0, 0);

                break;
            case Parts.FrontWing:

                model = FrontWingModelR;
                model2 = FrontWingModelR;

                move = new Vector3(0, 0, -m);

                break;
            case Parts.RearWing:

                model = RearWingModelR;
                model2 = RearWingModelR;

                move = new Vector3(0, -1.5f * m, 0);

                break;
        }

        model.transform.DOMove(model.transform.position + (away ? move : -move), partMoveTime);
        // Wings use one object for both slots, so only one tween runs for them.
        if (model2 != model)
        {
            model2.transform.DOMove(model2.transform.position + (away ? move2 : -move2), partMoveTime);
        }
    }

    private void SetGaragePartsMaterials()
    {
        // For example, paint job 3 gives "Models/F1/3/Materials/Front Wing Model 1".
        // tempPaintJobNumber is used while tempPaintJob is set.
        string path = string.Format("{0}{1}/{2}{3} {4}", "Models/F1/", StateController.Instance.tempPaintJob ? StateController.Instance.tempPaintJobNumber.ToString() : StateController.Instance.paintJobNumber.ToString(), "Materials/", "Front Wing Model", 1.ToString());

        FWing1R.GetComponent<MeshRenderer>().material = Resources.Load<Material>(path);
        FWing1L.GetComponent<MeshRenderer>().material = Resources.Load<Material>(path);

        path = string.Format("{0}{1}/{2}{3} {4}", "Models/F1/", StateController.Instance.tempPaintJob ? StateController.Instance.tempPaintJobNumber.ToString() : StateController.Instance.paintJobNumber.ToString(), "Materials/", "Front Wing Model", 6.ToString());

        FWing6R.GetComponent<MeshRenderer>().material = Resources.Load<Material>(path);
        FWing6L.GetComponent<MeshRenderer>().material = Resources.Load<Material>(path);

		// For example, paint job 3 gives "Models/Buildings/Garage/3/Material".
		path = string.Format("{0}{1}{2}/{3}", "Models/Buildings/", "Garage/", StateController.Instance.tempPaintJob ? StateController.Instance.tempPaintJobNumber.ToString() : StateController.Instance.paintJobNumber.ToString(), "Material");
		
		Material mat = Resources.Load<Material>(path);

		foreach(GameObject g in GarageParts)
		{
			g.GetComponent<MeshRenderer>().material = mat;
		}
    }

    #region Material

    private void SetFrontTiresModel(Part part, bool prevMat = false)
    {
        // Tire materials do not depend on paint job. prevMat loads the model before the current
        // one, so model number 4 gives "Tire Model 3".
        string path = string.Format("{0}{1}{2} {3}", "Models/F1/", "Materials/", "Tire Model", (part.GetModelNumber() - (prevMat ? 1 : 0)).ToString());

        Material material = Resources.Load<Material>(path);
        FrontRightTiresModelR.GetComponent<MeshRenderer>().material = material;
        FrontLeftTiresModelR.GetComponent<MeshRenderer>().material = material;
        FrontRightTiresModelL.GetComponent<MeshRenderer>().material = material;
        FrontLeftTiresModelL.GetComponent<MeshRenderer>().material = material;
    }

    private void SetFrontSuspensionModel(Part part, bool prevMod = false)
    {
        string path = string.Format("{0}{1} {2}", "Models/F1/", "Front Suspension Model", (part.GetModelNumber() - (prevMod ? 1 : 0)).ToString());

        // Takes the shared mesh of the first MeshFilter in the loaded prefab and assigns it to all
        // four suspension objects.
        Mesh mesh = Resources.Load<GameObject>(path).GetComponentInChildren<MeshFilter>().sharedMesh;
        FrontRightSuspensionModelR.GetComponent<MeshFilter>().mesh = mesh;
        FrontLeftSuspensionModelR.GetComponent<MeshFilter>().mesh = mesh;
        FrontRightSuspensionModelL.GetComponent<MeshFilter>().mesh = mesh;
        FrontLeftSuspensionModelL.GetComponent<MeshFilter>().mesh = mesh;
    }

    private void SetRearTiresModel(Part part, bool prevMat = false)
    {
        string path = string.Format("{0}{1}{2} {3}", "Models/F1/", "Materials/", "Tire Model", (part.GetModelNumber() - (prevMat ? 1 : 0)).ToString());

        Material material = Resources.Load<Material>(path);
        RearRightTiresModelR.GetComponent<MeshRenderer>().material = material;
        RearLeftTiresModelR.GetComponent<MeshRenderer>().material = material;
        RearRightTiresModelL.GetComponent<MeshRenderer>().material = material;
        RearLeftTiresModelL.GetComponent<MeshRenderer>().material = material;
    }

    private void SetRearSuspensionModel(Part part, bool prevMod = false)
    {
        string path = string.Format("{0}{1} {2}", "Models/F1/", "Rear Suspension Model", (part.GetModelNumber() - (prevMod ? 1 : 0)).ToString());

        Mesh mesh = Resources.Load<GameObject>(path).GetComponentInChildren<MeshFilter>().sharedMesh;
        RearRightSuspensionModelR.GetComponent<MeshFilter>().mesh = mesh;
        RearLeftSuspensionModelR.GetComponent<MeshFilter>().mesh = mesh;
        RearRightSuspensionModelL.GetComponent<MeshFilter>().mesh = mesh;
        RearLeftSuspensionModelL.GetComponent<MeshFilter>().mesh = mesh;
    }

    private void SetFrontWingModel(Part part, bool prevMod = false)
    {
        string pathModel = string.Format("{0}{1} {2}", "Models/F1/", "Front Wing Model", (part.GetModelNumber() - (prevMod ? 1 : 0)).ToString());
        string pathMaterial = string.Format("{0}{1}/{2}{3} {4}", "Models/F1/", StateController.Instance.tempPaintJob ? StateController.Instance.tempPaintJobNumber.ToString() : StateController.Instance.paintJobNumber.ToString(), "Materials/", "Front Wing Model", (part.GetModelNumber() - (prevMod ? 1 : 0)).ToString());

        // Mesh and material come from matching model numbers. The material path includes the paint
        // job.
        Mesh mesh = Resources.Load<GameObject>(pathModel).GetComponentInChildren<MeshFilter>().sharedMesh;
        Material material = Resources.Load<Material>(pathMaterial);
        FrontWingModelR.GetComponent<MeshFilter>().mesh = mesh;
        FrontWingModelR.GetComponent<MeshRenderer>().material = material;
        FrontWingModelL.GetComponent<MeshFilter>().mesh = mesh;
        FrontWingModelL.GetComponent<MeshRenderer>().material = material;

        // Refreshes the garage and fixed front-wing materials as well, which the rear wing setter
        // does not do.
        SetGaragePartsMaterials();
    }

    private void SetRearWingModel(Part part, bool prevMod = false)
    {
        string pathModel = string.Format("{0}{1} {2}", "Models/F1/", "Rear Wing Model", (part.GetModelNumber() - (prevMod ? 1 : 0)).ToString());
        string pathMaterial = string.Format("{0}{1}/{2}{3} {4}", "Models/F1/", StateController.Instance.tempPaintJob ? StateController.Instance.tempPaintJobNumber.ToString() : StateController.Instance.paintJobNumber.ToString(), "Materials/", "Rear Wing Model", (part.GetModelNumber() - (prevMod ? 1 : 0)).ToString());

        Mesh mesh = Resources.Load<GameObject>(pathModel).GetComponentInChildren<MeshFilter>().sharedMesh;
        Material material = Resources.Load<Material>(pathMaterial);
        RearWingModelR.GetComponent<MeshFilter>().mesh = mesh;
        RearWingModelR.GetComponent<MeshRenderer>().material = material;
        RearWingModelL.GetComponent<MeshFilter>().mesh = mesh;
        RearWingModelL.GetComponent<MeshRenderer>().material = material;
    }

    private void SetBodyModel(Part part, bool prevMod = false)
    {
        string pathModel = string.Format("{0}{1} {2}", "Models/F1/", "Body Model", (part.GetModelNumber() - (prevMod ? 1 : 0)).ToString());
        string pathMaterial = string.Format("{0}{1}/{2}{3} {4}", "Models/F1/", StateController.Instance.tempPaintJob ? StateController.Instance.tempPaintJobNumber.ToString() : StateController.Instance.paintJobNumber.ToString(), "Materials/", "Body Model", (part.GetModelNumber() - (prevMod ? 1 : 0)).ToString());

        // The body mesh and its paint-job material are applied to both R and L body objects.
        Mesh mesh = Resources.Load<GameObject>(pathModel).GetComponentInChildren<MeshFilter>().sharedMesh;
        Material material = Resources.Load<Material>(pathMaterial);
        BodyModelR.GetComponent<MeshFilter>().mesh = mesh;
        BodyModelR.GetComponent<MeshRenderer>().material = material;
        BodyModelL.GetComponent<MeshFilter>().mesh = mesh;
        BodyModelL.GetComponent<MeshRenderer>().material = material;
    }
	#endregion
}
