// Replacement for iTween (the tween script): Hash, MoveAdd and ScaleTo, moving or scaling the object frame by frame
// in a linear tween that ends exactly on its target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from, to;
    bool scale;
    float time, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    // Adds "x" to the position over "time" seconds.
    public static void MoveAdd(GameObject target, Hashtable args)
    {
        var p = target.transform.position;
        Tween(target, false, p, new Vector3(p.x + Convert.ToSingle(args["x"]), p.y, p.z), args);
    }

    // Scales to "x" and "y" over "time" seconds.
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        var s = target.transform.localScale;
        Tween(target, true, s, new Vector3(Convert.ToSingle(args["x"]), Convert.ToSingle(args["y"]), s.z), args);
    }

    static void Tween(GameObject target, bool scale, Vector3 from, Vector3 to, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.scale = scale;
        tween.from = from;
        tween.to = to;
        tween.time = Convert.ToSingle(args["time"]);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        var done = elapsed >= time - Time.deltaTime / 2;
        var k = elapsed / time;
        var v = done ? to : new Vector3(from.x + (to.x - from.x) * k, from.y + (to.y - from.y) * k, from.z + (to.z - from.z) * k);
        if (scale) transform.localScale = v;
        else transform.position = v;
        if (done) Destroy(this);
    }
}
