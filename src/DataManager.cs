/*
 * Keeps the player's user, achievement and purchase records in a singleton that persists across
 * scenes. They are stored in PlayerPrefs under the keys u, a and p as Base64 text of
 * BinaryFormatter output. InitCoroutine either writes fresh defaults on first play or reads the
 * three entries back, and isInitialized makes it do so once per run. Reads go through a binder
 * that rejects unexpected types, and the best score is kept XOR-masked inside userData.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class DataManager : MonoBehaviour
{
	public static DataManager instance = null;

	public bool isInitialized;

	public Brilalia.UserData userData;
	public Brilalia.ArchivementData archivementData;
	public Brilalia.PurchaseData purchaseData;

	private BinaryFormatter binaryFormatter = new BinaryFormatter { Binder = new SaveDataBinder() };
	private MemoryStream memoryStream = new MemoryStream();

	// Only lets the save data types and plain values through when reading saved data.
	private class SaveDataBinder : SerializationBinder
	{
		/// <summary>
		/// Type.GetType returns null for names it cannot resolve, so both unknown and disallowed
		/// types end in the exception.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if (type != null && IsAllowed(type)) {
				return type;
			}
			throw new SerializationException("Unexpected type in save data: " + typeName);
		}

		private static bool IsAllowed(Type type)
		{
			// The check is recursive: arrays are judged by their element type, and generics are
			// allowed only from System.Collections.Generic with every argument allowed, so
			// List<int> passes. Otherwise only primitives, enums, string, System value types and
			// Brilalia types pass.
			if (type.IsArray) {
				return IsAllowed(type.GetElementType());
			}
			if (type.IsGenericType) {
				if (type.GetGenericTypeDefinition().Namespace != "System.Collections.Generic") return false;
				foreach (Type argument in type.GetGenericArguments()) {
					if (!IsAllowed(argument)) return false;
				}
				return true;
			}
			return type.IsPrimitive || type.IsEnum || type == typeof(string)
				|| (type.IsValueType && type.Namespace == "System")
				|| type.Namespace == "Brilalia";
		}
	}

	public int bestScore
	{
		// XOR with a fixed key is its own inverse, so the same XORINT call masks the value on
		// write and unmasks it on read.
		get { return XORINT(userData.bestScore); }
		set { userData.bestScore = XORINT(value); }
	}

	public void CheckBestScore(int score) {
		// Only a strictly higher score is stored and sent to the leaderboard; a tie does nothing.
		if (bestScore < score) {
			bestScore = score;
			RTGameCenter.instance.saveBestScoreLeaderboard();
		}
	}

	void Awake()
	{
		if (instance == null) {
			instance = this;
			isInitialized = false;
		} else {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	public IEnumerator InitCoroutine()
	{
		// Calls made after a scene reload return at once and keep the data already in memory.
		if (isInitialized) yield break;

		if (Setting.isFirstPlay) {
			setDefault();
		} else {
			loadUserData();
		}

		isInitialized = true;
		yield return null;
	}

	private void setDefault()
	{
		binaryFormatter = new BinaryFormatter { Binder = new SaveDataBinder() };

		setDefaultLocal();
		setDefaultAchivement();
		setDefaultPurchase();
	}

	private void setDefaultLocal()
	{
		// XORINT(0) stores the masked form of zero, so bestScore reads back as 0.
		userData = new Brilalia.UserData(XORINT(0));
		binaryFormatter.Serialize(memoryStream, userData);
		PlayerPrefs.SetString("u", Convert.ToBase64String(memoryStream.GetBuffer()));
	}

    private void setDefaultAchivement()
	{
		archivementData = new Brilalia.ArchivementData();
		memoryStream = new MemoryStream();
		binaryFormatter.Serialize( memoryStream, archivementData );
		PlayerPrefs.SetString( "a", Convert.ToBase64String( memoryStream.GetBuffer() ) );
	}

    private void setDefaultPurchase()
	{
		purchaseData = new Brilalia.PurchaseData();
		memoryStream = new MemoryStream();
		binaryFormatter.Serialize( memoryStream, purchaseData );
		PlayerPrefs.SetString( "p", Convert.ToBase64String( memoryStream.GetBuffer() ) );
	}

	private void loadUserData()
	{
		string userDataString = PlayerPrefs.GetString("u");
		// A missing or empty entry leaves the matching field as it was.
		if (!string.IsNullOrEmpty(userDataString)) {
			memoryStream = new MemoryStream (Convert.FromBase64String(userDataString));
			userData = (Brilalia.UserData)binaryFormatter.Deserialize(memoryStream);
		}

		userDataString = PlayerPrefs.GetString( "a" );
		if (!string.IsNullOrEmpty( userDataString ) ) {
			memoryStream = new MemoryStream( Convert.FromBase64String( userDataString ) );
			archivementData = (Brilalia.ArchivementData)binaryFormatter.Deserialize( memoryStream );
		}

		userDataString = PlayerPrefs.GetString( "p" );
		if (!string.IsNullOrEmpty( userDataString ) ) {
			memoryStream = new MemoryStream( Convert.FromBase64String( userDataString ) );
			purchaseData = (Brilalia.PurchaseData)binaryFormatter.Deserialize( memoryStream );
		}
	}

	public void saveLocalFixed()
	{
		// Writes user and achievement data; purchase data is not written here.
		saveLocalUserData();
		saveLocalArchivementData();
	}

	public void saveLocalUserData()
	{
		memoryStream = new MemoryStream();
		binaryFormatter.Serialize(memoryStream, userData);
		PlayerPrefs.SetString("u", Convert.ToBase64String(memoryStream.GetBuffer()));
	}

	public void saveLocalArchivementData()
	{
		memoryStream = new MemoryStream();
		binaryFormatter.Serialize(memoryStream, archivementData);
		PlayerPrefs.SetString("a", Convert.ToBase64String(memoryStream.GetBuffer()));
	}

	public int XORINT( int _x )
	{
		const int XORKEY = 1234567890;
		return ( _x ^ XORKEY );
	}

}
