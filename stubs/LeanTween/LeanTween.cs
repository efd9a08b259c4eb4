// Stand-in for the LeanTween tweening plug-in (driven by the engine stand-in's frames).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps all tweens in one static list that each Engine.Tick advances by Time.deltaTime and
/// Engine.Resetting empties. LeanTween itself runs its tweens from the update of a MonoBehaviour it
/// creates.
/// </summary>
public class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LeanTween()
    {
        Engine.Tick += Update;
        Engine.Resetting += tweens.Clear;
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => Lerp(t.localScale, to, v => t.localScale = v));
    }

    public static LTDescr move(GameObject gameObject, LTSpline to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => r =>
        {
            t.position = to.point(r);
            return r;
        });
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => Lerp(t.localPosition, to, v => t.localPosition = v));
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () =>
        {
            float from = t.localPosition.y;
            return r =>
            {
                Vector3 p = t.localPosition;
                p.y = from + (to - from) * r;
                t.localPosition = p;
                return r;
            };
        });
    }

    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => Lerp(t.localEulerAngles, to, v => t.localEulerAngles = v));
    }

    /// <summary>
    /// Fades every UI graphic under the RectTransform from its own alpha.
    /// </summary>
    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        return Add(rectTrans.gameObject, time, () =>
        {
            Graphic[] graphics = rectTrans.GetComponentsInChildren<Graphic>(true);
            float[] from = new float[graphics.Length];
            for (int i = 0; i < graphics.Length; i++)
            {
                from[i] = graphics[i].color.a;
            }
            return r =>
            {
                for (int i = 0; i < graphics.Length; i++)
                {
                    Color c = graphics[i].color;
                    c.a = from[i] + (to - from[i]) * r;
                    graphics[i].color = c;
                }
                return r;
            };
        });
    }

    /// <summary>
    /// Tweens a plain number, which setOnUpdate receives each frame.
    /// </summary>
    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(gameObject, time, () => r => from + (to - from) * r);
    }

    public static void cancel(int uniqueId)
    {
        tweens.RemoveAll(d => d.uniqueId == uniqueId);
    }

    private static LTDescr Add(GameObject gameObject, float time, System.Func<System.Func<float, float>> begin)
    {
        LTDescr d = new LTDescr(gameObject, time, begin);
        tweens.Add(d);
        return d;
    }

    private static System.Func<float, float> Lerp(Vector3 from, Vector3 to, System.Action<Vector3> set)
    {
        return r =>
        {
            set(from + (to - from) * r);
            return r;
        };
    }

    /// <summary>
    /// Tweens of destroyed objects are dropped; tweens added during this frame start next frame.
    /// </summary>
    private static void Update()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.gameObject == null)
            {
                tweens.Remove(d);
            }
            else if (tweens.Contains(d))
            {
                d.Advance(Time.deltaTime);
            }
        }
    }
}
