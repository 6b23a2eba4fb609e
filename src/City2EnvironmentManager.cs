using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The town's environment: the colour that tints the registered materials, the rain and the
/// particle effects shown by name.
/// </summary>
public class City2EnvironmentManager : MonoBehaviour
{
	static City2EnvironmentManager instance;

	static List<Material> changeColorMaterials = new List<Material>();

	// TODO: The town's UI and camera: element palette, buttons, day and night, Home, the camera
	// (day and night change this colour and tint changeColorMaterials with it).
	static Color currentMainColor = Color.white;

	[SerializeField]
	private GameObject[] particlePrefabs;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) {
			instance = null;
		}
	}

	public static void AddChangeColorMaterial(Material material)
	{
		if (material != null && !changeColorMaterials.Contains(material)) {
			changeColorMaterials.Add(material);
		}
	}

	public static void RemoveChangeColorMaterial(Material material)
	{
		changeColorMaterials.Remove(material);
	}

	public static Color GetCurrentMaterColor()
	{
		return currentMainColor;
	}

	public static void ToggleRain(bool on)
	{
		// TODO: The town's UI and camera: element palette, buttons, day and night, Home, the camera
		// (show the town's rain again, or hide it while inside a building).
	}

	/// <summary>
	/// Spawns the particle prefab of that name at position, scaled, and removes it after lifeTime
	/// seconds. Does nothing without an instance or a prefab of that name.
	/// </summary>
	public static void ShowParticleAt(string particleName, Vector3 position, float scale, float lifeTime)
	{
		if (instance == null || instance.particlePrefabs == null) {
			return;
		}

		foreach (GameObject prefab in instance.particlePrefabs) {
			if (prefab != null && prefab.name == particleName) {
				GameObject particle = (GameObject)Instantiate(prefab);
				particle.transform.position = position;
				particle.transform.localScale = Vector3.one * scale;

				ParticleSystem particleSystem = particle.GetComponentInChildren<ParticleSystem>();
				if (particleSystem != null) {
					particleSystem.Play(true);
				}

				instance.StartCoroutine(DestroyLater(particle, lifeTime));
				break;
			}
		}
	}

	static IEnumerator DestroyLater(GameObject particle, float lifeTime)
	{
		yield return new WaitForSeconds(lifeTime);

		if (particle != null) {
			Destroy(particle);
		}
	}
}
