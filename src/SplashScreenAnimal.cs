/*
 * Runs the splash-screen animal parade. Each animal sits in its own container, and a queue of
 * animals walks randomly chosen DOTweenPath routes. The hoppa, wearing a hat, waves and then loops
 * its path forever, while the panda waves and walks its path once. CheckList takes animals off the
 * queue, and CheckAnimalFinish puts each one back after its path duration and prunes completed
 * tweeners, which OnDestroy kills. The static AnimalMeet lets other code start a short waving
 * meeting, and meetAnimal1 and meetAnimal2 hold back requeueing until that meeting ends.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class SplashScreenAnimal : MonoBehaviour
{
	/// <summary>
	/// Set in Start and cleared in OnDestroy; AnimalMeet does nothing while it is null.
	/// </summary>
	private static SplashScreenAnimal instance;

	[SerializeField]
	private GameObject[] animalPrefabs;
	[SerializeField]
	private GameObject hoppaPrefab;
	[SerializeField]
	private GameObject hoppaHatPrefab;
	[SerializeField]
	private GameObject pandaPrefab;
	[SerializeField]
	private DOTweenPath[] paths;
	[SerializeField]
	private DOTweenPath hoppaHelloPath;
	[SerializeField]
	private DOTweenPath pandaHelloPath;

	private Queue<City2Animal> queueAnimal;
	[SerializeField]
	private bool randomAnimalArray = true;

	private List<Tweener> listTweener;
	private bool isMeeting;
	City2Animal meetAnimal1;
	City2Animal meetAnimal2;
	private City2Animal hoppaAnimal;

	public static void AnimalMeet(City2Animal currAnimal, City2Animal targetAnimal)
	{
		if (instance == null)
		{
			return;
		}

		if (instance.isMeeting == true)
		{
			return;
		}

		// A meeting happens only when the hoppa is one of the two animals.
		if (currAnimal != instance.hoppaAnimal && targetAnimal != instance.hoppaAnimal)
		{
			return;
		}

		// isMeeting stays true for 2 s of waving plus a 4 s cooldown, so meetings start at least 6
		// s apart.
		instance.isMeeting = true;
		instance.StartCoroutine(instance.MeetAnimal(currAnimal, targetAnimal));
	}

	void Start()
	{
		instance = this;

		listTweener = new List<Tweener>();
		queueAnimal = new Queue<City2Animal>();
		if (randomAnimalArray == true)
		{
			City2Utils.RandomArray<GameObject>(animalPrefabs);
		}
		MoveAnimals();
		SayHelloHoppa();
		SayHelloPanda();
	}

	private void OnDestroy()
	{
		instance = null;
		if (gameObject != null)
		{
			gameObject.SetActive(false);
		}

		if (listTweener != null)
		{
			for (int i = 0; i< listTweener.Count; i++)
			{
				listTweener[i].Kill();
			}
		}
	}

	private void SayHelloHoppa()
	{
		var city2Animal = LoadAnimalPrefab(hoppaPrefab);
		city2Animal.SetAnimalIndexInCurrentType(0);
		for (int i = 0; i < city2Animal.AnimalAttachPoints.Length; i++)
		{
			if (city2Animal.AnimalAttachPoints[i].AttachPointType == AttachPointType.Hat)
			{
				var hat = Instantiate(hoppaHatPrefab);
				city2Animal.AnimalAttachPoints[i].TryAttachImmediatly(hat.GetComponent<RPMItem>());
			}
		}
		city2Animal.RenderHelper.ChangeClothTexture(RPMItemType.Helmet_01);

		// The container stays hidden until SayHelloAnimal places it a frame later.
		city2Animal.transform.parent.gameObject.SetActive(false);
		StartCoroutine(SayHelloAnimal(city2Animal, hoppaHelloPath, true));
		hoppaAnimal = city2Animal;
	}

	private void SayHelloPanda()
	{
		var city2Animal = LoadAnimalPrefab(pandaPrefab);
		city2Animal.SetAnimalIndexInCurrentType(1);
		city2Animal.transform.parent.gameObject.SetActive(false);
		StartCoroutine(SayHelloAnimal(city2Animal, pandaHelloPath));
	}

	private void MoveAnimals()
	{
		StartCoroutine(DelayInstantiateAnimal());
		StartCoroutine(CheckList());
	}

	private IEnumerator DelayInstantiateAnimal()
	{
		yield return new WaitForSeconds(2);
		for (int i = 0; i < animalPrefabs.Length; i++)
		{
			// The first spawn comes after 2 s and the rest follow every 5 s, alternating index 0
			// and 1. Spawning waits while SplashScreenManager reports tweening.
			while (SplashScreenManager.IsTweening == true)
			{
				yield return null;
			}

			var city2Animal = LoadAnimalPrefab(animalPrefabs[i]);
			city2Animal.SetAnimalIndexInCurrentType(i % 2);
			queueAnimal.Enqueue(city2Animal);
			city2Animal.transform.parent.gameObject.SetActive(false);
			yield return new WaitForSeconds(5);
		}
	}

	private City2Animal LoadAnimalPrefab(GameObject prefab)
	{
		GameObject animalObj = Instantiate(prefab);
		// Each animal gets a new empty parent. Paths, pauses and placement all act on this
		// container, not on the animal's own transform.
		GameObject animalContainer = new GameObject();
		animalObj.transform.parent = animalContainer.transform;
		animalObj.transform.localPosition = Vector3.zero;

		return animalObj.GetComponent<City2Animal>();
	}

	private IEnumerator MeetAnimal(City2Animal currAnimal, City2Animal targetAnimal)
	{
		meetAnimal1 = currAnimal;
		meetAnimal2 = targetAnimal;
		// Pausing the containers halts the path tweens, and DOTogglePause resumes them after 2 s
		// of waving.
		currAnimal.transform.parent.DOPause();
		targetAnimal.transform.parent.DOPause();

		currAnimal.enabled = false;
		currAnimal.AnimationPlayer.Play(AnimalAnimationEnum.Waving);
		currAnimal.SoundHelper.PlaySound("Hello");
		targetAnimal.enabled = false;
		targetAnimal.AnimationPlayer.Play(AnimalAnimationEnum.Waving);
		targetAnimal.SoundHelper.PlaySound("Hello");
		yield return new WaitForSeconds(2);
		currAnimal.enabled = true;
		targetAnimal.enabled = true;
		// These are cleared before the 4 s cooldown, so an animal whose path ended during the
		// meeting can be requeued at once.
		meetAnimal1 = null;
		meetAnimal2 = null;
		currAnimal.transform.parent.DOTogglePause();
		targetAnimal.transform.parent.DOTogglePause();

		yield return new WaitForSeconds(4);
		isMeeting = false;
	}

	private IEnumerator SayHelloAnimal(City2Animal city2Animal, DOTweenPath path, bool isHoppa = false)
	{
		yield return null;

		// The animal is placed at the first waypoint, turned 180 degrees about Y, and waves for
		// 2.5 s with City2Animal disabled before it walks.
		Vector3[] wps = path.wps.ToArray();
		city2Animal.transform.parent.position = wps[0];
		city2Animal.transform.parent.localRotation = Quaternion.Euler(0, 180, 0);
		city2Animal.transform.parent.gameObject.SetActive(true);

		city2Animal.enabled = false;
		city2Animal.AnimationPlayer.Play(AnimalAnimationEnum.Waving);
		city2Animal.SoundHelper.PlaySound("Hello");
		yield return new WaitForSeconds(2.5f);
		city2Animal.enabled = true;

		var container = city2Animal.transform.parent;
		// The hoppa loops its path forever; the panda walks once and then joins the regular queue
		// through CheckAnimalFinish.
		if (isHoppa == true)
		{
			listTweener.Add(container.DOPath(wps, path.duration, path.pathType, path.pathMode, path.pathResolution)
				.SetEase(path.easeType)
				.SetLookAt(0.01f)
				.SetLoops(-1));
		}
		else
		{
			listTweener.Add(container.DOPath(wps, path.duration, path.pathType, path.pathMode, path.pathResolution)
				.SetEase(path.easeType)
				.SetLookAt(0.01f));

			StartCoroutine(CheckAnimalFinish(city2Animal, path.duration));
		}
	}

	private IEnumerator CheckList()
	{
		int lastPathIndex = -1;
		while (true)
		{
			City2Animal city2Animal;

			if (queueAnimal.Count > 0)
			{
				city2Animal = queueAnimal.Dequeue();
			}
			else
			{
				yield return null;
				continue;
			}

			if (city2Animal == null)
			{
				continue;
			}

			int nextPathIndex = lastPathIndex;
			// Rerolls until the index differs from the last one, so two successive animals don't
			// take the same route.
			while (nextPathIndex == lastPathIndex)
			{
				nextPathIndex = Random.Range(0, paths.Length);
			}
			lastPathIndex = nextPathIndex;
			var path = paths[nextPathIndex];
			Vector3[] wps = path.wps.ToArray();
			// An even roll, about half the time, reverses the waypoints so the route runs
			// backwards.
			if (Random.Range(0, 100) % 2 == 0)
			{
				System.Array.Reverse(wps);
			}

			city2Animal.transform.parent.position = wps[0];
			city2Animal.transform.parent.gameObject.SetActive(true);

			listTweener.Add(city2Animal.transform.parent.DOPath(wps, path.duration, path.pathType, path.pathMode, path.pathResolution)
				.SetEase(path.easeType)
				.SetLookAt(0.01f));
			StartCoroutine(CheckAnimalFinish(city2Animal, path.duration));

			// The int overload excludes the upper bound, so the wait is a whole 2 to 5 seconds.
			yield return new WaitForSeconds(Random.Range(2, 6));
		}
	}

	private IEnumerator CheckAnimalFinish(City2Animal animal, float delay)
	{
		yield return new WaitForSeconds(delay);
		// If the path ended during a meeting, requeueing waits until the meeting releases this
		// animal.
		while (animal == meetAnimal1 || animal == meetAnimal2)
		{
			yield return null;
		}

		queueAnimal.Enqueue(animal);
		bool hasFinishTween = true;
		// Removes one completed tweener per pass and rescans after each RemoveAt so the indices
		// stay valid, stopping when a pass finds none.
		while (hasFinishTween == true)
		{
			hasFinishTween = false;
			for (int i = 0; i < listTweener.Count; i++)
			{
				if (listTweener[i].IsComplete() == true)
				{
					listTweener.RemoveAt(i);
					hasFinishTween = true;
					break;
				}
			}
		}
	}
}
