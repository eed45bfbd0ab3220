/// <summary>
/// An object the save system can write and read back. Save fills the writer; on loading, Load
/// restores the object's own values first and Initialize(reader) then resolves its references
/// to other objects, once every object has been loaded. Initialize() sets up an object that was
/// not loaded. An object that names only ClassSaveName and GUID is saved and loaded by its
/// fields alone.
/// </summary>
public interface ISaloObject
{
    string ClassSaveName { get; }

    SerializableGUID GUID { get; }

    bool Load(SaloHelper reader)
    {
        return reader.DefaultLoadComponent();
    }

    void Initialize(SaloHelper reader)
    {
    }

    void Initialize()
    {
    }

    void Save(SaloHelper writer)
    {
        writer.DefaultSaveComponent();
    }
}
