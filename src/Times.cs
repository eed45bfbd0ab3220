/// <summary>
/// Values of GameHandler.curTime, the speed index set through InterfaceHandler.SetTime. NIGHT is 0,
/// the one value at which DoorScript plays no sound.
/// </summary>
public static class Times
{
	public const int NIGHT = 0;
}
