using DG.Tweening;
using UnityEngine;

/// <summary>
/// A part of a screen that scales in when the screen shows and out when it hides.
/// </summary>
public class AnimatableObject : MonoBehaviour
{
    public void Animate(bool isShow)
    {
        if (isShow)
        {
            transform.localScale = Vector3.zero;
            transform.DOScale(Vector3.one, GameConstants.IN_ANIMATION_TIME).SetEase(Ease.OutBack);
        }
        else
        {
            transform.DOScale(Vector3.zero, GameConstants.OUT_ANIMATION_TIME).SetEase(Ease.InBack);
        }
    }
}
