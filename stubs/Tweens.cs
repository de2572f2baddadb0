// Stands in for the tween libraries LeanTween and iTween: only the calls that the game makes.
using System.Collections;
using UnityEngine;

/// <summary>Stand-in for LeanTween: eases scale or rotation to a target over a time, frame by frame.</summary>
public class LeanTween : MonoBehaviour
{
    int kind;
    Vector3 fromScale, toScale;
    Quaternion fromRotation, toRotation;
    float duration, elapsed;

    public static void scale(GameObject go, Vector3 to, float time) { Add(go, 0, to, time); }
    public static void rotate(GameObject go, Vector3 to, float time) { Add(go, 1, to, time); }
    public static void rotateLocal(GameObject go, Vector3 to, float time) { Add(go, 2, to, time); }

    static void Add(GameObject go, int kind, Vector3 to, float time)
    {
        LeanTween t = go.AddComponent<LeanTween>();
        t.kind = kind;
        t.duration = time;
        t.fromScale = go.transform.localScale;
        t.toScale = to;
        t.fromRotation = kind == 1 ? go.transform.rotation : go.transform.localRotation;
        t.toRotation = Quaternion.Euler(to);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float k = duration > 0 ? Mathf.Clamp(elapsed / duration, 0f, 1f) : 1f;
        if (kind == 0) transform.localScale = Vector3.Lerp(fromScale, toScale, k);
        else if (kind == 1) transform.rotation = Quaternion.Lerp(fromRotation, toRotation, k);
        else transform.localRotation = Quaternion.Lerp(fromRotation, toRotation, k);
        if (k >= 1f) Destroy(this);
    }
}

/// <summary>Stand-in for iTween: ValueTo tweens a number and reports it by message.</summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    float from, to, duration, elapsed;
    bool ignoreTimeScale;
    GameObject updateTarget;
    string onUpdate, onComplete;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[((string)args[i]).ToLowerInvariant()] = args[i + 1];
        return h;
    }

    /// <summary>
    /// Only these keys are read, so easetype and oncompletetarget are ignored: the value always
    /// moves linearly and the completion message goes to the tweened object, while iTween eases
    /// with easeOutExpo by default and honours both keys.
    /// </summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween t = target.AddComponent<iTween>();
        t.from = System.Convert.ToSingle(args["from"]);
        t.to = System.Convert.ToSingle(args["to"]);
        t.duration = System.Convert.ToSingle(args["time"]);
        t.ignoreTimeScale = args["ignoretimescale"] is bool b && b;
        t.updateTarget = args["onupdatetarget"] as GameObject ?? target;
        t.onUpdate = args["onupdate"] as string;
        t.onComplete = args["oncomplete"] as string;
    }

    void Update()
    {
        elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float k = duration > 0 ? Mathf.Clamp(elapsed / duration, 0f, 1f) : 1f;
        if (!string.IsNullOrEmpty(onUpdate) && updateTarget != null) updateTarget.SendMessage(onUpdate, from + (to - from) * k);
        if (k < 1f) return;
        Destroy(this);
        if (!string.IsNullOrEmpty(onComplete)) gameObject.SendMessage(onComplete);
    }
}
