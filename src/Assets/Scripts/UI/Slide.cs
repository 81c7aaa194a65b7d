/*
 * A menu panel on a CanvasGroup that screens move on and off by sliding it sideways while fading
 * it. FadeOut brings it in: alpha goes 0 to 1 and x goes 650 to 0, with its selectables switched
 * on and the first one selected beforehand. FadeIn sends it away: alpha goes 1 to 0 and x goes 0
 * to -650, then it is made non-interactive and its selectables are deactivated. The four Action
 * hooks fire before and after each of these, and screen scripts attach their input gating to them.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class Slide : MonoBehaviour
{
    [SerializeField] Selectable[] selectables;

    [SerializeField] bool setInactiveOnStart = true;
    float fadeOutDuration = 0.3f;
    float fadeInDuration = 0.3f;

    float swipSpeed = 10f;
    /// <summary>
    /// Distance in anchored units under which the slide counts as arrived and is snapped into
    /// place.
    /// </summary>
    float epsilon = 5f;

    float fadeOutPosition = 650f;
    float fadeInPosition = -650f;
    float startPosition;

    public Action OnBeforeFadeIn;
    public Action OnAfterFadeIn;
    public Action OnBeforeFadeOut;
    public Action OnAfterFadeOut;

    CanvasGroup group;
    RectTransform rectangle;

    /// <summary>
    /// Caches the component on first use; Unity's null check makes it fetch again if the cached one
    /// was destroyed.
    /// </summary>
    CanvasGroup GetGroup() { return group ? group : group = GetComponent<CanvasGroup>(); }
    RectTransform GetRectangle() { return rectangle ? rectangle : rectangle = GetComponent<RectTransform>(); }

    void Start() { if (setInactiveOnStart) { SetSelectables(false); } }

    public IEnumerator Fade(float startAlpha, float finalAlpha, float startPosition, float finalPosition, float duration)
    {
        // Raycasts stay blocked off for the whole animation.
        GetGroup().blocksRaycasts = false;
        SetPositionX(startPosition);
        GetGroup().alpha = startAlpha;
        // Alpha moves linearly so it finishes in `duration`. Position instead lerps by swipSpeed *
        // deltaTime of the remaining gap each frame, about 16% at 60 fps, so it eases out.
        float fadeSpeed = Mathf.Abs(GetGroup().alpha - finalAlpha) / duration;
        bool alphaBlended = false;
        bool positionBlended = false;

        // The loop runs until both alpha and position have arrived, so the slower of the two sets
        // the length.
        while (!alphaBlended || !positionBlended)
        {
            alphaBlended = Mathf.Approximately(GetGroup().alpha, finalAlpha);
            if (!alphaBlended) { GetGroup().alpha = Mathf.MoveTowards(GetGroup().alpha, finalAlpha, fadeSpeed * Time.deltaTime); }

            positionBlended = Mathf.Abs(GetRectangle().anchoredPosition.x - finalPosition) < epsilon;
            if (!positionBlended) { SetPositionX(Mathf.Lerp(GetRectangle().anchoredPosition.x, finalPosition, swipSpeed * Time.deltaTime)); }

            yield return null;
        }

        SetPositionX(finalPosition);
        GetGroup().alpha = finalAlpha;
    }

    public IEnumerator FadeIn()
    {
        if (OnBeforeFadeIn != null) { OnBeforeFadeIn(); }

        GetGroup().blocksRaycasts = true;
        yield return StartCoroutine(Fade(1, 0, 0, fadeInPosition, fadeInDuration));

        GetGroup().interactable = false;
        SetSelectables(false);
        if (OnAfterFadeIn != null) { OnAfterFadeIn(); }
    }

    public IEnumerator FadeOut()
    {
        if (OnBeforeFadeOut != null) { OnBeforeFadeOut(); }

        SetSelectables(true);
        SelectFirstSelectable();

        GetGroup().interactable = true;
        yield return StartCoroutine(Fade(0, 1, fadeOutPosition, 0, fadeOutDuration));

        GetGroup().blocksRaycasts = true;
        if (OnAfterFadeOut != null) { OnAfterFadeOut(); }
    }

    void SetPositionX(float x)
    {
        GetRectangle().anchoredPosition = new Vector3(x, GetRectangle().anchoredPosition.y);
        // Forces the canvas to rebuild so the new position shows the same frame.
        Canvas.ForceUpdateCanvases();
    }

    void SetSelectables(bool state)
    {
        foreach (Selectable selectable in selectables)
        { if (selectable) { selectable.gameObject.SetActive(state); } }
    }

    public void SelectFirstSelectable()
    {
        // With no selectables configured, nothing is selected.
        if (selectables.Length == 0) { return; }

        Selectable selectable = null;

        foreach (Selectable selectableOption in selectables)
        {
            if (selectableOption && selectableOption.interactable) { selectable = selectableOption; break; }
        }

        if (!selectable) { return; }

        selectable.gameObject.SetActive(false);
        selectable.Select();
        selectable.OnSelect(null);
        selectable.gameObject.SetActive(true);
    }
}
