using UnityEngine;

/// <summary>
/// Something an AttachPoint can hold: told when it is attached, when the attach ends and when it
/// leaves.
/// </summary>
public interface IAttachable
{
	void DoAttachAction();

	void DoAttachFinish(AttachPointType type);

	void DoDettachAction(Vector3 position);

	AttachPointType[] GetAttachPointTypes();

	void ToggleEnable(bool enable);
}
