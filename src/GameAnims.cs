/*
 * Static DOTween helpers for reward feedback. One spawns a label that grows, flies from a start to
 * an end local position, shrinks and then punches a bar's scale. The other steps a Text through
 * interpolated currency values. Each builds a Sequence that plays on its own, and completion is
 * reported only through the optional callback run as the last step.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameAnims
{
    public static void moveLabelAnimation(GameObject prefab, GameObject parent, GameObject gemBar, Vector3 startPos, Vector3 endPos, float time, Action callback = null)
    {
        GameObject label = UnityEngine.Object.Instantiate(prefab, startPos, Quaternion.identity, parent.transform);
        label.transform.localScale = Vector3.zero;
        // Instantiate places the clone at startPos in world space. Setting localPosition then
        // makes startPos, like endPos, a position relative to parent.
        label.transform.localPosition = startPos;
        label.SetActive(true);

        var seq = DOTween.Sequence();
        seq.Append(label.transform.DOScale(Vector3.one, 0.1f));
        seq.Append(label.transform.DOLocalMove(endPos, time, false));
        seq.Append(label.transform.DOScale(Vector3.zero, 0.1f));

        // Append chains the steps, so the bar punch starts only after the label has shrunk away.
        seq.Append(gemBar.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.25f, 15, 1));

        seq.AppendCallback(() =>
        {
            UnityEngine.Object.Destroy(label);

            if (callback != null)
            {
                callback();
            }
        });
    }

    public static void lerpTextLabel(Text textLabel, double oldValue, double newValue, int roundValue = 0, Action callback = null, float lerpEndValue = 1f)
    {
        float t = 0f;

        var seq = DOTween.Sequence();

        // All steps are built now from the current frame's deltaTime. For example, with deltaTime
        // 0.02 and lerpEndValue 1 this gives about 50 steps spaced 0.02 s apart.
        while (t <= lerpEndValue)
        {
            t += Time.deltaTime;

            double res = lerp(oldValue, newValue, t);

            seq.AppendInterval(Time.deltaTime);

            // res is declared inside the loop, so each callback keeps its own interpolated value.
            seq.AppendCallback(() =>
            {
                textLabel.text = "" + res.NiceCurrencyFormat();
            });
        }

        seq.AppendInterval(Time.deltaTime);

        seq.AppendCallback(() =>
        {
            // The final step writes the exact target, so any rounding in the last step does not
            // stay on screen.
            textLabel.text = "" + newValue.NiceCurrencyFormat();

            if (callback != null)
            {
                callback();
            }
        });
    }

    private static double lerp(double a, double b, float f)
    {
        // f is not clamped, so a value above 1 goes past b.
        return a + f * (b - a);
    }
}
