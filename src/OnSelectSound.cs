/*
 * On selection, clears other highlights and lights its own highlight. A frame later it deselects
 * and reselects itself, and skipSelect makes that second OnSelect skip the highlight work and just
 * reset the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class OnSelectSound : MonoBehaviour, ISelectHandler
{

    public bool isMachine;
    private bool skipSelect;
    public GameObject ButtonHighlight;

    void Start () {
        
    }

	// Update is called once per frame
	void Update () {
	
	}

	public void OnSelect(BaseEventData eventData)   {
        // Unhighlight all button highlights.
        if (!skipSelect)
        {
            if (HighlightManager.Instance != null)
            {
                HighlightManager.Instance.Unhighlight();
            }

            if (ButtonHighlight != null)
            {
                ButtonHighlight.SetActive(true);
            }

            StartCoroutine(SelectButtonLater());
        }
        else
        {
            skipSelect = false;
        }

        // This runs on both passes, so a machine button is recorded twice for one selection.
        if (isMachine)
        {
				ButtonSelectorController.Instance.SetMachineSelectButton(gameObject);
		}
    }

	IEnumerator SelectButtonLater() {
		// Waiting one frame runs the reselect outside the current OnSelect call.
		yield return null;
		skipSelect = true;
        // Clearing the selection first makes the reselect fire OnSelect, which setting the already
        // selected object again would not.
        EventSystem.current.SetSelectedGameObject (null);
        EventSystem.current.SetSelectedGameObject (gameObject);
	}
}
