/*
 * Enables the attached Text at Awake only when GlobalVars FIRETV equals Show, and disables it
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowOnTV : MonoBehaviour
{
    public bool Show = true;

    private void Awake()
    {
        if(Show)
        {
            this.GetComponent<Text>().enabled = GlobalVars.Instance.FIRETV;
        }
        else
        {
            this.GetComponent<Text>().enabled = !GlobalVars.Instance.FIRETV;
        }
    }
}
