using UnityEngine;

/// <summary>
/// A slot that an item being dragged can be held above.
/// </summary>
public interface IAttachPoint
{
	void AboveAttachPoint(Vector3 position);
}
