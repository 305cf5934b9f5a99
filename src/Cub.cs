/*
 * Fills a shared Behavior Designer list with every object under a named area and passes it to the
 * object's behavior tree as WalkArea. Touching another "Cub" area switches the cub to that area.
 * The object destroys itself once the level reaches 7.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;

public class Cub : MonoBehaviour {

    public string WalkAreaName = "";
    
    public SharedGameObjectList AreaList;

    void Start()
    {
        // Clearing first makes a re-run from OnTriggerEnter replace the old area's points instead
        // of adding to them.
        AreaList.Value.Clear();//reset area list

        if (WalkAreaName != string.Empty)
        {
            // GetComponentsInChildren includes the area root, so its position is also a point. If
            // the name matches no object, Find returns null and this line throws.
            foreach (Transform trans in GameObject.Find(WalkAreaName).transform.GetComponentsInChildren<Transform>())
            {
                AreaList.Value.Add(trans.gameObject);
            }
            transform.GetComponent<BehaviorTree>().SetVariable("WalkArea", AreaList);
        }
    }

    void Update()
    {
        if (UserPrefs.CurrentLevel >= 7)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if ((other.gameObject.tag == "Area") && (other.gameObject.name.Contains("Cub")))
        {
            WalkAreaName = other.gameObject.name;
            Start();
        }
    }
}
