/*
 * Stores small settings and serialized objects in encrypted XML files under the persistent data
 * path, tied to the device's unique identifier. The xData component, created on first use of
 * xDataPrefs if missing, initializes xDataPrefs once and saves everything when the app pauses or
 * the component is destroyed. xDataPrefs routes calls to one xDataFactory per file: a default one,
 * addons keyed by index and class instances keyed by name. Each factory owns an xDataPool of
 * parallel key and value lists plus an optional serialized object, and xDataIO turns the pool into
 * XML, encrypts it and writes it.
 */
using System.Collections.Generic;

using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using UnityEngine;

/// <summary>
/// xData 매니저.
/// </summary>
public class xData : MonoBehaviour
{
	/// <summary>
	/// Static, so a second xData in any scene is detected and removed in Awake.
	/// </summary>
	private static bool isInstantiated = false;
	
	#region [ Peculiarity ]
	
	/// <summary>
	/// 초기화 여부를 반환합니다.
	/// </summary>
	public static bool IsInstantiated
	{
		get
		{
			return isInstantiated;
		}
	}
	
	#endregion
	
	#region [ event ]
	
	void Awake()
	{
		if (!IsInstantiated)
		{
			isInstantiated = true;
			
			DontDestroyOnLoad(gameObject);
			
			// The identifier goes into every file, and Load rejects a file written under another
			// one.
			xDataPrefs.Init(SystemInfo.deviceUniqueIdentifier);
		}
		else
		{
			Debug.LogWarning("[xData] Already instantiated.");
			
			// Only this component is removed, not its GameObject.
			Destroy(this);
			
			return;
		}
	}
	
	void OnDestroy()
	{
		xDataPrefs.SaveAll();
	}
	
	/// <summary>
	/// Saving on pause as well as on destroy writes out values set without an explicit Save call.
	/// </summary>
	void OnApplicationPause(bool isPause)
	{
		if (isPause)
		{
			xDataPrefs.SaveAll();
		}
	}
	
	#endregion
}

/// <summary>
/// xData ベース。
/// </summary>
public static class xDataPrefs
{
	#region [ value ]
	
	private static string uniqueIdentifier;
	
	private static xDataFactory Default;
	private static Dictionary<string, xDataFactory> Addons;
	private static Dictionary<string, xDataFactory> ClassInstances;
	
	#endregion

	#region [ static ]
	
	static xDataPrefs()
	{
		// AddComponent runs Awake at once and Awake calls Init, so Default and the dictionaries
		// exist before the member call that triggered this constructor continues.
		if (!xData.IsInstantiated)
		{
			Debug.Log("[xData] Auto instantiate.");
			
			new GameObject("xData").AddComponent<xData>();
		}
	}

	/// <summary>
	/// 초기화.
	/// </summary>
	public static void Init(string uid)
	{
		// Only the first call takes effect; later ones log an error and keep the existing
		// factories.
		if (uniqueIdentifier == null)
		{
			uniqueIdentifier = uid;
			
			Default = new xDataFactory("xData", uniqueIdentifier);
			Addons = new Dictionary<string, xDataFactory>();
			ClassInstances = new Dictionary<string, xDataFactory>();
			
			Debug.Log("[xDataPrefs] Initialized.");
		}
		else
		{
			Debug.LogError("[xDataPrefs] Already initialized.");
		}
	}
	
	/// <summary>
	/// Creating a factory reads its file, or writes an empty one if none exists.
	/// </summary>
	private static void newAddon(string index)
	{
		if (!Addons.ContainsKey(index))
		{
			Addons.Add(index, new xDataFactory(index, uniqueIdentifier));
			
			Debug.Log(string.Format("[xDataPrefs] A new addon [{0}].", index));
		}
	}
	
	/// <summary>
	/// 데이터(추가가능) 저장.
	/// </summary>
	public static void Save()
	{
		Default.Save();
	}
	
	/// <summary>
	/// 데이터(고유식별자) 저장.
	/// </summary>
	public static void Save(string index)
	{
		// Save, Load and Clear by index act only on an addon already created by Set, Get or
		// Remove.
		if (Addons.ContainsKey(index) && Addons[index] != null)
		{
			Addons[index].Save();
		}
	}

	/// <summary>
	/// 데이터(모두) 저장.
	/// </summary>
	public static void SaveAll()
	{
		Default.Save();
		
		foreach (KeyValuePair<string, xDataFactory> pair in Addons)
		{
			pair.Value.Save();
		}
		
		foreach (KeyValuePair<string, xDataFactory> pair in ClassInstances)
		{
			pair.Value.Save();
		}
	}

	/// <summary>
	/// 데이터(추가가능) 불러오기.
	/// </summary>
	public static void Load()
	{
		Default.Load();
	}

	/// <summary>
	/// 데이터(고유식별자) 불러오기.
	/// </summary>
	public static void Load(string index)
	{
		if (Addons.ContainsKey(index) && Addons[index] != null)
		{
			Addons[index].Load();
		}
	}

	/// <summary>
	/// 데이터(모두) 불러오기.
	/// </summary>
	public static void LoadAll()
	{
		Default.Load();
		
		foreach (KeyValuePair<string, xDataFactory> pair in Addons)
		{
			pair.Value.Load();
		}
		
		foreach (KeyValuePair<string, xDataFactory> pair in ClassInstances)
		{
			pair.Value.Load();
		}
	}

	/// <summary>
	/// 데이터(추가가능) 삭제.
	/// </summary>
	public static void Clear()
	{
		Default.Clear();
	}

	/// <summary>
	/// 데이터(고유식별자) 삭제.
	/// </summary>
	public static void Clear(string index)
	{
		if (Addons.ContainsKey(index) && Addons[index] != null)
		{
			Addons[index].Clear();
		}
	}
	
	/// <summary>
	/// 데이터(모두) 삭제.
	/// </summary>
	public static void ClearAll()
	{
		Default.Clear();
		
		foreach (KeyValuePair<string, xDataFactory> pair in Addons)
		{
			pair.Value.Clear();
		}
		
		foreach (KeyValuePair<string, xDataFactory> pair in ClassInstances)
		{
			pair.Value.Clear();
		}
	}
	
	private static void warning(string index)
	{
		Debug.LogError(index + " null!");
	}
	
	#endregion
	
	#region [ Set/Get/Remove Methods ]
	
	/// <summary>
	/// 데이터(추가가능) 저장.
	/// </summary>
	/// <returns>-1, 0, 1 = Error, Created, Updated.</returns>
	public static int Set(string key, object value)
	{
		return Default.Set(key, value);
	}
	
	/// <summary>
	/// 데이터(고유식별자) 저장.
	/// </summary>
	/// <returns>-1, 0, 1 = Error, Created, Updated.</returns>
	public static int Set(string index, string key, object value)
	{
		// Creating the addon first means a Set or Get on a new index reads that file before use.
		newAddon(index);
		
		return Addons[index].Set(key, value);
	}
	
	/// <summary>
	/// 데이터(추가가능) 불러오기.
	/// </summary>
	public static T Get<T>(string key)
	{
		return Get<T>(key, default(T));
	}

	/// <summary>
	/// 데이터(고유식별자) 불러오기.
	/// </summary>
	public static T Get<T>(string index, string key)
	{
		return Get<T>(index, key, default(T));
	}
	
	/// <summary>
	/// 데이터(추가가능) 불러오기.
	/// </summary>
	public static T Get<T>(string key, T def)
	{
		return Default.Get<T>(key, def);
	}
	
	/// <summary>
	/// 데이터(고유식별자) 불러오기.
	/// </summary>
	public static T Get<T>(string index, string key, T def)
	{
		newAddon(index);
		
		return Addons[index].Get<T>(key, def);
	}
	
	/// <summary>
	/// 데이터(추가가능) 제거.
	/// </summary>
	/// <returns>-1, 0, 1 = Error, Not Founded, Removed.</returns>
	public static int Remove(string key)
	{
		return Default.Remove(key);
	}
	
	/// <summary>
	/// 데이터(고유식별자) 제거.
	/// </summary>
	/// <returns>-1, 0, 1 = Error, Not Founded, Removed.</returns>
	public static int Remove(string index, string key)
	{
		newAddon(index);
		
		return Addons[index].Remove(key);
	}

	#endregion
	
	#region [ Class Instance Methods ]

	private static void newClassInstance<T>(string key)
	{
		if (!ClassInstances.ContainsKey(key))
		{
			// Each key gets its own file, and this T fixes the type used to serialize it; a later
			// call with another T reuses the first factory.
			ClassInstances.Add(key, new xDataFactory(key, uniqueIdentifier, typeof(T)));
			
			Debug.Log(string.Format("[xDataPrefs] A new class instance [{0}].", key));
		}
	}
	
	/// <summary>
	/// 클래스(인스턴스) Set.
	/// </summary>
	/// <returns>-1, 0, 1 = Error, Created, Updated.</returns>
	public static int SetClassInstance<T>(string key, T instance)
	{
		newClassInstance<T>(key);

		return ClassInstances[key].SetClassInstance<T>(key, instance);
	}
	
	/// <summary>
	/// 클래스(인스턴스) Get.
	/// </summary>
	public static T GetClassInstance<T>(string key)
	{
		newClassInstance<T>(key);
		
		return ClassInstances[key].GetClassInstance<T>(key, default(T));
	}
	
	/// <summary>
	/// 클래스(인스턴스) Get.
	/// </summary>
	public static void GetClassInstance<T>(string key, ref T val)
	{
		newClassInstance<T>(key);

		val = ClassInstances[key].GetClassInstance<T>(key, val);
	}
	
	/// <summary>
	/// 클래스(인스턴스) Remove.
	/// </summary>
	/// <returns></returns>
	public static int RemoveClassInstance(string key)
	{
		if (ClassInstances.ContainsKey(key) && ClassInstances[key] != null)
		{
			return ClassInstances[key].RemoveClassInstance(key);
		}
		else
		{
			warning(key);
		}
		
		// -1 also covers a key never used with the other class instance methods.
		return -1;
	}
	
	/// <summary>
	/// 데이터(클래스) 저장.
	/// </summary>
	public static void SaveClassInstance(string key)
	{
		if (ClassInstances.ContainsKey(key) && ClassInstances[key] != null)
		{
			ClassInstances[key].Save();
		}
	}

	/// <summary>
	/// 데이터(클래스) 불러오기.
	/// </summary>
	public static void LoadClassInstance(string key)
	{
		if (ClassInstances.ContainsKey(key) && ClassInstances[key] != null)
		{
			ClassInstances[key].Load();
		}
	}

	/// <summary>
	/// 데이터(클래스) 삭제.
	/// </summary>
	public static void ClearClassInstance(string key)
	{
		if (ClassInstances.ContainsKey(key) && ClassInstances[key] != null)
		{
			ClassInstances[key].Clear();
		}
	}
	
	#endregion
}

/// <summary>
/// xData 팩토리.
/// </summary>
public class xDataFactory
{
	#region [ value ]
	
	private string xName;
	private xDataPool xObject;
	
	private string xKey;
	private object xInstance;
	
	private System.Type xType;

	#endregion

	#region [ construct ]
	
	public xDataFactory(string name, string uid)
	: this(name, uid, typeof(object))
	{
	}
	
	public xDataFactory(string name, string uid, System.Type type)
	{
		xName = name;
		xObject = new xDataPool(uid);
		
		xType = type;
		
		// The file is read, or created empty, as soon as the factory exists.
		Load();
	}
	
	#endregion
	
	#region [ property ]
	
	/// <summary>
	/// 이름.
	/// </summary>
	public string Name
	{
		get
		{
			return xName;
		}
	}
	
	/// <summary>
	/// 클래스 체크.
	/// </summary>
	private bool IsClassInstance
	{
		get
		{
			return !string.IsNullOrEmpty(xKey);
		}
	}
	
	#endregion

	#region [ method ]
	
	/// <summary>
	/// 경로.
	/// </summary>
	private string GetDataPath()
	{
		// Example: an addon named Reviews is stored at persistentDataPath/DAT/Reviews.dat.
		return Application.persistentDataPath + "/DAT/" + xName + ".dat";
	}
	
	/// <summary>
	/// 저장.
	/// </summary>
	public void Save()
	{
		// The object is serialized only when a key is set; otherwise instance is written as null,
		// dropping any stored object from the file.
		xObject.instance = IsClassInstance ? xDataIO.Serialize(xInstance, xType) : null;
		
		xDataIO.Save(GetDataPath(), xDataIO.Serialize<xDataPool>(xObject));
	}

	/// <summary>
	/// 불러오기.
	/// </summary>
	public void Load()
	{
		string data = xDataIO.Load(GetDataPath());
		
		if (!string.IsNullOrEmpty(data))
		{
			xDataPool pool = xDataIO.Deserialize<xDataPool>(data);
			
			// A file from another identifier is ignored and the fresh empty pool is kept; the next
			// Save overwrites the file.
			if (pool.uniqueIdentifier == xObject.uniqueIdentifier)
			{
				xObject = pool;
			}
			else
			{
				Debug.LogError("[xDataPrefs] " + xName + " is invalid!");
			}
			
			// A stored object marks the factory as holding a class instance, using its own name as
			// the key.
			if (!string.IsNullOrEmpty(xObject.instance))
			{
				xKey = xName;
				xInstance = xDataIO.Deserialize(xObject.instance, xType);
			}
		}
		else if (xObject != null)
		{
			// With no file or an empty one, write the fresh pool so the file exists.
			Save();
		}
	}

	/// <summary>
	/// 삭제.
	/// </summary>
	public void Clear()
	{
		// Changes memory only; the file keeps its contents until Save.
		xObject.keys.Clear();
		xObject.values.Clear();
		
		xKey = null;
	}
	
	/// <summary>
	/// Set.
	/// </summary>
	/// <returns>-1, 0, 1 = Error, Created, Updated.</returns>
	public int Set(string key, object value)
	{
		if (value != null && (value.GetType().IsEnum || System.Type.GetTypeCode(value.GetType()) == System.TypeCode.Object))
		{
			return -1; // the save file holds plain values only; a class goes through SetClassInstance
		}
		
		if (xObject.keys.Contains(key))
		{
			// keys and values are parallel lists, so a key's position in keys is its value's
			// position in values.
			xObject.values[xObject.keys.IndexOf(key)] = value;
			
			return 1;
		}
		else
		{
			xObject.keys.Add(key);
			xObject.values.Add(value);
			
			return 0;
		}
	}
	
	/// <summary>
	/// Get.
	/// </summary>
	public T Get<T>(string key, T def)
	{
		if (xObject.keys.Contains(key))
		{
			object value = xObject.values[xObject.keys.IndexOf(key)];
			
			// Returns def unless the stored value's runtime type is exactly T: an int read with
			// Get<long> yields def, and a stored null always yields def.
			if (value != null && value.GetType() == typeof(T))
			{
				return (T)value;
			}
			else
			{
				return def;
			}
		}
		else
		{
			return def;
		}
	}
	
	/// <summary>
	/// Remove.
	/// </summary>
	/// <returns>-1, 0, 1 = Error, Not Founded, Removed.</returns>
	public int Remove(string key)
	{
		if (xObject.keys.Contains(key))
		{
			// The value goes first because its index is found through the key, which must still be
			// in keys.
			xObject.values.RemoveAt(xObject.keys.IndexOf(key));
			xObject.keys.Remove(key);
			
			return 1;
		}
		else
		{
			return 0;
		}
	}
	
	/// <summary>
	/// 클래스(인스턴스) Set.
	/// </summary>
	/// <returns>-1, 0, 1 = Error, Created, Updated.</returns>
	public int SetClassInstance<T>(string key, T instance)
	{
		try
		{
			// Returns whether an instance was held before; finally then stores the new key and
			// instance. An empty key leaves the factory marked as holding none.
			return IsClassInstance ? 1 : 0;
		}
		finally
		{
			xKey = key;
			xInstance = instance;
		}
	}
	
	/// <summary>
	/// 클래스(인스턴스) Get.
	/// </summary>
	public T GetClassInstance<T>(string key, T def)
	{
		if (IsClassInstance)
		{
			if (xInstance != null && xInstance.GetType() == typeof(T))
			{
				return (T)xInstance;
			}
			else
			{
				return def;
			}
		}
		else
		{
			return def;
		}
	}
	
	/// <summary>
	/// 클래스(인스턴스) Remove
	/// </summary>
	/// <returns></returns>
	public int RemoveClassInstance(string key)
	{
		try
		{
			return IsClassInstance ? 1 : 0;
		}
		finally
		{
			// The instance stays in memory but Get returns def, and the next Save writes no
			// object.
			xKey = null;
		}
	}
	
	#endregion
}

/// <summary>
/// xData 풀.
/// </summary>
public class xDataPool
{
	public string uniqueIdentifier;
	public List<string> keys;
	public List<object> values;
	
	public string instance;

	/// <summary>
	/// XmlSerializer needs a parameterless constructor; the lists stay null until filled from XML.
	/// </summary>
	public xDataPool()
	{
	}
	
	public xDataPool(string uid)
	{
		uniqueIdentifier = uid;
		keys = new List<string>();
		values = new List<object>();
	}
}

/// <summary>
/// xData IO.
/// </summary>
public static class xDataIO
{
	/// <summary>
	/// Encryption key.
	/// </summary>
	private const string KEY = "REPLACE_WITH_32_BYTE_SECRET_KEY!";
	
	/// <summary>
	/// Encryption manageds.
	/// </summary>
	private static RijndaelManaged rMng;
	private static ICryptoTransform eTf;
	private static ICryptoTransform dTf;
	
	/// <summary>
	/// Static constructor.
	/// </summary>
	static xDataIO()
	{
		rMng = new RijndaelManaged();
		// The key bytes are the UTF-8 encoding of KEY, so its byte length must be one AES accepts:
		// 16, 24 or 32.
		rMng.Key = Encoding.UTF8.GetBytes(KEY);
		// ECB needs no IV, so the key alone decrypts every file.
		rMng.Mode = CipherMode.ECB;
		rMng.Padding = PaddingMode.PKCS7;
		
		// Created once and reused for every encryption and decryption.
		eTf = rMng.CreateEncryptor();
		dTf = rMng.CreateDecryptor();
	}
	
	/// <summary>
	/// Convert to string by object.
	/// </summary>
	public static string Serialize<T>(T xObject)
	{
		return Serialize(xObject, typeof(T));
	}
	public static string Serialize(object xObject, System.Type xType)
	{
		string ret;
		
		XmlSerializer serializer = new XmlSerializer(xType);
		
		using (MemoryStream mStream = new MemoryStream())
		{
			serializer.Serialize(mStream, xObject);
			ret = Encoding.UTF8.GetString(mStream.ToArray());
		}
		
		return ret;
	}
	
	/// <summary>
	/// Convert to object by string.
	/// </summary>
	public static T Deserialize<T>(string xString)
	{
		return (T)Deserialize(xString, typeof(T));
	}
	public static object Deserialize(string xString, System.Type xType)
	{
		object ret;
		
		XmlSerializer serializer = new XmlSerializer(xType);
		
		XmlReaderSettings settings = new XmlReaderSettings();
		// With no resolver the reader fetches no external entities or DTDs named in the XML.
		settings.XmlResolver = null;
		
		using (MemoryStream mStream = new MemoryStream(Encoding.UTF8.GetBytes(xString)))
		using (XmlReader reader = XmlReader.Create(mStream, settings))
		{
			ret = serializer.Deserialize(reader);
		}
		
		return ret;
	}
	
	/// <summary>
	/// Encryption string.
	/// </summary>
	public static string Encrypt(string eString)
	{
		byte[] eBytes = Encoding.UTF8.GetBytes(eString);
		byte[] tBytes = eTf.TransformFinalBlock(eBytes, 0, eBytes.Length);
		
		// Base64 keeps the encrypted bytes as text for the text writer.
		return System.Convert.ToBase64String(tBytes);
	}
	
	/// <summary>
	/// Decryption string.
	/// </summary>
	public static string Decrypt(string dString)
	{
		byte[] dBytes = System.Convert.FromBase64String(dString);
		byte[] tBytes = dTf.TransformFinalBlock(dBytes, 0, dBytes.Length);
		
		return Encoding.UTF8.GetString(tBytes);
	}
	
	/// <summary>
	/// Save file to the path.
	/// </summary>
	public static void Save(string path, string data)
	{
		// Creates the DAT folder on first save; nothing happens if it already exists.
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		
		// CreateText overwrites any previous file.
		StreamWriter writer = File.CreateText(path);
		
		writer.Write(Encrypt(data));
		writer.Close();
	}
	
	/// <summary>
	/// Load file from the path.
	/// </summary>
	public static string Load(string path)
	{
		if (File.Exists(path))
		{
			StreamReader reader = File.OpenText(path);
			
			string data = reader.ReadToEnd();
			reader.Close();
			
			return Decrypt(data);
		}
		else
		{
			// An empty string tells xDataFactory.Load that no data exists.
			return string.Empty;
		}
	}
}
