/*
 * Draws a world-space bar for a BigDouble ratio. SetValue turns now/full into a float fraction and
 * maps it into limit. The result is applied either as a clip angle on a radial material or as the
 * size of a sliced sprite, optionally with a sprite chosen by fraction and the value written as
 * text. When a back sprite exists, LateUpdate eases it from the previous size to the new one over
 * time seconds, giving a trailing bar.
 */
using static Dalsaza.SpecialData;
using UnityEngine;

public class ProgressBarController : MonoBehaviour
{
    /// <summary>
    /// Output range for the fraction: cash = fraction * (limit.y - limit.x) + limit.x.
    /// </summary>
    public Vector2 limit = new Vector2(0, 1);
    public bool x = true;
    public bool y = true;
    private bool showText;
    public RTLTMPro.RTLTextMeshPro3D shower_txt;
    public enum Type
    {
        Fill_360,
        Vertical
    }
    public Type type;
    public SpriteRenderer progress;
    public SpriteRenderer backSr;
    private float cash;
    public Vector3 defaultScale;

    [Header("-> Sprite")]
    public bool changeSprite;
    public SpriteRenderer sr;
    public Sprite[] sprites;
    public float step;

    private int length = -1;
    private void OnEnable()
    {
        // Snaps the trailing bar to the current size when shown, so it does not animate from
        // earlier values.
        showText = shower_txt != null;
        isBack = backSr != null;
        followCash = startDeeault = defaultScale;
    }
    private bool isBack;
    [Header("-> Test")]
    [Range(0, 1)]
    public float cashValue;
    public float timerBack;
    public float time = 1;
    public Vector3 followCash;
    public Vector3 startDeeault;
    private void LateUpdate()
    {
        if (isBack)
        {
            // Vector3.Lerp clamps its factor, so after time seconds the back bar rests at
            // defaultScale.
            followCash = Vector3.Lerp(startDeeault, defaultScale, timerBack / time);
            backSr.size = followCash;
            timerBack += Time.deltaTime;
        }
    }
    /// <summary>
    /// Editor preview: passes the sprite's UV rectangle to the radial material and redraws using
    /// cashValue.
    /// </summary>
    private void OnValidate()
    {
        if (progress == null || !gameObject.activeSelf)
        {
            return;
        }
        switch (type)
        {
            case Type.Fill_360:
                {
                    Rect rec = progress.sprite.textureRect;
                    Vector4 rect = new Vector4(rec.x / progress.sprite.texture.width, rec.y / progress.sprite.texture.height, rec.width / progress.sprite.texture.width, rec.height / progress.sprite.texture.height);
                    progress.material.SetVector("_SpriteData", rect);
                }
                break;
            case Type.Vertical:
                break;
        }
        showText = shower_txt != null;
        SetValue(cashValue, 1);
    }
    private BreakInfinity.BigDouble value;
    public void SetValue(BreakInfinity.BigDouble _now, BreakInfinity.BigDouble _full)
    {
        // Zero short-circuits. Otherwise the fraction is rebuilt from mantissa and exponent, so
        // 50/200 = 2.5e-1 gives 0.25.
        if (_now == 0)
        {
            cashValue = 0;
        }
        else
        {
            value = _now / _full;
            cashValue = (float)(_now / _full).Mantissa * Mathf.Pow(10, (float)value.Exponent);
        }
        if (showText)
        {
            shower_txt.text = _now.FormatCash();
        }

        cash = cashValue * (limit.y - limit.x) + limit.x;
        // Keeps the previous size as the trailing bar's start, and timerBack is reset below to
        // restart its animation.
        startDeeault = defaultScale;
        if (x)
        {
            defaultScale.x = cash;
        }
        if (y)
        {
            defaultScale.y = cash;
        }
        switch (type)
        {
            case Type.Fill_360:
                // The shader clips the unfilled part: a bar 0.25 full clips 270 degrees.
                progress.material.SetFloat("_ClipAngle", (1 - cashValue) * 360);
                break;
            case Type.Vertical:
                progress.size = defaultScale;
                break;
        }

        if (changeSprite)
        {
            // The sprite count is read once and cached.
            if (length == -1)
            {
                length = sprites.Length;
            }
            // Each sprite covers an equal slice. With 4 sprites, 0.6 picks index 2, and a full
            // bar's index 4 is clamped to 3.
            step = 1f / length;
            if (cashValue == 0)
            {
                sr.sprite = sprites[0];
            }
            else
            {
                sr.sprite = sprites[Mathf.Clamp((int)(cashValue / step), 0, length - 1)];
            }
        }
        timerBack = 0;
    }

    internal void Show()
    {
        gameObject.SetActive(true);
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }
}
