// Stand-ins for the UI tweens (TweenScale, TweenPosition, TweenRotation): while enabled, each takes
// its object's scale, position or rotation from `from` to `to` over `duration`, from its start on each enable.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public Vector3 from, to;
    public float duration = 1f;
    float factor;

    void OnEnable()
    {
        factor = 0f;
    }

    void Update()
    {
        factor = Math.Min(1f, factor + Time.deltaTime / duration);
        Sample(Vector3.Lerp(from, to, factor));
    }

    protected abstract void Sample(Vector3 value);
}

public class TweenScale : UITweener
{
    protected override void Sample(Vector3 value) => transform.localScale = value;
}

public class TweenPosition : UITweener
{
    protected override void Sample(Vector3 value) => transform.localPosition = value;
}

public class TweenRotation : UITweener
{
    protected override void Sample(Vector3 value) => transform.localEulerAngles = value;
}
