/*
 * Moves a UI element away from the pointer while it is hovered, then lets it glide back when the
 * pointer leaves. The rest position is captured at the end of the first frame, after a forced
 * canvas update, so layout has settled first. Until then, Update and every pointer handler do
 * nothing. Pointer events set a target maxDistance from the rest position on the side away from
 * the cursor. Update eases the transform toward that target every frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIButtonAvoidCursor : MonoBehaviour,
    IPointerEnterHandler,
    IPointerExitHandler,
    IPointerMoveHandler
{
    [Header("Avoid Cursor")]
    [SerializeField] private float maxDistance = 15f;
    /// <summary>
    /// Used as a per-second blend factor: with 10 at 60 fps, each frame covers about 1/6 of the
    /// remaining distance.
    /// </summary>
    [SerializeField] private float smoothness = 10f;

    private Vector3 originalPosition;
    private Vector3 targetPosition;

    private bool isHovered = false;
    private bool initialized = false;

    private void Start()
    {
        StartCoroutine(InitializePosition());
    }

    private IEnumerator InitializePosition()
    {
        // Waiting for the end of the frame lets layout groups place the element before its rest
        // position is read.
        yield return new WaitForEndOfFrame();

        Canvas.ForceUpdateCanvases();

        originalPosition = transform.position;
        targetPosition = originalPosition;

        initialized = true;
    }

    private void Update()
    {
        if (!initialized)
            return;

        if (!isHovered)
            targetPosition = originalPosition;

        // The Lerp factor grows with frame time, so the element covers a larger share of the
        // remaining gap on slow frames.
        transform.position = Vector3.Lerp(
            transform.position,
            targetPosition,
            smoothness * Time.deltaTime);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!initialized)
            return;

        isHovered = true;
        UpdateAvoidance(eventData);
    }

    public void OnPointerMove(PointerEventData eventData)
    {
        if (!initialized || !isHovered)
            return;

        UpdateAvoidance(eventData);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!initialized)
            return;

        isHovered = false;
        targetPosition = originalPosition;
    }

    private void UpdateAvoidance(PointerEventData eventData)
    {
        RectTransform rect = transform as RectTransform;

        if (rect == null)
            return;

        RectTransformUtility.ScreenPointToWorldPointInRectangle(
            rect,
            eventData.position,
            eventData.enterEventCamera,
            out Vector3 cursorWorldPosition);

        // The direction is measured from the rest position and not the current one, so the target
        // stays put while the element moves.
        Vector3 direction =
            cursorWorldPosition - originalPosition;

        // Dropping z keeps the offset in the canvas plane.
        direction.z = 0f;

        // When the cursor sits on the rest point, there is no direction to flee in, so the element
        // returns to rest.
        if (direction.sqrMagnitude < 0.001f)
        {
            targetPosition = originalPosition;
            return;
        }

        direction.Normalize();

        // Example: with the cursor straight right of the rest point, the direction is (1,0,0), and
        // with maxDistance 15 the target is 15 units to the left of rest.
        targetPosition = originalPosition - direction * maxDistance;
    }
}
