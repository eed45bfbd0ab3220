using UnityEngine;

/// <summary>
/// A way between two floors. A LADDER is climbed from lowerPos up to upperPos. A DOOR is one of a
/// pair of doors, the other being secondLadder: a walker opens its own door towards where it goes,
/// opens the far one the other way, and jumps to the far height once its own door is open.
/// doorType is the door style, which picks the animations (style 0 plain, 1 to 3 numbered 2 to 4,
/// as in DoorScript).
/// </summary>
public class LadderScript : MonoBehaviour
{
	public Types type;
	public GameObject secondLadder;
	public int lowerFloor;
	public int upperFloor;
	public float lowerPos;
	public float upperPos;
	public bool open;
	public int doorType;
	private Animator anim;

	private void Awake()
	{
		anim = GetComponent<Animator>();
	}

	public void OpenUp()
	{
		Play("LadderDoorOpenUp", doorType);
		open = true;
	}

	public void OpenDown()
	{
		Play("LadderDoorOpenDown", doorType);
		open = true;
	}

	/// <summary>
	/// Called when a walker leaves the way before crossing. Plain ladders have no animations, so
	/// only the flag changes.
	/// </summary>
	public void SetClosed()
	{
		open = false;
	}

	/// <summary>
	/// Shows the closed door of the given style; room customisation uses it to preview a style.
	/// </summary>
	public void PlayClosed(int _doorType)
	{
		Play("LadderDoorClosed", _doorType);
	}

	private void Play(string _animation, int _doorType)
	{
		if (anim != null)
		{
			anim.Play(_doorType > 0 ? _animation + (_doorType + 1) : _animation);
		}
	}
}
