/*
 * Runs ZTween animations on a UI object, chosen by its UIType. Endless fades and rotation start
 * once in Start. Entry tweens start on every enable, and OnDisable puts position or scale back so
 * the next enable tweens from the same start. The toggle methods scale a window in or out,
 * deactivate it only when the shrink tween finishes, and record the state in isShowing.
 * normalVector follows StaticVars.UseSmartBox and is the target scale only for the endgame popup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Z.Tools.ZTween;

public class UIAnimator : MonoBehaviour
{
    /// <summary>
    /// Each lifecycle method tests this separately, so a type does nothing in any method that does
    /// not check for it.
    /// </summary>
    public UIType type;

    /// <summary>
    /// Filled only in Start, and only for the fade types, with inactive children included. It stays
    /// null otherwise, and both PseudoLoopFade and HomeButtonStartup index it.
    /// </summary>
    Image[] imagesChilds = null;
    Text[] textChilds = null;
    public bool isShowing = false;
    /// <summary>
    /// A y of -1 mirrors the endgame popup vertically when UseSmartBox is set.
    /// </summary>
    Vector3 normalVector = Vector3.one;
    /// <summary>
    /// Bounces the scale from its current value, zero after OnDisable, down to 0.8 after a 1.5
    /// second wait in scaled time. Deactivating the GameObject during the wait stops the coroutine,
    /// so the tween never runs.
    /// </summary>
    private IEnumerator DelayedAnimation()
    {
        yield return new WaitForSeconds(1.5f);
        ZTweenManager.ScaleLocalScaleTo(transform, Vector3.one * 0.8f, 1f, true)
            .SetIgnoreTimeScale(false)
            .SetEaseType(ZTweenEaseType.EASE_OUT_BOUNCE).SetOnFinish(delegate { });
    }
    void Start()
    {
        // Images start fully transparent, so only a fade makes them visible.
        if (type == UIType.EndlessFade || type == UIType.EndlessFadeInOut)
        {
            imagesChilds = GetComponentsInChildren<Image>(true);
            for (int i = 0; i < imagesChilds.Length; i++)
            {
                Color imageColor = imagesChilds[i].color;
                imageColor.a = 0;
                imagesChilds[i].color = imageColor;
            }
        }
        if (type == UIType.EndlessFadeInOut)
        {
            textChilds = GetComponentsInChildren<Text>(true);
            for (int i = 0; i < textChilds.Length; i++)
            {
                Color textColor = textChilds[i].color;
                textColor.a = 0;
                textChilds[i].color = textColor;
            }
        }
        if (type == UIType.EndlessRotate)
        {
            // Turns from the current angles to y + 360 over one second, so a cycle ends at the
            // same orientation it started from.
            ZTweenManager.RotateLocalEulerAngles(transform, transform.localEulerAngles
                , new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y + 360f, transform.localEulerAngles.z), 1f, true)
                .SetLoopCount(0);
        }
        if (type == UIType.EndlessFadeInOut)
        {
            // Starts at alpha 1 even though the children were just cleared to 0, so the first
            // update makes them fully visible at once.
            PseudoLoopFade(1f, 0f);
        }
    }
    /// <summary>
    /// Each tween's finish callback starts a new tween with the bounds swapped (1→0, then 0→1, then
    /// 1→0), so the fade alternates for as long as the tweens keep finishing.
    /// </summary>
    void PseudoLoopFade(float alphaFrom, float alphaTo)
    {
        ZTweenManager.ValueFromTo(alphaFrom, alphaTo, 1f, true)
    .   SetIgnoreTimeScale(false)
        .SetEaseType(ZTweenEaseType.EASE_IN_OUT_QUAD)
        .SetOnUpdateFloat(delegate (float value)
        {
            // Indexes textChilds with the image index, so it needs at least as many Text children
            // as Image children and a non-null textChilds array. Each keeps its own colour; only
            // the alpha fades.
            for (int i = 0; i < imagesChilds.Length; i++)
            {
                Color imageColor = imagesChilds[i].color;
                imageColor.a = value;
                Color textColor = textChilds[i].color;
                textColor.a = value;
                // Inactive children are skipped and keep the alpha they had when deactivated until
                // the next update after they become active again.
                if(textChilds[i].gameObject.activeSelf)
                    textChilds[i].color = textColor;
                if (imagesChilds[i].gameObject.activeSelf)
                    imagesChilds[i].color = imageColor;
            }
        }).SetOnFinish(
             delegate
             {
                PseudoLoopFade(alphaTo, alphaFrom);
             });
    }

    /// <summary>
    /// normalVector is read only in OnEnable, which sets it again before use.
    /// </summary>
    void Update()
    {
        if (StaticVars.UseSmartBox == false)
        {
            normalVector = Vector3.one;
        }
        else
        {
            normalVector = new Vector3(1f, -1f, 1f);
        }
    }
    void OnEnable()
    {
        if (StaticVars.UseSmartBox == false)
        {
            normalVector = Vector3.one;
        }
        else
        {
            normalVector = new Vector3(1f, -1f, 1f);
        }
        if (type == UIType.ScoreTextAnimation)
        {
            // Rises 800 units over 2 seconds. OnDisable sets y back to -150, so every enable
            // starts from the same height.
            ZTweenManager.MoveLocalPositionTo(transform, transform.localPosition + transform.up * 800f
                , 2f, true)
                .SetIgnoreTimeScale(false)
            .SetEaseType(ZTweenEaseType.EASE_IN_CUBIC)
            .SetOnFinish(delegate { });
        }
        if (type == UIType.EndgamePopupAnimation)
        {
            // Springs from the zero scale left by OnDisable to normalVector, which is (1, -1, 1)
            // under UseSmartBox.
            ZTweenManager.ScaleLocalScaleTo(transform, normalVector, 0.5f, true)
                .SetIgnoreTimeScale(false)
            .SetEaseType(ZTweenEaseType.EASE_SPRING)
            .SetOnFinish(delegate { });
        }
        if (type == UIType.MinigameExitPopup)
        {
            // This type has no reset in OnDisable, so the tween starts from the scale it had.
            // After CloseThis that is 0.9.
            ZTweenManager.ScaleLocalScaleTo(transform, Vector3.one, 0.5f, true)
                .SetIgnoreTimeScale(false)
            .SetEaseType(ZTweenEaseType.EASE_SPRING)
            .SetOnFinish(delegate { });
        }
        if (type == UIType.EndgameScoreAnimation)
        {
            StartCoroutine(DelayedAnimation());
        }
    }
    void OnDisable()
    {
        if (type == UIType.ScoreTextAnimation)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, -150f, transform.localPosition.z);
        }
        if (type == UIType.EndgamePopupAnimation || type == UIType.EndgameScoreAnimation)
        {
            transform.localScale = Vector3.zero;
        }
        // Matches the 0.8 that the hide tweens shrink to. Clearing isShowing means the next
        // ToggleWindow call shows the window.
        if (type == UIType.UiWindowsAnimation)
        {
            transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            isShowing = false;
        }
    }

    /// <summary>
    /// Flips between showing and hiding based on isShowing. On hide, isShowing is cleared at once
    /// while the GameObject stays active for the 0.1 second shrink and is deactivated in the finish
    /// callback.
    /// </summary>
    public void ToggleWindow()
    {
        if (!isShowing)
        {
            gameObject.SetActive(true);
            ZTweenManager.ScaleLocalScaleTo(transform, Vector3.one, 0.4f, true)
                .SetIgnoreTimeScale(false)
                .SetEaseType(ZTweenEaseType.EASE_SPRING);
            isShowing = true;
        }
        else
        {
            ZTweenManager.ScaleLocalScaleTo(transform, new Vector3(0.8f, 0.8f, 0.8f), 0.1f, true)
                .SetIgnoreTimeScale(false)
                .SetEaseType(ZTweenEaseType.EASE_OUT_QUAD)
                .SetPingPong(false)
                .SetOnFinish(delegate
                {
                    gameObject.SetActive(false);
                });
            isShowing = false;
        }
    }
    /// <summary>
    /// Same show and hide steps as ToggleWindow, but the caller picks the state instead of flipping
    /// isShowing.
    /// </summary>
    public void ToggleWindowOnOff(bool setActive)
    {
        if (setActive)
        {
            gameObject.SetActive(true);
            ZTweenManager.ScaleLocalScaleTo(transform, Vector3.one, 0.4f, true)
                .SetIgnoreTimeScale(false)
                .SetEaseType(ZTweenEaseType.EASE_SPRING);
            isShowing = true;
        }
        else
        {
            ZTweenManager.ScaleLocalScaleTo(transform, new Vector3(0.8f, 0.8f, 0.8f), 0.1f, true)
                .SetIgnoreTimeScale(false)
                .SetEaseType(ZTweenEaseType.EASE_OUT_QUAD)
                .SetPingPong(false)
                .SetOnFinish(delegate
                {
                    gameObject.SetActive(false);
                });
            isShowing = false;
        }
    }

    /// <summary>
    /// Needs Start to have filled imagesChilds, which only happens for EndlessFade, and a Button on
    /// every child Image. Buttons become interactable only after the 0.4 second fade finishes.
    /// </summary>
    public void HomeButtonStartup()
    {
        if (type == UIType.EndlessFade)
        {
            ZTweenManager.ValueFromTo(0f, 1f, 0.4f, true)
                .SetIgnoreTimeScale(false)
                .SetEaseType(ZTweenEaseType.EASE_OUT_QUAD)
                .SetOnUpdateFloat(delegate (float value)
                {
                    for (int i = 0; i < imagesChilds.Length; i++)
                    {
                        Color imageColor = imagesChilds[i].color;
                        imageColor.a = value;
                        imagesChilds[i].color = imageColor;
                    }
                }).SetOnFinish(
                 delegate
                 {
                     for (int i = 0; i < imagesChilds.Length; i++)
                     {
                         imagesChilds[i].GetComponent<Button>().interactable = true;
                     }
                 });                  
        }
    }
    /// <summary>
    /// Shrinks to 0.9, then deactivates. isShowing changes only through OnDisable, and only for
    /// UiWindowsAnimation.
    /// </summary>
    public void CloseThis()
    {
        ZTweenManager.ScaleLocalScaleTo(transform, new Vector3(0.9f, 0.9f, 0.9f), 0.1f, true)
            .SetIgnoreTimeScale(false)
            .SetEaseType(ZTweenEaseType.EASE_OUT_QUAD)
            .SetOnFinish(delegate
            {
                gameObject.SetActive(false);
            });
    }
}
