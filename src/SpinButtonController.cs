/*
 * Turns one UI button into a spin control for SlotMachine with three uses: spin once, stop
 * auto-spin, or hold to start auto-spin. Pointer down starts a hold timer, and Update grows the
 * timer and fills Overlay to show progress. Pointer up then spins, first turning AutoSpin on if
 * the hold lasted long enough. While free spins remain, pointer input is ignored and the button
 * shows the remaining count. On Fire TV a remote or gamepad button feeds the same pointer
 * handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class SpinButtonController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	//INSPECTOR
	public SlotMachineController SlotMachine;	
	
	public Text ButtonText;
	public GameObject AutoSpinText;
	public Text FreeSpinsText;
	public Image Overlay;
	public float AutoSpinTriggerTime = 1;
	public float AutoSpinTriggerDelay = 0.3f;
	public Color AutoSpinColor = Color.blue;
	public Color FreeSpinColor = Color.red;

	private enum SpinModes 								{NONE,AUTO,SPIN,STOP,FREE};
	/// <summary>
	/// Starts as SPIN, so the first SetSpinMode(SPIN) changes nothing and the SPIN look comes from
	/// the scene's starting setup of these objects.
	/// </summary>
	private SpinModes Spinmode = SpinModes.SPIN;
	/// <summary>
	/// -1 never matches a real count, so the first frame with free spins always writes
	/// FreeSpinsText.
	/// </summary>
	private int PrevFreeSpins = -1;
	private float PressedTimer;
	private bool ClickDown;




	public void OnPointerDown(PointerEventData eventData) {

		if(SlotMachine.GetFreeSpinsLeft() > 0){return;}	

		// The hold is only timed when auto-spin is off; with auto-spin on, the matching release
		// below just turns it off.
		if(SlotMachine.AutoSpin == false) 
        {
			ClickDown = true;
			PressedTimer = 0;
		}

	}
		
	public void OnPointerUp(PointerEventData eventData) {

		if (SlotMachine.GetFreeSpinsLeft() > 0){return;}

		ClickDown = false;
		
		if(SlotMachine.AutoSpin == false)
        {
			// A hold of at least AutoSpinTriggerTime seconds turns AutoSpin on before the spin
			// call.
			if(PressedTimer >= AutoSpinTriggerTime)
            {
				SlotMachine.AutoSpin = true;
			}
			SlotMachine.SpinPressed();
			
		}
        else
        {
		        SlotMachine.AutoSpin = false;
        }
	}
	
	


	public GameObject SpinButton;


	private bool FireTVPressed;
	private void FireTVControls() {

		// Only acts while the spin button has focus. FireTVPressed keeps each release paired with
		// an earlier press, and neither handler reads eventData, so null is passed.
		if(EventSystem.current.currentSelectedGameObject != SpinButton) { return; }

		if(FireTVPressed) {
			if( Input.GetKeyUp(KeyCode.JoystickButton0) || Input.GetKeyUp("return") || InControl.InputManager.ActiveDevice.Action2.WasReleased ) {
				FireTVPressed = false;
				OnPointerUp(null);
			}
		}
		else {
			if( Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown("return") || InControl.InputManager.ActiveDevice.Action2.WasPressed ) {
				FireTVPressed = true;
				OnPointerDown(null);
			}
		}
	}

	void Update () {
		if(GlobalVars.Instance.FIRETV) {
			FireTVControls();
		}

		if(SlotMachine.GetFreeSpinsLeft() > 0)
        {
		        SetSpinMode(SpinModes.FREE);
            if(PrevFreeSpins != SlotMachine.GetFreeSpinsLeft())
            {	
				PrevFreeSpins = SlotMachine.GetFreeSpinsLeft();
				FreeSpinsText.text = "Free Spins\n" + PrevFreeSpins;
			}
		}
        else if (ClickDown == true)
        {
		        SetSpinMode(SpinModes.AUTO);
                // The timer stops growing at AutoSpinTriggerTime, and the fill only starts after
                // the AutoSpinTriggerDelay fraction of it. With 1 and 0.3, fill begins at 0.3 s,
                // and a timer of 0.65 gives (0.65-0.3)/(1-0.3) = 0.5.
                if(PressedTimer < AutoSpinTriggerTime)
                {
				PressedTimer += Time.deltaTime;
                float startingTime = AutoSpinTriggerTime * AutoSpinTriggerDelay;
                if(PressedTimer > startingTime)
                {
					Overlay.fillAmount = (PressedTimer - startingTime)/(AutoSpinTriggerTime - startingTime);
				}
			}
		}
        else
        {
		        if(SlotMachine.AutoSpin == true)
            {
                SetSpinMode(SpinModes.STOP);
            }
			else 
            {
                SetSpinMode(SpinModes.SPIN);
            }
		}
			
	}

	private void SetSpinMode(SpinModes spinMode)
    {
		// The UI is only rewritten when the mode changes, not every frame. AUTO leaves
		// ButtonText's text and AutoSpinText as the previous mode left them.
		if(Spinmode != spinMode)
        {
            Spinmode = spinMode;
            if(Spinmode == SpinModes.SPIN)
            {
				Overlay.enabled = false;
				ButtonText.text = "SPIN";
				AutoSpinText.SetActive(true);
				ButtonText.enabled = true;
				FreeSpinsText.enabled = false;
			}
            else if(Spinmode == SpinModes.STOP)
            {
				Overlay.enabled = false;
				ButtonText.text ="STOP";
				AutoSpinText.SetActive(false);
				ButtonText.enabled = true;
				FreeSpinsText.enabled = false;
			}
            else if(Spinmode == SpinModes.AUTO)
            {
				Overlay.enabled = true;
				Overlay.fillAmount = 0;
				Overlay.color = AutoSpinColor;
				ButtonText.enabled = true;
				FreeSpinsText.enabled = false;
			}
            else if(Spinmode == SpinModes.FREE)
            {
				Overlay.enabled = true;
				Overlay.color = FreeSpinColor;
                Overlay.fillAmount = 1;
				AutoSpinText.SetActive(false);
				ButtonText.enabled = false;
				FreeSpinsText.enabled = true;
			}
		}
	}
}
