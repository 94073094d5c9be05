// Stand-in for iTween, a tweening plug-in (not its code): written from its callers in src/. It
// moves or scales an object to the target over that much scaled time along the easing; a new
// tween of the same kind on an object replaces the old one.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutBack, easeInBack }

    string kind;
    bool local;
    Vector3 from, to;
    float duration, elapsed;
    EaseType ease;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Begin(target, "position", args);
    public static void ScaleTo(GameObject target, Hashtable args) => Begin(target, "scale", args);

    static void Begin(GameObject target, string kind, Hashtable args)
    {
        var tween = target.components.OfType<iTween>().FirstOrDefault(t => t.kind == kind) ?? target.AddComponent<iTween>();
        tween.kind = kind;
        tween.local = kind == "scale" || args["islocal"] is true;
        tween.from = tween.Value;
        tween.to = (Vector3)args[kind];
        tween.duration = Convert.ToSingle(args["time"]);
        tween.ease = args["easetype"] is EaseType ease ? ease : EaseType.linear;
        tween.elapsed = 0;
    }

    Vector3 Value
    {
        get => kind == "scale" ? transform.localScale : local ? transform.localPosition : transform.position;
        set
        {
            if (kind == "scale") transform.localScale = value;
            else if (local) transform.localPosition = value;
            else transform.position = value;
        }
    }

    void Update()
    {
        if (elapsed >= duration) return;
        elapsed += Time.deltaTime;
        if (elapsed > duration - 1e-4f) elapsed = duration;
        float t = elapsed / duration;
        const float back = 1.70158f;
        float eased = ease == EaseType.easeOutBack ? 1 + (t - 1) * (t - 1) * ((back + 1) * (t - 1) + back)
            : ease == EaseType.easeInBack ? t * t * ((back + 1) * t - back) : t;
        Value = t < 1 ? from + (to - from) * eased : to;
    }
}
