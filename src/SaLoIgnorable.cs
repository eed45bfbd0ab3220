using System;

/// <summary>
/// Marks a field that SaloHelper.DefaultSaveComponent leaves out of the save, usually a
/// component the object fetches again for itself.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class SaLoIgnorable : Attribute
{
}
