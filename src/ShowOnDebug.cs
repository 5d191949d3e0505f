/*
 * Hides its GameObject on Awake unless GlobalVars.Instance.DEBUG is set.
 */
using UnityEngine;

public class ShowOnDebug : MonoBehaviour {

	void Awake () {
		
		if(!GlobalVars.Instance.DEBUG) {
            gameObject.SetActive(false);
        }
	
	}
}
