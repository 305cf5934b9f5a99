/*
 * Every frame while ElectricAttack is set, keeps the electric attack button's label in step with
 * UserPrefs.ElectricAttack.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentPower : MonoBehaviour {

    public bool PowerAttack = false;
    public Button PowerAttackButton;

    public bool ElectricAttack = false;
    public Button ElectricAttackButton;

    void Update()
    {
        if(ElectricAttack == true)
        {
            // A count of 3 shows "3" and zero blanks the label. A negative count leaves the last
            // text in place.
            if(UserPrefs.ElectricAttack >= 0)
            {
                if(UserPrefs.ElectricAttack > 0)
                {
                    ElectricAttackButton.GetComponentInChildren<Text>().text = UserPrefs.ElectricAttack.ToString();
                }
                else
                {
                    ElectricAttackButton.GetComponentInChildren<Text>().text = string.Empty;
                }
            }
        }
    }
}
