using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using DG.Tweening;


public class SaveManager : MonoBehaviour
{
	public static SaveManager Instance;
	public SaveState State;
	
	void Awake()
	{
		// The object survives scene loads, so one manager keeps the state for the whole session.
		DontDestroyOnLoad(this.gameObject);
		
        if (Instance == null)
			Instance = this;
		else
			Destroy(gameObject);
		// Load runs even on a duplicate that is being destroyed, so it reads the file again.
		try
		{
			Load();
		}
		catch (SerializationException)
		{
			// A save file that can't be read, broken or of another type, gives a fresh state.
			State = new SaveState();
			State.LoadInitial();
		}
	}

	void OnApplicationQuit()
	{
		Save();
	}

	/// <summary>
	/// Saving on pause as well as on quit keeps progress when the app is suspended without closing.
	/// </summary>
	void OnApplicationPause(bool pause) {
		Save();
	}

	/// <summary>
	/// Replaces the whole save file each time, so every call writes the full current state. It is
	/// written to a temporary file first, so a save cut off midway leaves the last whole one.
	/// </summary>
	public void Save()
	{
		BinaryFormatter bf = new BinaryFormatter();
		string path = Application.persistentDataPath + "/gameInfo.dat";
		using (FileStream stream = File.Create(path + ".tmp"))
			bf.Serialize(stream, State);
		if (File.Exists(path))
			File.Replace(path + ".tmp", path, null);
		else
			File.Move(path + ".tmp", path);
	}

	public void Load()
	{

		// With no save file yet, a fresh state with default values is created instead of being
		// read.
		if (File.Exists(Application.persistentDataPath + "/gameInfo.dat"))
		{
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveStateBinder();
			// The using block closes the file even when reading it fails.
			using (FileStream LoadFile = File.Open(Application.persistentDataPath + "/gameInfo.dat", FileMode.Open))
				State = (SaveState)bf.Deserialize(LoadFile);
		}
		else
		{
			State = new SaveState();
			State.LoadInitial();
		}
	}

	public SaveState GetState() {
		return State;
	}

	public static SaveManager GetInstance()
	{
		return Instance;
	}

	// Only allows the types a save state is made of to be read from the save file
	private sealed class SaveStateBinder : SerializationBinder
	{
		private static readonly Type[] allowedTypes =
		{
			typeof(SaveState), typeof(Hashtable), typeof(List<int>), typeof(int), typeof(bool), typeof(string), typeof(object[]), typeof(int[])
		};

		/// <summary>
		/// Resolves the type named in the save file and allows only the listed types; any other
		/// type stops the load with an exception.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if (type != null && Array.IndexOf(allowedTypes, type) >= 0)
				return type;

			throw new SerializationException("Unexpected type in save file: " + typeName);
		}
	}
}
