/*
 * Shows a set of help pages one at a time, paged with the arrow buttons or with a horizontal touch
 * or mouse swipe. Each move plays slide-out and slide-in animations on the two pages involved.
 * curScreen is the shared cursor: OnEnable shows only that page, the arrow handlers move it by one
 * within the list's bounds, and OnDisable hides it, so reopening the menu returns to the last page
 * viewed. Page texts are refilled from LanguageManager each time the menu is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HelpMenuController : MonoBehaviour
{
	private enum SlideDirection
	{
		Left,
		Right
	}

	public List<GameObject> HelpScreens;

	private Animator animIn;

	private Animator animOut;

	/// <summary>
	/// Index into HelpScreens of the page in view; it is kept between disable and enable.
	/// </summary>
	private int curScreen;

	public Button LeftArrow;

	public Button RightArrow;

	private string InAnimName;

	private string OutAnimName;

	public Text menu1_title;

	public Text menu1_desc;

	public Text menu1_royalflush;

	public Text menu1_straightflush;

	public Text menu1_fourofakind;

	public Text menu1_fullhouse;

	public Text menu1_flush;

	public Text menu1_straight;

	public Text menu1_threeofakind;

	public Text menu1_twopair;

	public Text menu1_jaksorbetter;

	public Text menu2_desc;

	public Button BackButton;

	private Vector3 TouchStartPosition = Vector3.zero;

	private Vector3 TouchCurrentPosition = Vector3.zero;

	private Vector3 SwipeDistance = Vector3.zero;

	/// <summary>
	/// Horizontal travel, in pixels, that a released gesture must exceed to count as a swipe.
	/// </summary>
	private float MinSwipeDistanceX = 20f;

	/// <summary>
	/// Swipe state: 0 is idle, 1 is tracking a touch, 2 is tracking the mouse.
	/// </summary>
	private int TouchType;

	private void Start()
	{
		curScreen = 0;
		RightArrow.gameObject.SetActive(value: true);
		EventSystem.current.SetSelectedGameObject(null);
	}

	private void OnEnable()
	{
		Debug.Log(string.Concat("curscreen OnEnable", curScreen));
		// Clears swipe state so that a gesture cut off by disabling the menu cannot page it on
		// return.
		TouchType = 0;
		TouchStartPosition = Vector3.zero;
		TouchCurrentPosition = Vector3.zero;
		SwipeDistance = Vector3.zero;
		ActivateCurrentScreen();
		ChangeLanguage();
	}

	private void ActivateCurrentScreen()
	{
		// Hides every page before showing the current one, since pages left active by a slide
		// would otherwise stay visible; needs a non-empty list and curScreen in range.
		for (int i = 0; i < HelpScreens.Count; i++)
		{
			HelpScreens[i].SetActive(value: false);
		}
		HelpScreens[curScreen].SetActive(value: true);
	}

	private void OnDisable()
	{
		HelpScreens[curScreen].SetActive(value: false);
	}

	private void PlaySlideAnimations()
	{
		animIn.StopPlayback();
		animOut.StopPlayback();
		// Layer -1 lets the Animator find the named state on any layer, and time 0 restarts it, so
		// a click mid-slide begins both clips afresh.
		animOut.Play(OutAnimName, -1, 0f);
		animIn.Play(InAnimName, -1, 0f);
	}

	public void LeftArrowClicked()
	{
		Debug.Log(string.Concat("curscreen LeftArrowClicked", curScreen));
		// On the first page nothing happens; otherwise the outgoing page stays active for its
		// slide-out clip while the previous page is activated to slide in.
		if (curScreen > 0)
		{
			animOut = HelpScreens[curScreen].GetComponent<Animator>();
			OutAnimName = "Help_scroll_out_right";
			curScreen--;
			HelpScreens[curScreen].SetActive(value: true);
			animIn = HelpScreens[curScreen].GetComponent<Animator>();
			InAnimName = "Help_scroll_in_right";
			// Moving left always leaves a page to the right, so the right arrow can be shown.
			RightArrow.gameObject.SetActive(value: true);
			PlaySlideAnimations();
		}
		Debug.Log(string.Concat("curscreen LeftArrowClicked after ", curScreen));
	}

	public void RightArrowClicked()
	{
		Debug.Log(string.Concat("curscreen RightArrowClicked ", curScreen));
		// Bounded by the last index, so on the final page a click or swipe does nothing.
		if (curScreen < HelpScreens.Count - 1)
		{
			animOut = HelpScreens[curScreen].GetComponent<Animator>();
			OutAnimName = "Help_scroll_out_left";
			curScreen++;
			HelpScreens[curScreen].SetActive(value: true);
			animIn = HelpScreens[curScreen].GetComponent<Animator>();
			InAnimName = "Help_scroll_in_left";
			LeftArrow.gameObject.SetActive(value: true);
			PlaySlideAnimations();
		}
		Debug.Log(string.Concat("curscreen RightArrowClicked after", curScreen));
	}

	private void DoSwipe()
	{
		// When idle, a touch takes priority over the mouse if both begin in the same call.
		if (TouchType == 0)
		{
			if (Input.touchCount > 0)
			{
				TouchStartPosition = Input.touches[0].position;
				TouchType = 1;
			}
			else if (Input.GetMouseButtonDown(0))
			{
				TouchStartPosition = Input.mousePosition;
				TouchType = 2;
			}
		}
		else if (TouchType == 1)
		{
			// A touch that disappears without an Ended phase still ends the gesture, using the
			// last position recorded.
			if (Input.touchCount == 0)
			{
				TouchType = 0;
			}
			else
			{
				TouchCurrentPosition = Input.touches[0].position;
				if (Input.touches[0].phase == TouchPhase.Ended)
				{
					TouchType = 0;
				}
			}
		}
		else
		{
			TouchCurrentPosition = Input.mousePosition;
			if (Input.GetMouseButtonUp(0))
			{
				TouchType = 0;
			}
		}
		// Only a finished gesture is measured; while tracking, the method returns early on each
		// call.
		if (TouchType != 0)
		{
			return;
		}
		SwipeDistance = TouchStartPosition - TouchCurrentPosition;
		// Example: pressing at x 300 and releasing at x 250 gives 50, which is over 20; since the
		// start lies right of the end, the finger moved left, and the next page is shown.
		if (Mathf.Abs(SwipeDistance.x) > MinSwipeDistanceX)
		{
			if (TouchStartPosition.x > TouchCurrentPosition.x)
			{
				RightArrowClicked();
			}
			else
			{
				LeftArrowClicked();
			}
			// Makes the distance zero, because this code runs on every idle call and would
			// otherwise keep paging from the same gesture.
			TouchStartPosition = TouchCurrentPosition;
		}
	}

	public void GoingToSettings()
	{
	}

	public void LeavingSettings()
	{
	}

	public void ChangeLanguage()
	{
		// Each key must exist in LanguageManager.texts; a missing one makes GetTextByKey throw.
		menu1_title.text = LanguageManager.Instance.GetTextByKey("PAYOUT");
		menu1_desc.text = LanguageManager.Instance.GetTextByKey("PAYOUT_RULE");
		menu1_royalflush.text = LanguageManager.Instance.GetTextByKey("ROYALFLUSH");
		menu1_straightflush.text = LanguageManager.Instance.GetTextByKey("STRAIGHTFLUSH");
		menu1_fourofakind.text = LanguageManager.Instance.GetTextByKey("FOUROfAKIND");
		menu1_fullhouse.text = LanguageManager.Instance.GetTextByKey("FULLHOUSE");
		menu1_flush.text = LanguageManager.Instance.GetTextByKey("FLUSH");
		menu1_straight.text = LanguageManager.Instance.GetTextByKey("STRAIGHT");
		menu1_threeofakind.text = LanguageManager.Instance.GetTextByKey("THREEOFAKIND");
		menu1_twopair.text = LanguageManager.Instance.GetTextByKey("TWOPAIRS");
		menu1_jaksorbetter.text = LanguageManager.Instance.GetTextByKey("JACKSORBETTER");
		menu2_desc.text = LanguageManager.Instance.GetTextByKey("MACHINE_RULE");
	}
}
