/*
 * Shows or hides scene objects picked by a name substring, and switches a night-vision component
 * on or off. IsActive tracks the night-vision state, and both night-vision methods keep it matched
 * to the component's enabled flag.
 */
using System;
using UnityEngine;


public class EffectReferance : SingletonForScripts<EffectReferance>
{
    public GameObject[] Effects;
    public GameObject NightVision;

    private bool IsActive;

    /// <summary>
    /// Only the first element in Effects whose name contains Value is deactivated; later matches
    /// stay unchanged.
    /// </summary>
    public void HideEffect(string Value)
    {
        foreach (var item in Effects)
        {
            if(item.gameObject.name.Contains(Value))
            {
                item.gameObject.SetActive(false);
                break;
            }
        }
    }
    public void ShowEffect(string Value)
    {
        foreach (var item in Effects)
        {
            if (item.gameObject.name.Contains(Value))
            {
                item.gameObject.SetActive(true);
                break;
            }
        }
    }

    public void ActiveNightVision()
    {
        // Each call flips IsActive and sets the component's enabled flag to match it.
        IsActive = !IsActive;
        if(IsActive)
        {
            NightVision.gameObject.GetComponent<AdvancedNightVision.DemoAdvancedNightVision>().enabled = true;
        }

        if (!IsActive)
        {
            NightVision.gameObject.GetComponent<AdvancedNightVision.DemoAdvancedNightVision>().enabled = false;
        }
    }
    public void SwitchOffNightVision()
    {
        // Acts only when the component is enabled; clearing IsActive makes the next
        // ActiveNightVision call turn it back on rather than off.
        if (NightVision.gameObject.GetComponent<AdvancedNightVision.DemoAdvancedNightVision>().enabled)
        {
            IsActive = false;
            NightVision.gameObject.GetComponent<AdvancedNightVision.DemoAdvancedNightVision>().enabled = false;
        }
    }
}
