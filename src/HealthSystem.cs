/*
 * Updates a health bar fill and a row of point icons from values the caller supplies.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthSystem : MonoBehaviour {

	public Image HealthBarFillImage;
	public Image[] Points;

	// Use this for initialization
	void Start () {
	
	}

	public void SetReferanceHealth(float TotalHealth,float CurrentHealth,int TotalPoints,int CurrentPoints)
	{
		// For example, 30 of 120 health gives a fill of 0.25.
		HealthBarFillImage.fillAmount = CurrentHealth/TotalHealth;
		for(int i=0;i<Points.Length;i++)
		{
			// Icons below CurrentPoints fade in over one second; the rest vanish almost at once.
			if(i<CurrentPoints)
				Points[i].CrossFadeAlpha(1,1,true);
			else
				Points[i].CrossFadeAlpha(0,0.01f,true);
		}

	}
}
