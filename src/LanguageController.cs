/*
 * Shows a checkmark beside the active language. A button press switches LanguageManager to that
 * index, stores the index in GlobalVars and saves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageController : MonoBehaviour
{
	public Button[] buttonList;

	public GameObject[] checkmarkList;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnEnable()
	{
		OnShowLanguageMenu();
	}

	public void OnShowLanguageMenu()
	{
		// The Language value is used directly as an index into checkmarkList.
		checkmarkList[(int)LanguageManager.Instance.Language].SetActive(value: true);
	}

	private void DisableCheckMark()
	{
		// Counts by buttonList, so checkmarkList must have at least as many entries.
		int num = buttonList.Length;
		for (int i = 0; i < num; i++)
		{
			checkmarkList[i].SetActive(value: false);
		}
	}

	public void OnChangeLanguageBtn(int idx)
	{
		DisableCheckMark();
		LanguageManager.Instance.Language = (Language)idx;
		GlobalVars.Instance.lang = idx;
		GlobalVars.Instance.SaveLang();
		checkmarkList[idx].SetActive(value: true);
	}
}
