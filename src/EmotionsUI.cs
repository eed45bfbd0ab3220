using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// A worker's emotion bubble, the first child of an AnchorUI that follows the worker. Like the
/// customers' bubbles it stays for about 1.67 seconds: shown in full for the first 0.5, then it
/// rises and fades out, and the whole anchor goes with it.
/// </summary>
public class EmotionsUI : MonoBehaviour
{
    [SerializeField]
    private Image emotion;
    // One picture per emotion number SmithScript.SetEmotions is given.
    [SerializeField]
    private List<Sprite> emotionSprites = new List<Sprite>();

    public void Initialize(int _emotion)
    {
        emotion.sprite = emotionSprites[_emotion];

        RectTransform rect = GetComponent<RectTransform>();
        emotion.DOFade(1f, 0.5f).SetUpdate(true).OnComplete(() =>
        {
            rect.DOAnchorPosY(rect.anchoredPosition.y + 10f, 1.17f).SetUpdate(true);
            emotion.DOFade(0f, 1.17f).SetUpdate(true).OnComplete(() =>
            {
                Destroy(transform.parent.gameObject);
            });
        });
    }
}
