/*
 * Two-sprite toggle display: SetButtonStatus makes exactly one of the on and off sprites fully
 * opaque and the other fully transparent.
 */
using UnityEngine;

public class SettingBoxScript : MonoBehaviour {

    [SerializeField]
    private UISprite OnButton;
    [SerializeField]
    private UISprite OffButton;

    public void SetButtonStatus(bool status)
    {
        if(status){
            OnButton.alpha = 1.0f;
            OffButton.alpha = 0.0f;
        }else{
            OnButton.alpha = 0.0f;
            OffButton.alpha = 1.0f;
        }
    }


	
}
