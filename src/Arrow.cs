/*
 * Draws a tutorial arrow that bobs back and forth along one axis to point at a UI target, and
 * hides itself once the player opens the menu it points at. OnEnable and SetPosition work out two
 * border coordinates from the arrow's current anchored position and its direction, then start
 * Moving. Moving tweens to one border and back, waits 1.5 real-time seconds and restarts itself.
 * The tweens use independent update and the wait is in real time, so the bobbing keeps going while
 * the time scale is zero.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class Arrow : MonoBehaviour
{
	/// <summary>
	/// Inspector values for both borders are overwritten in OnEnable and SetPosition; they are Y
	/// coordinates for UP and DOWN and X coordinates for LEFT.
	/// </summary>
	[SerializeField]
	private float upperBorder;

	[SerializeField]
	private float lowerBorder;

	/// <summary>
	/// Duration in seconds of each half of a bob, so at 0.75 one full swing takes 1.5 s, the same
	/// as the wait in Moving.
	/// </summary>
	[SerializeField]
	private float arrowSpeed = 0.75f;

	[SerializeField]
	private TutorialType tutorType;

	[SerializeField]
	private ArrowType type;

	/// <summary>
	/// Indexed by the integer value of ArrowType in SetPosition, so the sprites must follow the
	/// enum order.
	/// </summary>
	[SerializeField]
	private List<Sprite> arrows;

	private RectTransform rect;

	private Image SR;

	private void Awake()
	{
		rect = GetComponent<RectTransform>();
		SR = GetComponent<Image>();
	}

	private void OnEnable()
	{
		rect = GetComponent<RectTransform>();
		// Borders sit 25 units apart, starting from the current position: a DOWN arrow at y=200
		// gets upper 200 and lower 225. Any other type keeps the previous borders.
		switch (type)
		{
			case ArrowType.DOWN:
				upperBorder = rect.anchoredPosition.y;
				lowerBorder = rect.anchoredPosition.y + 25f;
				break;
			case ArrowType.LEFT:
				upperBorder = rect.anchoredPosition.x + 25f;
				lowerBorder = rect.anchoredPosition.x;
				break;
			case ArrowType.UP:
				upperBorder = rect.anchoredPosition.y + 25f;
				lowerBorder = rect.anchoredPosition.y;
				break;
		}
		// Kills tweens still running on this transform so a new bob does not fight an old one.
		transform.DOKill();
		StartCoroutine(Moving());
	}

	private void Update()
	{
		// Checked every frame for each tutorial type. Deactivating the object also stops the
		// Moving coroutine.
		if (tutorType == TutorialType.BUILDING && Singleton<GameHandler>.Instance.menuOpen && SerializedSingleton<InterfaceHandler>.Instance.IsConstructionOpen())
		{
			gameObject.SetActive(value: false);
		}
		if (tutorType == TutorialType.FURNITURE && Singleton<GameHandler>.Instance.menuOpen && Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.furniture)
		{
			gameObject.SetActive(value: false);
		}
		if (tutorType == TutorialType.CONSTRUCTION && Singleton<GameHandler>.Instance.menuOpen && Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.PART && Singleton<GameHandler>.Instance.gameMode == GameHandler.GameModes.BUILDING)
		{
			gameObject.SetActive(value: false);
		}
	}

	/// <summary>
	/// Places the arrow 100 units from the target: above it for DOWN, to the right for LEFT, and
	/// below it (shifted 25 right) for UP. With a DOWN target at (0,0), the arrow goes to (0,100)
	/// with borders 125 and 75.
	/// </summary>
	public void SetPosition(RectTransform _pos, ArrowType _type)
	{
		SR.enabled = true;
		type = _type;
		switch (type)
		{
			case ArrowType.DOWN:
				rect.anchoredPosition = new Vector2(_pos.anchoredPosition.x, _pos.anchoredPosition.y + 100f);
				upperBorder = rect.anchoredPosition.y + 25f;
				lowerBorder = rect.anchoredPosition.y - 25f;
				break;
			case ArrowType.LEFT:
				rect.anchoredPosition = new Vector2(_pos.anchoredPosition.x + 100f, _pos.anchoredPosition.y);
				upperBorder = rect.anchoredPosition.x + 25f;
				lowerBorder = rect.anchoredPosition.x - 25f;
				break;
			case ArrowType.UP:
				rect.anchoredPosition = new Vector2(_pos.anchoredPosition.x + 25f, _pos.anchoredPosition.y - 100f);
				upperBorder = rect.anchoredPosition.y + 25f;
				lowerBorder = rect.anchoredPosition.y - 15f;
				break;
		}
		SR.sprite = arrows[(int)_type];
		transform.DOKill();
		// Stops the earlier Moving loop so it does not keep launching tweens beside the new one.
		StopAllCoroutines();
		StartCoroutine(Moving());
	}

	public void Disable()
	{
		SR.enabled = false;
	}

	/// <summary>
	/// DOWN and LEFT go to the upper border first and then back to the lower one; UP goes to the
	/// lower border first.
	/// </summary>
	private IEnumerator Moving()
	{
		switch (type)
		{
			case ArrowType.DOWN:
				rect.DOAnchorPosY(upperBorder, arrowSpeed).SetUpdate(isIndependentUpdate: true).OnComplete(delegate
				{
					rect.DOAnchorPosY(lowerBorder, arrowSpeed).SetUpdate(isIndependentUpdate: true);
				});
				break;
			case ArrowType.LEFT:
				rect.DOAnchorPosX(upperBorder, arrowSpeed).SetUpdate(isIndependentUpdate: true).OnComplete(delegate
				{
					rect.DOAnchorPosX(lowerBorder, arrowSpeed).SetUpdate(isIndependentUpdate: true);
				});
				break;
			case ArrowType.UP:
				rect.DOAnchorPosY(lowerBorder, arrowSpeed).SetUpdate(isIndependentUpdate: true).OnComplete(delegate
				{
					rect.DOAnchorPosY(upperBorder, arrowSpeed).SetUpdate(isIndependentUpdate: true);
				});
				break;
		}
		// Each run starts a fresh copy of itself, so the loop lasts until coroutines are stopped
		// or the object is disabled.
		yield return new WaitForSecondsRealtime(1.5f);
		StartCoroutine(Moving());
	}
}
