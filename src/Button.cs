/*
 * Holds an on/off flag that OnClick flips on each call.
 */
using UnityEngine;

public class Button : MonoBehaviour
{
    public bool isOn;

    void OnClick() {
        isOn = !isOn;
        if (isOn) { 
        }
    }

    
}
