/// <summary>
/// Layout of the second row of a recipe. The values index the position arrays of
/// EncyclopediaCombinationLayOut and EncyclopediaCombinationAnimation, so the order is fixed.
/// </summary>
public enum CombinationLayOut
{
	SecondOne,
	SecondOneThree,
	SecondTwoTwo,
	SecondTwoThree
}
