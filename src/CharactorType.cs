/// <summary>
/// Kinds of characters. The numbers carry meaning: animals lie strictly between Animal and
/// AnimalOwlLevel2 and within [AnimalType_Start, AnimalType_End) (the unlock helper registers
/// 1001-1012); zebra and bus riders lie in (Panda, Penguin]; vehicles lie within
/// [TrafficType_Start, TrafficType_End) (registered 2001-2200); cars that queue and stop at
/// zebras lie in (Bus, PoliceCar]; Train comes after PoliceCar, out of that range.
/// </summary>
public enum CharactorType
{
	Animal = 1000,
	AnimalType_Start = 1000,
	Panda = 1001,
	Hippo = 1002,
	Penguin = 1003,
	AnimalOwlLevel2 = 1004,
	AnimalType_End = 1005,

	TrafficType_Start = 2000,
	Bus = 2001,
	Car = 2002,
	PoliceCar = 2003,
	Train = 2004,
	TrafficType_End = 2005
}
