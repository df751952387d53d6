using System;

namespace Brilalia
{
	/// <summary>
	/// Save data that DataManager keeps with BinaryFormatter; bestScore is stored XORed.
	/// </summary>
	[Serializable]
	public class UserData
	{
		public int bestScore;

		public UserData(int _bestScore)
		{
			bestScore = _bestScore;
		}
	}

	[Serializable]
	public class ArchivementData
	{
		public int gameoverCounter;
	}

	[Serializable]
	public class PurchaseData
	{
	}
}
