/*
 * Animates a door between open, closing and resting states according to who stands near it,
 * recomputed every frame. Update rebuilds users from several tagged character types that are on
 * the door's floor and within 1.2 units horizontally. It then plays an open, close or resting clip
 * whose name depends on left and type. Within this class, the opening and open flags are set by
 * OpenSound, SetOpen and SetClosed, which also play the door sounds, and Update reads them to
 * choose between closing and resting. Start must run first because it caches the Animator and
 * AudioSource and sets the volume.
 */
using System.Collections.Generic;
using UnityEngine;

public class DoorScript : MonoBehaviour
{
	/// <summary>
	/// Cleared and refilled each Update; any entry at all makes the door play its open clip.
	/// </summary>
	public List<GameObject> users = new List<GameObject>();
	private Animator anim;
	public bool opening;
	public bool open;
	public bool left;
	public int floor;
	public int type;
	private AudioSource thissource;
	public AudioClip closed;
	public AudioClip opened;
	/// <summary>
	/// Concatenates FindGameObjectsWithTag results for each tag, in the order the tags are given.
	/// </summary>
	public static GameObject[] FindGameObjectsByTags(string[] tags)
	{
		List<GameObject> objects = new List<GameObject>();

		foreach (string tag in tags)
		{
			objects.AddRange(GameObject.FindGameObjectsWithTag(tag));
		}

		return objects.ToArray();
	}

	private void Start()
	{
		anim = GetComponent<Animator>();
		thissource = GetComponent<AudioSource>();
		SetSound();
	}

	private void SetSound()
	{
		// The volume is the product of two saved settings, read once in Start: with the defaults
		// 1.0 and 0.5 it comes to 0.5.
		float overallLevel = PlayerPrefs.GetFloat("OverallLevel", 1.0f);
		float soundLevel = PlayerPrefs.GetFloat("SoundLevel", 0.5f);

		thissource.volume = (overallLevel * soundLevel);
	}

	private void Update()
	{
		users.Clear();

		GameObject[] smiths = GameObject.FindGameObjectsWithTag("smith");
		foreach (GameObject ssmith in smiths)
		{
			SmithScript smith = ssmith.GetComponent<SmithScript>();

			// Smiths flagged toMove are ignored even when they stand in the doorway.
			if (smith.floor == floor && smith.toMove == false)
			{
				// Distances replace the character's y with the door's y, so only horizontal offset
				// counts: a door at x 3 and a smith at x 4.1 give 1.1, which is under 1.2. A smith
				// counts when moving, when climbing on a door-type ladder or downwards, or when
				// idle, in each case within that range.
				if ((smith.GetState() == SmithScript.States.MOVING || (smith.GetState() == SmithScript.States.CLIMBING && (smith.ladder.GetComponent<LadderScript>().type == Types.DOOR || smith.GetLadderState() == LadderStates.DOWN))) 
					&& Vector2.Distance(transform.position, new Vector2(smith.transform.position.x, transform.position.y)) < 1.2f 
					|| (smith.GetState() == SmithScript.States.IDLE && Vector2.Distance(transform.position, new Vector2(smith.transform.position.x, transform.position.y)) < 1.2f))
				{
					users.Add(smith.gameObject);
				}
			}
		}
		GameObject[] builders = GameObject.FindGameObjectsWithTag("builder");
		foreach (GameObject builder in builders)
		{
			// Builders count when on the same floor and not in the WORKING state.
			if (Vector2.Distance(transform.position, new Vector2(builder.transform.position.x, transform.position.y)) < 1.2f && builder.GetComponent<BuilderScript>().floor == floor && builder.GetComponent<BuilderScript>().GetState() != BuilderStates.WORKING)
			{
				users.Add(builder);
			}
		}

		GameObject[] healers = GameObject.FindGameObjectsWithTag("healer");
		foreach (GameObject healer in healers)
		{
			// Healers, and bandits below, are compared against BuilderStates.WORKING for their
			// not-working test.
			if (Vector2.Distance(transform.position, new Vector2(healer.transform.position.x, transform.position.y)) < 1.2f && healer.GetComponent<HealerScript>().floor == floor && healer.GetComponent<HealerScript>().GetState() != BuilderStates.WORKING)
			{
				users.Add(healer);
			}
		}

		GameObject[] banditthugs = GameObject.FindGameObjectsWithTag("banditthug");
		foreach (GameObject banditthug in banditthugs)
		{
			if (Vector2.Distance(transform.position, new Vector2(banditthug.transform.position.x, transform.position.y)) < 1.2f && banditthug.GetComponent<BanditThugScript>().floor == floor)
			{
				users.Add(banditthug);
			}
		}

		// Target the porter and campaign merchant
		string[] porter_tags = new string[] { "porter", "campaignmerchant" };
		GameObject[] porters = FindGameObjectsByTags(porter_tags);

		foreach (GameObject porter in porters)
		{
			// Porters and campaign merchants count only for a ground-floor door (floor 0); their
			// own floor is not checked.
			if (Vector2.Distance(transform.position, new Vector2(porter.transform.position.x, transform.position.y)) < 1.2f && floor == 0)
			{
				users.Add(porter);
			}
		}

		foreach (GameObject bbandit in GameObject.FindGameObjectsWithTag("bandit"))
		{
			if (Vector2.Distance(transform.position, new Vector2(bbandit.transform.position.x, transform.position.y)) < 1.2f && bbandit.GetComponent<BanditScript>().floor == floor && bbandit.GetComponent<BanditScript>().GetState() != BuilderStates.WORKING)
			{
				users.Add(bbandit);
			}
		}

		if (users.Count > 0)
		{
			// type picks the clip suffix: 1 gives 2, 2 gives 3, 3 gives 4, and 0 or any other
			// value plays the unsuffixed clip.
			switch(type)
			{
				default:
				{
					anim.Play(left ? "DoorLeftOpen" : "DoorRightOpen");
					break;
				}
				case 1:
				{
					anim.Play(left ? "DoorLeftOpen2" : "DoorRightOpen2");
					break;
				}
				case 2:
				{
					anim.Play(left ? "DoorLeftOpen3" : "DoorRightOpen3");
					break;
				}
				case 3:
				{
					anim.Play(left ? "DoorLeftOpen4" : "DoorRightOpen4");
					break;
				}
			}
		}
		else if (open)
		{
			// No users but still marked open, so the closing clip plays.
			switch (type)
			{
				default:
				{
					anim.Play(left ? "DoorLeftClose" : "DoorRightClose");
					break;
				}
				case 1:
				{
					anim.Play(left ? "DoorLeftClose2" : "DoorRightClose2");
					break;
				}
				case 2:
				{
					anim.Play(left ? "DoorLeftClose3" : "DoorRightClose3");
					break;
				}
				case 3:
				{
					anim.Play(left ? "DoorLeftClose4" : "DoorRightClose4");
					break;
				}
			}
		}
		else if (!opening)
		{
			// With the door neither open nor opening, the resting clip is held. While it is
			// opening with no users, no clip is played here, so the clip already running
			// continues.
			switch (type)
			{
				default:
				{
					anim.Play(left ? "DoorLeft" : "DoorRight");
					break;
				}
				case 1:
				{
					anim.Play(left ? "DoorLeft2" : "DoorRight2");
					break;
				}
				case 2:
				{
					anim.Play(left ? "DoorLeft3" : "DoorRight3");
					break;
				}
				case 3:
				{
					anim.Play(left ? "DoorLeft4" : "DoorRight4");
					break;
				}
			}
		}
	}

	private void CloseSound()
	{
		// Door sounds play only while the game's curTime is positive.
		if (GameHandler.Instance.curTime > 0)
		{
			thissource.PlayOneShot(closed);
		}
	}

	private void OpenSound()
	{
		if (GameHandler.Instance.curTime > 0)
		{
			thissource.PlayOneShot(opened);
		}
		// Marks the door as opening so that an empty frame in Update no longer forces the resting
		// clip.
		opening = true;
	}

	private void SetOpen()
	{
		// Reaching the open state clears opening, and Update then plays the closing clip as soon
		// as users is empty.
		open = true;
		opening = false;
	}

	private void SetClosed()
	{
		// Clears both flags, so the next frame without users plays the resting clip.
		open = false;
		opening = false;
	}
}
