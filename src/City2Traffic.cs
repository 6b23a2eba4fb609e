using UnityEngine;

/// <summary>
/// A road vehicle: its state machine and the helper that moves it from road node to road node.
/// </summary>
public class City2Traffic : City2Charactor
{
	[System.NonSerialized]
	private City2TrafficFSMHelper trafficFSMHelper;
	private City2TrafficTransformHelper transformHelper;

	public City2TrafficFSMHelper TrafficFSMHelper
	{
		get
		{
			if (trafficFSMHelper == null)
			{
				trafficFSMHelper = new City2TrafficFSMHelper(this);
				charactorFSMHelper = trafficFSMHelper;
			}

			return trafficFSMHelper;
		}
	}

	public City2TrafficTransformHelper TransformHelper
	{
		get
		{
			if (transformHelper == null)
			{
				transformHelper = GetComponent<City2TrafficTransformHelper>();
				transformHelper.city2Traffic = this;
				transformHelper.OnCannotFindRoadNode = HandleOnCannotFindRoadNode;
			}

			return transformHelper;
		}
	}

	/// <summary>
	/// The tunnel the vehicle is in.
	/// </summary>
	public City2Building BoundBuilding { get; set; }

	protected virtual void Awake()
	{
		trafficFSMHelper = new City2TrafficFSMHelper(this);
		charactorFSMHelper = trafficFSMHelper;
	}

	/// <summary>
	/// A vehicle taken from the pool drives on, whatever state it was left in.
	/// </summary>
	protected virtual void OnEnable()
	{
		TrafficFSMHelper.SetTransitionStateID(CharactorState.Drive);
	}

	public void SetFollowRoadPathMaxCount(int maxCountSameTile, int maxCountDiffTile)
	{
		TransformHelper.SetTrafficMoveMaxCount(maxCountSameTile, maxCountDiffTile);
	}

	/// <summary>
	/// With no road node ahead, the vehicle goes on from the first node of a random road.
	/// </summary>
	private void HandleOnCannotFindRoadNode()
	{
		if (TransformHelper.TryFindNewRoadTargetNode())
		{
			transform.position = TransformHelper.TargetRoadNode.transform.position;
		}
	}
}
