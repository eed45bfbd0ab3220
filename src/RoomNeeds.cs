/*
 * Holds a room's list of furniture needs and prints it as a colored checklist, and it takes part
 * in the save system under a GUID. The constructor registers a new GUID, and Load replaces it with
 * the saved one.
 */
using System.Collections.Generic;

public class RoomNeeds : ISaloObject
{
	public string ClassSaveName
	{
		get
		{
			return "RoomNeeds";
		}
	}

	public SerializableGUID GUID { get; private set; }

	public RoomNeeds()
	{
		this.GUID = SerializableGUID.NewGuid();
		SaloGUIDManager.Register(this.GUID, this);
	}

	public void Initialize(SaloHelper reader)
	{
	}

	public void Initialize()
	{
	}

	public bool Load(SaloHelper reader)
	{
		reader.DefaultLoadComponent();
		SerializableGUID rootGUID = reader.RootGUID;
		SaloGUIDManager.Remove(this.GUID);
		this.GUID = rootGUID;
		SaloGUIDManager.Register(this.GUID, this);
		return true;
	}

	public void Save(SaloHelper writer)
	{
		writer.DefaultSaveComponent();
	}

	/// <summary>
	/// Prints one line per need as "- name: exists/count". The count is red while exists is below
	/// count, and yellow otherwise; 1 of 2 shows red "1/2". Grindstone needs also list a yellow
	/// localized "OR" followed by an alternative name.
	/// </summary>
	public override string ToString()
	{
		string text = string.Empty;
		for (int i = 0; i < this.needs.Count; i++)
		{
			if (this.needs[i].type == FurnitureType.GRINDSTONE)
			{
				text = text + "- " + L.G(this.needs[i].name) + string.Format("<color=yellow> {0} </color>", L.G("OR")) + L.G("IXzehDUGGDEdqqcI") + ": " + ((this.needs[i].exists < this.needs[i].count) ? string.Format("<color=red>{0}</color>", this.needs[i].exists + "/" + this.needs[i].count) : string.Format("<color=yellow>{0}</color>", this.needs[i].exists + "/" + this.needs[i].count)) + "\n";
			}
			else
			{
				text = text + "- " + L.G(this.needs[i].name) + ": " + ((this.needs[i].exists < this.needs[i].count) ? string.Format("<color=red>{0}</color>", this.needs[i].exists + "/" + this.needs[i].count) : string.Format("<color=yellow>{0}</color>", this.needs[i].exists + "/" + this.needs[i].count)) + "\n";
			}
		}
		return text;
	}

	public List<RoomNeed> needs = new List<RoomNeed>();
}
