/// <summary>
/// A bus: a road vehicle whose trigger picks up queueing animals.
/// </summary>
public class City2Traffic_Bus : City2Traffic
{
	private City2TriggerTrain triggerBus;

	public City2TriggerTrain TriggerBus
	{
		get
		{
			if (triggerBus == null)
			{
				triggerBus = GetComponentInChildren<City2TriggerTrain>();
			}

			return triggerBus;
		}
	}
}
