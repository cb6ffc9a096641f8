/*
 * Flashes a tinted overlay by animating the alpha of its renderer's _BaseColor through a
 * MaterialPropertyBlock. The renderer's object is switched off whenever alpha reaches zero. Flash
 * restarts the sequence if one is running. With _stayColored it fades in once and stays tinted;
 * otherwise it pulses _flashCount times and ends transparent.
 */
using System.Collections;
using UnityEngine;

public sealed class MapColoredFlash : MonoBehaviour
{
    [Header("Flash")]
    [SerializeField][Range(0f, 1f)] private float _maxAlpha = 0.3f;
    [SerializeField][Min(0.01f)] private float _fadeInDuration = 0.10f;
    [SerializeField][Min(0.01f)] private float _fadeOutDuration = 0.12f;
    [SerializeField][Min(1)] private int _flashCount = 2;
    [SerializeField] Renderer _renderer;
    [SerializeField] Color _color;
    [SerializeField] bool _stayColored;

    /// <summary>
    /// Looked up once for the type instead of by string on every frame.
    /// </summary>
    static readonly int BaseColorId = Shader.PropertyToID("_BaseColor");

    MaterialPropertyBlock _propertyBlock;
    Coroutine _flashCoroutine;

    void Awake()
    {
        // A property block lets the renderer change colour without creating its own material
        // instance.
        _propertyBlock = new MaterialPropertyBlock();
        SetAlpha(0f);
    }

    public void Flash()
    {
        if (_flashCoroutine != null)
            StopCoroutine(_flashCoroutine);

        _flashCoroutine = StartCoroutine(FlashRoutine());
    }

    IEnumerator FlashRoutine()
    {
        if (_stayColored)
        {
            // There is no fade-out; a later Flash restarts from zero alpha.
            yield return Fade(0f, _maxAlpha, _fadeInDuration);
        }
        else
        {
            // With the defaults, 2 pulses of 0.10 s in and 0.12 s out take about 0.44 s.
            for (int i = 0; i < _flashCount; i++)
            {
                yield return Fade(0f, _maxAlpha, _fadeInDuration);
                yield return Fade(_maxAlpha, 0f, _fadeOutDuration);
            }

            SetAlpha(0f);
        }

        _flashCoroutine = null;
    }

    IEnumerator Fade(float from, float to, float duration)
    {
        float elapsed = 0f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            float time = Mathf.Clamp01(elapsed / duration);
            float alpha = Mathf.Lerp(from, to, time);

            SetAlpha(alpha);

            yield return null;
        }

        SetAlpha(to);
    }

    void SetAlpha(float alpha)
    {
        // Zero alpha disables the renderer's object entirely instead of drawing it invisible.
        if (alpha <= 0f)
            _renderer.gameObject.SetActive(false);
        else
            _renderer.gameObject.SetActive(true);

        // Reading the current block first keeps any other properties already set on it.
        _renderer.GetPropertyBlock(_propertyBlock);
        _color.a = alpha;
        _propertyBlock.SetColor(BaseColorId, _color);
        _renderer.SetPropertyBlock(_propertyBlock);
    }
}
