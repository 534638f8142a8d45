/*
 * Deactivates its GameObject selfdestruct_in seconds after each enable.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour {


    public float selfdestruct_in  = 4;


	void OnEnable()
    {
        Invoke("InActive", selfdestruct_in);
    }

    void InActive()
    {
        gameObject.SetActive(false);
    }

}
