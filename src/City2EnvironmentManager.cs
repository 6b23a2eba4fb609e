using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The town's environment: day or night, the colour that tints the registered materials with it,
/// the rain and the particle effects shown by name. The town's EnvironmentData is kept and
/// updated, so saving the town saves the time of day.
/// </summary>
public class City2EnvironmentManager : MonoBehaviour
{
	// Hours of EnvironmentData.startTime: from DayStartTime until NightStartTime it is day.
	const float DayStartTime = 7.0f;
	const float NightStartTime = 19.0f;

	static readonly Color DayColor = Color.white;
	static readonly Color NightColor = new Color(0.35f, 0.4f, 0.65f, 1.0f);

	static City2EnvironmentManager instance;

	static List<Material> changeColorMaterials = new List<Material>();

	static Color currentMainColor = Color.white;

	static EnvironmentData environmentData;

	static bool rainAllowed = true;

	[SerializeField]
	private GameObject[] particlePrefabs;

	[SerializeField]
	private GameObject rain;

	private Coroutine colorCoroutine;

	public static bool IsDay { get; private set; } = true;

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

	/// <summary>
	/// Takes the town's saved environment: day or night by its start time, at once, and its rain.
	/// </summary>
	public static void Initialize(EnvironmentData data)
	{
		environmentData = data;
		IsDay = data.startTime >= DayStartTime && data.startTime < NightStartTime;
		rainAllowed = true;

		if (instance != null && instance.colorCoroutine != null) {
			instance.StopCoroutine(instance.colorCoroutine);
			instance.colorCoroutine = null;
		}

		SetMainColor(IsDay ? DayColor : NightColor);
		UpdateRain();
	}

	/// <summary>
	/// Turns to day or night, the colour changing over duration seconds.
	/// </summary>
	public static void SwitchTime(bool day, float duration)
	{
		IsDay = day;

		if (environmentData != null) {
			environmentData.startTime = day ? DayStartTime : NightStartTime;
		}

		Color target = day ? DayColor : NightColor;

		if (instance == null || duration <= 0.0f) {
			SetMainColor(target);
			return;
		}

		if (instance.colorCoroutine != null) {
			instance.StopCoroutine(instance.colorCoroutine);
		}

		instance.colorCoroutine = instance.StartCoroutine(instance.ChangeColor(currentMainColor, target, duration));
	}

	IEnumerator ChangeColor(Color from, Color to, float duration)
	{
		float elapsed = 0.0f;

		while (elapsed < duration) {
			elapsed += Time.deltaTime;

			SetMainColor(Color.Lerp(from, to, elapsed / duration));

			yield return null;
		}

		this.colorCoroutine = null;
	}

	static void SetMainColor(Color color)
	{
		currentMainColor = color;

		foreach (Material material in changeColorMaterials) {
			if (material != null) {
				material.SetColor("_TintColor", color);
			}
		}
	}

	public static void AddChangeColorMaterial(Material material)
	{
		if (material != null && !changeColorMaterials.Contains(material)) {
			changeColorMaterials.Add(material);
			material.SetColor("_TintColor", currentMainColor);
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

	/// <summary>
	/// Lets the town's rain show while it rains (on), or hides it (off, inside a building).
	/// </summary>
	public static void ToggleRain(bool on)
	{
		rainAllowed = on;
		UpdateRain();
	}

	static void UpdateRain()
	{
		if (instance != null && instance.rain != null) {
			instance.rain.SetActive(rainAllowed && environmentData != null && environmentData.rainning);
		}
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
				GameObject particle = Instantiate(prefab);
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
