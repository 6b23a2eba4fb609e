using UnityEngine;
using DG.Tweening;

/// <summary>
/// A train: its state machine, and the head (with its helper) that pulls the carriage along the
/// rails.
/// </summary>
public class City2Train : City2Charactor
{
	[System.NonSerialized]
	private City2TrainFSMHelper trainFSMHelper;
	private City2TrainTransformHelper transformHelper;

	private Vector3 headScale = Vector3.one;
	private Vector3 carriageScale = Vector3.one;

	public City2TrainFSMHelper TrainFSMHelper
	{
		get
		{
			if (trainFSMHelper == null)
			{
				trainFSMHelper = new City2TrainFSMHelper(this);
				charactorFSMHelper = trainFSMHelper;
			}

			return trainFSMHelper;
		}
	}

	/// <summary>
	/// On the head, a child object.
	/// </summary>
	public City2TrainTransformHelper TransformHelper
	{
		get
		{
			if (transformHelper == null)
			{
				transformHelper = GetComponentInChildren<City2TrainTransformHelper>(true);
				transformHelper.OnCannotFindRoadNode = HandleOnCannotFindRoadNode;

				// Kept as made, before the spawner shrinks them; LargerTraffic grows them back.
				headScale = transformHelper.transform.localScale;
				carriageScale = transformHelper.CarriageTrans.localScale;
			}

			return transformHelper;
		}
	}

	/// <summary>
	/// The tunnel the train is in.
	/// </summary>
	public City2Building BoundBuilding { get; set; }

	protected virtual void Awake()
	{
		trainFSMHelper = new City2TrainFSMHelper(this);
		charactorFSMHelper = trainFSMHelper;
	}

	/// <summary>
	/// A train taken from the pool runs on, whatever state it was left in.
	/// </summary>
	protected virtual void OnEnable()
	{
		TrainFSMHelper.SetTransitionStateID(2011);
	}

	public void SetFollowRoadPathMaxCount(int maxCountSameTile, int maxCountDiffTile)
	{
		TransformHelper.SetTrafficMoveMaxCount(maxCountSameTile, maxCountDiffTile);
	}

	public void LargerTraffic(float duration)
	{
		TransformHelper.transform.DOScale(headScale, duration);
		TransformHelper.CarriageTrans.DOScale(carriageScale, duration);
	}

	/// <summary>
	/// With no rail node ahead, the train is put back on a rail.
	/// </summary>
	private void HandleOnCannotFindRoadNode()
	{
		TrainFSMHelper.SetTransitionStateID(2012);
	}
}
