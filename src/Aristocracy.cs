/*
 * Lets this customer appear only with tent level above 1, at least 45 renown, no peasants-only
 * flag, and no fair, Christmas or second fair.
 */
using UnityEngine;

public class Aristocracy : CustomerScript
{
    public override bool IsAvailable()
    {
        return (Singleton<GameHandler>.Instance.tentLevel > 1 && SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.REKNOWN) >= 45
            && !SerializedSingleton<SpawnHandler>.Instance.onlyPeasants && !Singleton<GameHandler>.Instance.IsFair() && !Singleton<GameHandler>.Instance.IsChristmas() && !Singleton<GameHandler>.Instance.IsSecondFair());
    }
}
