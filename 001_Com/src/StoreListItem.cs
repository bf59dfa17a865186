using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// A store list row bound to one data object; it derives from Button so clicks come through onClick.
/// </summary>
public class StoreListItem<T> : Button
{
    const float GlowFlashDuration = 0.3f;

    public Text textName;
    public Image icon;
    public Image glow;

    public T data { get; private set; }

    /// <summary>
    /// Stores the data, then fills the row from it.
    /// </summary>
    public virtual void Initialize(T data)
    {
        this.data = data;
        UpdateContent();
    }

    public virtual void UpdateContent()
    {
    }

    /// <summary>
    /// Shows the glow at full opacity and fades it out; a row without a glow does nothing.
    /// </summary>
    protected void GlowFlash()
    {
        if (glow == null)
            return;

        // A flash restarts any flash still fading. It runs on unscaled time, since rows are also
        // tapped while the game is paused.
        DOTween.Kill(glow);
        glow.gameObject.SetActive(true);
        Color c = glow.color;
        c.a = 1f;
        glow.color = c;
        glow.DOFade(0f, GlowFlashDuration).SetUpdate(true).OnComplete(() =>
        {
            glow.gameObject.SetActive(false);
        });
    }
}
