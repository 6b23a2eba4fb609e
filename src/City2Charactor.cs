using UnityEngine;

/// <summary>
/// Base of every pooled character: its type, and the tick of its state machine. Disabling the
/// component stops the state machine.
/// </summary>
public class City2Charactor : MonoBehaviour
{
	[SerializeField]
	private CharactorType type;

	/// <summary>
	/// Set by the subclass that creates it.
	/// </summary>
	[System.NonSerialized]
	protected City2CharactorFSMHelper charactorFSMHelper;

	public CharactorType Type
	{
		get { return type; }
	}

	/// <summary>
	/// Copies shown on the animal bar are left out of the map counts.
	/// </summary>
	public bool IsUICopy { get; set; }

	protected virtual void Update()
	{
		if (charactorFSMHelper != null)
		{
			charactorFSMHelper.OnUpdateFSM();
		}
	}

	protected virtual void FixedUpdate()
	{
		if (charactorFSMHelper != null)
		{
			charactorFSMHelper.OnFixedUpdateFSM();
		}
	}
}
