using UnityEngine;
using System.Collections;
using UnityEngine.UI;
 
public class CameraController : MonoBehaviour {
 
 
   //Scripts for camera fly to specific point
   public GameObject mainCam; //references to the gameobjects
   public GameObject menuCanvas;
   public GameObject playCanvas;
   public Button playBtn;
   void Start () {
      playCanvas.SetActive(false); //turning off visibility for playCanvas and menuCanvas
      gameObject.SetActive(true); //turning on visibility for this camera animator script
      mainCam.SetActive(false);
      menuCanvas.SetActive(false);
      // Called at once, so the play canvas shows on start without waiting for the animation event.
      EndFlyAnimation();
   }
   void Update() {
    
   }
   public void EndFlyAnimation () { //call this event on the last frame of the camera animation
      playCanvas.SetActive(true); //turning on visibility for playCanvas
      
      playBtn.Select();
   }
   /// <summary>
   /// Not started anywhere here; its one-second wait is meant to delay showing playCanvas.
   /// </summary>
   IEnumerator StartDelay() //b/c calling the playCanvas visibility during the animation activates it too soon, this will be used to delay the visibility
   {
      yield return new WaitForSeconds(1f);
      EndFlyAnimation();
   }
   public void OnClickPlayBtn()
   {
      // Swaps from the intro view to the menu view, then gives the machine button focus.
      mainCam.SetActive(true); //turning on visibility for maincam
      menuCanvas.SetActive(true); 
      playCanvas.SetActive(false); //turning off visibility for playCanvas
      ButtonSelectorController.Instance.SelectMachineButton();
   }
}
