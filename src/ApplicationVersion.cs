/// <summary>
/// Builds the version string "Major.Minor.Patch", with "-Label" appended only when Label is
/// non-empty. GetVersion simply returns GetBundleVersion's result.
/// </summary>
public static class ApplicationVersion
{
    public static int Major { get; } = 0;
    public static int Minor { get; } = 17;
    public static int Patch { get; } = 7;
    public static string Label { get; } = "Production";
    public static string DateTimeStamp { get; } = "20.9.2022T18:13:10";
    public static string GetVersion()
    {
        return GetBundleVersion();
    }

    public static string GetBundleVersion()
    {
        return $"{Major}.{Minor}.{Patch}" + (string.IsNullOrEmpty(Label) ? string.Empty : $"-{Label}");
    }
}
