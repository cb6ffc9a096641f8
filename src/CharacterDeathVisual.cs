/*
 * Shatters a character into pieces and reassembles it by animating the direct children of a
 * separate death visual. Awake snapshots each child's local position, rotation and scale, then
 * starts the respawn animation, so the character first appears by assembling. PlayDeath and
 * PlayRespawn share one coroutine slot. Each one stops any running animation, restores the
 * snapshot, picks new random scatter targets and then blends between the snapshot and those
 * targets along an inspector curve. PlayDeath also plays a sound, raises the static
 * OnCharacterDeath event and flashes the fail overlay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public sealed class CharacterDeathVisual : MonoBehaviour
{
    [Header("Audio")]
    [SerializeField] AudioClip _deathClip;

    [Header("Death")]
    [SerializeField][Min(0.01f)] float _deathDuration = 0.4f;
    /// <summary>
    /// Upper bound of each piece's death offset in local units; the lower bound is 70% of it, so
    /// 0.7 gives offsets between 0.49 and 0.7.
    /// </summary>
    [SerializeField][Min(0f)] float _scatterDistance = 0.7f;
    /// <summary>
    /// Bound in degrees for each random Euler angle, drawn from -_rotationAmount to
    /// +_rotationAmount; death and respawn both use it.
    /// </summary>
    [SerializeField][Min(0f)] float _rotationAmount = 180f;

    [Header("Respawn")]
    [SerializeField][Min(0.01f)] float _respawnDuration = 0.5f;
    /// <summary>
    /// Upper bound of the respawn start offset; the lower bound is 60% of it, so 1 gives offsets
    /// between 0.6 and 1.
    /// </summary>
    [SerializeField][Min(0f)] float _respawnScatterDistance = 1f;

    [Header("Base")]
    [SerializeField] MapColoredFlash _failFlash;

    [Header("Animation")]
    [SerializeField] AnimationCurve _deathCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    [SerializeField] AnimationCurve _respawnCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

    [Header("Visuals")]
    [SerializeField] GameObject _normalVisual;
    [SerializeField] GameObject _deathVisual;

    /// <summary>
    /// One entry per direct child of _deathVisual, captured in Awake; the snapshot is the rest pose
    /// every reset returns to.
    /// </summary>
    readonly List<FragmentData> _fragments = new List<FragmentData>();
    /// <summary>
    /// Null when idle; lets a new animation stop the one still running.
    /// </summary>
    Coroutine _animationCoroutine;

    /// <summary>
    /// Raised from PlayDeath before the animation starts; null-conditional invocation means no
    /// subscribers is fine.
    /// </summary>
    public static Action OnCharacterDeath;
    IAudioService _audioService;
    public bool IsPlaying { get; private set; }

    [Inject]
    void Construct(IAudioService audioService)
    {
        _audioService = audioService;
    }

    void Awake()
    {
        // Must run before PlayRespawn, because the routine reads OriginalPosition to place pieces.
        CacheFragments();

        _normalVisual.SetActive(true);
        _deathVisual.SetActive(false);

        // StartCoroutine runs the routine up to its first yield immediately, so the normal visual
        // switched on above is hidden again before any frame renders.
        PlayRespawn();
    }

    void CacheFragments()
    {
        // Clearing first keeps a repeated call from adding each child twice.
        _fragments.Clear();

        foreach (Transform child in _deathVisual.transform)
        {
            _fragments.Add(new FragmentData
            {
                Transform = child,
                OriginalPosition = child.localPosition,
                OriginalRotation = child.localRotation,
                OriginalScale = child.localScale
            });
        }
    }

    public void PlayDeath()
    {
        // Restores the rest pose, so a death during respawn scatters from the intact shape rather
        // than a half-built one.
        StopCurrentAnimation();

        if (_deathClip != null)
        {
            _audioService.PlaySfx(_deathClip);
        }

        OnCharacterDeath?.Invoke();
        _failFlash.Flash();
        _animationCoroutine = StartCoroutine(DeathRoutine());
    }

    public void PlayRespawn()
    {
        StopCurrentAnimation();
        _animationCoroutine = StartCoroutine(RespawnRoutine());
    }

    /// <summary>
    /// Runs until the timer passes _deathDuration; at 0.4 s and 60 fps that is about 24 frames, and
    /// the last step clamps normalized time to 1 so pieces land on their targets.
    /// </summary>
    IEnumerator DeathRoutine()
    {
        IsPlaying = true;

        ResetFragments();

        _normalVisual.SetActive(false);
        _deathVisual.SetActive(true);

        // Targets are drawn once here and stay fixed for the whole animation.
        PrepareDeathScatter();

        float timer = 0f;

        while (timer < _deathDuration)
        {
            timer += Time.deltaTime;

            float normalizedTime = Mathf.Clamp01(timer / _deathDuration);
            float curveValue = _deathCurve.Evaluate(normalizedTime);

            foreach (FragmentData fragment in _fragments)
            {
                fragment.Transform.localPosition = Vector3.Lerp(
                    fragment.OriginalPosition,
                    fragment.ScatterPosition,
                    curveValue);

                fragment.Transform.localRotation = Quaternion.Lerp(
                    fragment.OriginalRotation,
                    fragment.ScatterRotation,
                    curveValue);

                // Shrinking to zero makes the pieces vanish as they reach their scatter points.
                fragment.Transform.localScale = Vector3.Lerp(
                    fragment.OriginalScale,
                    Vector3.zero,
                    curveValue);
            }

            yield return null;
        }

        // The normal visual stays off, so the character remains invisible until PlayRespawn;
        // pieces are left scattered at zero scale.
        _deathVisual.SetActive(false);

        IsPlaying = false;
        _animationCoroutine = null;
    }

    /// <summary>
    /// Mirror of DeathRoutine: pieces start scattered at zero scale and blend back to their
    /// snapshot, after which the normal visual takes over.
    /// </summary>
    IEnumerator RespawnRoutine()
    {
        IsPlaying = true;

        ResetFragments();
        PrepareRespawnScatter();

        _normalVisual.SetActive(false);
        _deathVisual.SetActive(true);

        // Placing pieces before the first yield means no frame shows them intact before they fly
        // in.
        foreach (FragmentData fragment in _fragments)
        {
            fragment.Transform.localPosition = fragment.ScatterPosition;
            fragment.Transform.localRotation = fragment.ScatterRotation;
            fragment.Transform.localScale = Vector3.zero;
        }

        float timer = 0f;

        while (timer < _respawnDuration)
        {
            timer += Time.deltaTime;

            float normalizedTime = Mathf.Clamp01(timer / _respawnDuration);
            float curveValue = _respawnCurve.Evaluate(normalizedTime);

            foreach (FragmentData fragment in _fragments)
            {
                fragment.Transform.localPosition = Vector3.Lerp(
                    fragment.ScatterPosition,
                    fragment.OriginalPosition,
                    curveValue);

                fragment.Transform.localRotation = Quaternion.Lerp(
                    fragment.ScatterRotation,
                    fragment.OriginalRotation,
                    curveValue);

                fragment.Transform.localScale = Vector3.Lerp(
                    Vector3.zero,
                    fragment.OriginalScale,
                    curveValue);
            }

            yield return null;
        }

        // Snaps to the exact rest pose in case the curve does not end at 1.
        ResetFragments();

        _deathVisual.SetActive(false);
        _normalVisual.SetActive(true);

        IsPlaying = false;
        _animationCoroutine = null;
    }

    void PrepareDeathScatter()
    {
        foreach (FragmentData fragment in _fragments)
        {
            // Direction points outward from the death visual's local origin; for a piece exactly
            // at the origin normalized gives zero, leaving only the jitter and lift.
            Vector3 direction = fragment.OriginalPosition.normalized;
            direction += UnityEngine.Random.insideUnitSphere * 0.5f;
            // Lift example: a piece at (1,0,0) with no jitter becomes (1,0.5,0), normalized to
            // about (0.89,0.45,0), so pieces burst outward and upward.
            direction.y += 0.5f;
            direction.Normalize();

            fragment.ScatterPosition = fragment.OriginalPosition +
                direction * UnityEngine.Random.Range(
                    _scatterDistance * 0.7f,
                    _scatterDistance);

            // Multiplying on the right applies the extra spin in the piece's own local frame.
            fragment.ScatterRotation = fragment.OriginalRotation *
                Quaternion.Euler(
                    UnityEngine.Random.Range(-_rotationAmount, _rotationAmount),
                    UnityEngine.Random.Range(-_rotationAmount, _rotationAmount),
                    UnityEngine.Random.Range(-_rotationAmount, _rotationAmount)
                );
        }
    }

    void PrepareRespawnScatter()
    {
        foreach (FragmentData fragment in _fragments)
        {
            Vector3 direction = UnityEngine.Random.onUnitSphere;
            // Folding y onto the positive side keeps start points at or above the rest height, so
            // pieces come in from above or level.
            direction.y = Mathf.Abs(direction.y);

            fragment.ScatterPosition = fragment.OriginalPosition +
                direction * UnityEngine.Random.Range(
                    _respawnScatterDistance * 0.6f,
                    _respawnScatterDistance);

            fragment.ScatterRotation = fragment.OriginalRotation *
                Quaternion.Euler(
                    UnityEngine.Random.Range(-_rotationAmount, _rotationAmount),
                    UnityEngine.Random.Range(-_rotationAmount, _rotationAmount),
                    UnityEngine.Random.Range(-_rotationAmount, _rotationAmount));
        }
    }

    void ResetFragments()
    {
        foreach (FragmentData fragment in _fragments)
        {
            fragment.Transform.localPosition = fragment.OriginalPosition;
            fragment.Transform.localRotation = fragment.OriginalRotation;
            fragment.Transform.localScale = fragment.OriginalScale;
        }
    }

    /// <summary>
    /// Clears IsPlaying here because a stopped coroutine never reaches its own cleanup; visual
    /// activation is left for the next routine to set.
    /// </summary>
    void StopCurrentAnimation()
    {
        if (_animationCoroutine != null)
        {
            StopCoroutine(_animationCoroutine);
            _animationCoroutine = null;
        }

        ResetFragments();
        IsPlaying = false;
    }

    /// <summary>
    /// A class, not a struct, so the foreach loops can assign ScatterPosition and ScatterRotation
    /// on list entries.
    /// </summary>
    private sealed class FragmentData
    {
        public Transform Transform;
        public Vector3 OriginalPosition;
        public Quaternion OriginalRotation;
        public Vector3 OriginalScale;
        public Vector3 ScatterPosition;
        public Quaternion ScatterRotation;
    }
}
