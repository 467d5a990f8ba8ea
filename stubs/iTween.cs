// Stand-in for the iTween tweening library (not served by any package registry): MoveTo moves the
// named axes to their values over "time" seconds of scaled time, eased linearly, then sends
// "oncomplete" to "oncompletetarget".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Hashtable args;
    Vector3 from;
    float time = 1, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.from = target.transform.position;
        if (args.ContainsKey("time")) tween.time = Convert.ToSingle(args["time"]);
    }

    float Axis(string axis, float start) =>
        args.ContainsKey(axis) ? start + (Convert.ToSingle(args[axis]) - start) * Mathf.Clamp(elapsed / time, 0, 1) : start;

    void Update()
    {
        elapsed += Time.deltaTime;
        transform.position = new Vector3(Axis("x", from.x), Axis("y", from.y), Axis("z", from.z));
        if (elapsed < time) return;
        Destroy(this);
        if (args["oncomplete"] is string message) ((args["oncompletetarget"] as GameObject) ?? gameObject).SendMessage(message);
    }
}
