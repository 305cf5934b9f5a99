/*
 * Shows a loading screen loaded from the Resources path "UI/Loading". It then switches on three
 * groups of objects in turn: the first after one second, the next two 0.1 seconds apart. Once the
 * last group is active, it destroys the loading screen.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {

    private GameObject LoadinScreen;

    public GameObject[] PackOne;
    public GameObject[] PackTwo;
    public GameObject[] PackThree;


    void Start()
    {
        LoadinScreen = (GameObject)Instantiate(Resources.Load("UI/Loading"));

        // The coroutines are started by name, so renaming firstPack, SecondPack or ThirdPack
        // without changing these strings breaks the chain.
        StartCoroutine("firstPack");
    }

    IEnumerator firstPack()
    {
        yield return new WaitForSeconds(1);

        foreach (GameObject obj in PackOne)
        {
            obj.SetActive(true);
        }

        StartCoroutine("SecondPack");
    }

    IEnumerator SecondPack()
    {
        yield return new WaitForSeconds(0.1f);
        foreach (GameObject obj in PackTwo)
        {
            obj.SetActive(true);
        }

        StartCoroutine("ThirdPack");
    }

    IEnumerator ThirdPack()
    {
        yield return new WaitForSeconds(0.1f);
        foreach (GameObject obj in PackThree)
        {
            obj.SetActive(true);
        }

        // The screen is removed only after PackThree is active, so it covers all three
        // activations.
        Destroy(LoadinScreen);
    }

}
