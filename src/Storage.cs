/*
 * Handles a pickup's store and drop actions. Storing adds one fruit or meat to the first owned den
 * found and removes the button. Dropping takes one from the first den holding any and spawns it
 * next to the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class Storage : MonoBehaviour {

    public bool Fruit = false;
    public bool Meat = false;

    public void CollectItem()
    {

        // Fruit is checked before Meat, so an item with both flags set counts only as fruit. With
        // no owned den nothing is stored, but the popup and button removal below still happen.
        foreach (DenScript den in GameObject.FindObjectsOfType<DenScript>())
        {
            if (Fruit)
            {
                if (den.OwnDen)
                {
                    den.AddFruit();
                    break;
                }
            }
            else if (Meat)
            {
                if (den.OwnDen)
                {
                    den.AddMeat();
                    break;
                }
                
            }
        }


        SingletonForScripts<UIReferenceManager>.Instance.HideButton("Eat");

        GameObject newText = (GameObject)Instantiate(Resources.Load("UIPrefabs/GetPoints"), Vector3.zero, Quaternion.identity);
        // Random.Range with int arguments excludes the upper bound, so the label lands between
        // -150 and 149 on x.
        newText.GetComponentInChildren<Text>().rectTransform.localPosition = new Vector3(Random.Range(-150, 150), 0, 0);
        newText.GetComponentInChildren<Text>().text = "Stored";
        Destroy(newText, 1);

        // The button sits under this object's parent, so destroying the parent removes both.
        Destroy(transform.parent.gameObject);//the button
    }

    public void DropItem()
    {
        if (Fruit)
        {
            foreach (DenScript den in GameObject.FindObjectsOfType<DenScript>())
            {
                // Checks the count this den last loaded, while RemoveFruit reloads the shared
                // count before taking one.
                if (den.FruitAmount > 0)
                {
                    den.RemoveFruit();
                    return;
                }
            }
        }

        if (Meat)
        {
            foreach (DenScript den in GameObject.FindObjectsOfType<DenScript>())
            {
                if (den.MeatAmount > 0)
                {
                    den.RemoveMeat();
                    return;
                }
            }
        }
    }
}
