/*
 * Turns this object to face the spawned chase car, which is looked up by name half a second after
 * Start; until it is found, the object does not rotate.
 */
using UnityEngine;

public class DirectionalArrow : MonoBehaviour
{
    private GameObject target;
    void Start()
    {
        Invoke("LateStart", 0.5f);
    }

    void LateStart()
    {
        target = GameObject.Find("Chase_Car_AI(Clone)");
    }

    void Update()
    {
        if (target)
        {
            transform.LookAt(target.transform);
        }
    }
}
