using UnityEngine;

/// <summary>
/// Each frame, keeps this object's x and z from Start and sets y to the highest reference's y.
/// </summary>
public class ElementAndAnimalTab : MonoBehaviour
{
	[SerializeField]
	private Transform[] positionReferences;
	
	private Vector3 tabPosition;
	
	private float highestY;
	
	// Use this for initialization
	void Start ()
	{
		tabPosition = transform.position;		
	}
	
	void Update()
	{
		{	// set object y-axis position to fit the highest y-axis reference position
			// The search starts at 0, so if every reference is below y = 0 the result is 0 rather
			// than the highest reference.
			highestY = 0;
			
			for (int i = 0; i < positionReferences.Length; ++i) {
				if (highestY < positionReferences[i].position.y) {
					highestY = positionReferences[i].position.y;
				}
			}
			
			tabPosition.y = highestY;
			
			transform.position = tabPosition;
		}
	}
}
