/*
 * Displays one machine entry in the machine chooser and passes its clicks and selections back to
 * ChooseMachineController by ID.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MachinePrefabController : MonoBehaviour, ISelectHandler
{
    public Text MachineTitle;
    public Image MachineIcon;
    public Text MachineInfo;

    public int ID;
    public ChooseMachineController MachineController;

    public Image LockImage;

    public GameObject Highlight;

    public void SetPrefabData(string title, Sprite icon, int minBet, int maxBet, string special1, string special2, bool unlocked)
    {
        MachineTitle.text = title;
        MachineIcon.sprite = icon;

        // special1 always replaces the old text; special2 goes on a second line only when it has
        // text.
        MachineInfo.text = special1;
        if (!string.IsNullOrEmpty(special2))
        {
            MachineInfo.text += "\n" + special2;
        }

        if (unlocked)
            LockImage.enabled = false;
        else
            LockImage.enabled = true;

        // Each call registers Highlight with HighlightManager again.
        HighlightManager.Instance.AddMachine(Highlight);
    }

    public void Clicked()
    {
        MachineController.OnMachineClicked(ID);      
    }

	public void OnSelect(BaseEventData eventData) {
		// On selection the chooser scrolls to this entry's anchored x position, and the entry is
		// recorded as the selected machine button.
		MachineController.MachineScroll(gameObject, gameObject.GetComponent<RectTransform>().anchoredPosition.x);
		ButtonSelectorController.Instance.SetMachineSelectButton(gameObject);
	}

    public void UnlockMachine()
    {
        LockImage.enabled = false;
    }
}
