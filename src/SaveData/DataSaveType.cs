namespace SaveData
{
	/// <summary>
	/// The format of the save data. Its name is also the folder that SaveDataManager writes into.
	/// </summary>
	public enum DataSaveType
	{
		Binary,
		JSON,
		XML
	}
}
