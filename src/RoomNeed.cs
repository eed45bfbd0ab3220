/*
 * Records one furniture requirement for a room: a name, a furniture type, the required count and
 * how many already exist. The object takes part in the save system under a GUID that Load replaces
 * with the saved one.
 */
using System;

[Serializable]
public class RoomNeed : ISaloObject
{
	/// <summary>
	/// Unlike the other constructor, this one registers no GUID; one is registered only when Load
	/// runs.
	/// </summary>
	public RoomNeed()
	{
	}

	public RoomNeed(string s, FurnitureType t, int c)
	{
		this.name = s;
		this.type = t;
		this.count = c;
		this.GUID = SerializableGUID.NewGuid();
		SaloGUIDManager.Register(this.GUID, this);
	}

	public string ClassSaveName
	{
		get
		{
			return "RoomNeed";
		}
	}

	public SerializableGUID GUID { get; private set; }

	public bool Load(SaloHelper reader)
	{
		reader.DefaultLoadComponent();
		SerializableGUID rootGUID = reader.RootGUID;
		SaloGUIDManager.Remove(this.GUID);
		this.GUID = rootGUID;
		SaloGUIDManager.Register(this.GUID, this);
		return true;
	}

	public void Initialize(SaloHelper reader)
	{
	}

	public void Initialize()
	{
	}

	public void Save(SaloHelper writer)
	{
		writer.DefaultSaveComponent();
	}

	public FurnitureType type;

	public string name;

	/// <summary>
	/// Compared with count when the needs list is printed.
	/// </summary>
	public int exists;

	public int count;
}
