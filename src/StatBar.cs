/*
 * Eases a UI bar toward a target fill each frame and blinks a fader image while that target is
 * below a quarter. Setting FillAmount stores the target and calls CheckState, which starts a blink
 * coroutine only if none is running. Update moves either the Image's own fillAmount, for Filled
 * images, or the rect width measured against originSize. FillRaw sets the width at once without
 * easing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class StatBar : MonoBehaviour
{
    public Image bar;
    public Image fader;
    Coroutine faderCoroutine;
    public Vector2 originSize;

    public float fillAmount = 1;
    public float FillAmount
    {
        get
        {
            return fillAmount;
        }
        set
        {
            fillAmount = value;
            CheckState();
        }
    }
    void Awake()
    {
        // A zero width or height means no size was set in the inspector, so the bar's current size
        // is taken as its full-fill size.
        if (originSize.x == 0 || originSize.y == 0)
        {
            originSize = bar.rectTransform.sizeDelta;
        }
    }
    void OnDisable()
    {
        // Deactivating stops the blink, so the reference is cleared for the next one.
        faderCoroutine = null;
    }
    void Update()
    {
        if (bar.type == Image.Type.Filled)
        {
            float amount = bar.fillAmount;

            // Unscaled time keeps the easing running while timeScale is 0; at 60 fps the factor is
            // about 0.033, so each frame closes roughly 3% of the gap.
            amount = Mathf.Lerp(amount, fillAmount, Time.unscaledDeltaTime * 2);

            bar.fillAmount = amount;
        }
        else
        {
            Vector2 size = bar.rectTransform.sizeDelta;

            // With fillAmount 0.5 and an origin width of 200, the width eases toward 100 and
            // closes about 13% of the gap per frame at 60 fps.
            size.x = Mathf.Lerp(size.x, fillAmount * originSize.x, Time.unscaledDeltaTime * 8);

            bar.rectTransform.sizeDelta = size;
        }
    }

    /// <summary>
    /// The width changes here but fillAmount does not, so for non-Filled bars Update then eases the
    /// width back toward the stored target unless FillAmount is also set.
    /// </summary>
    public void FillRaw(float fillValue)
    {
        if (originSize.x == 0 || originSize.y == 0)
        {
            originSize = bar.rectTransform.sizeDelta;
        }
        Vector2 size = bar.rectTransform.sizeDelta;

        size.x = fillValue * originSize.x;

        bar.rectTransform.sizeDelta = size;
    }

    void CheckState()
    {
        if (fader != null && gameObject.activeInHierarchy)
        {
            // Below 0.25 the fader blinks; at or above it, the fader is set back to opaque white.
            if (fillAmount < 0.25f)
            {
                // Only one blink runs at a time; the coroutine clears this reference when it ends.
                if (faderCoroutine == null)
                {
                    faderCoroutine = StartCoroutine(FaderCoroutine(Color.white));
                }
            }
            else
            {
                fader.color = Color.white;
            }
        }
    }

    IEnumerator FaderCoroutine(Color fadeColor)
    {
        Color color = fadeColor;

        // Because alpha starts at 0, the first fade-out loop is skipped and the blink opens by
        // rising to opaque.
        color.a = 0;

        while (fillAmount < 0.25f)
        {
            while (fillAmount < 0.25f && color.a > 0)
            {
                // Alpha moves 8 per second of scaled time, so each half of a blink lasts about an
                // eighth of a second.
                color.a -= Time.deltaTime * 8;

                fader.color = color;

                yield return 0;
            }

            while (fillAmount < 0.25f && color.a < 1)
            {
                color.a += Time.deltaTime * 8;

                fader.color = color;

                yield return 0;
            }
            // Alpha can overshoot 1 in the loop above, so it is pinned to exactly 1 before the
            // next fade-out.
            color.a = 1;
            fader.color = color;
        }

        // Once the fill recovers, the fader is left opaque and the reference is cleared so
        // CheckState can start a new blink.
        color.a = 1;
        fader.color = color;
        faderCoroutine = null;
    }
}
