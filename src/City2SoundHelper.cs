/*
 * Component whose Start and Update do nothing.
 */
using UnityEngine;

public class City2SoundHelper : MonoBehaviour
{
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
