/// <summary>
/// Holds an ISaloObject together with a SaloHelper in one value-type record.
/// </summary>
internal struct LoadObject
{
    public ISaloObject obj;

    public SaloHelper helper;
}
