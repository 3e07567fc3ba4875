/*
 * Resizes the "Image" child of each active chat bubble (me, other) to its "Text" child's rect size
 * plus 10 units of height, once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SupportElementManager : MonoBehaviour
{
    public GameObject me, other;

    private void SetBg(GameObject bubble)
    {
        if (bubble.activeSelf)
        {
            Rect rect = bubble.gameObject.transform.Find("Text").GetComponent<RectTransform>().rect;

            bubble.transform.Find("Image").gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(rect.width, rect.height + 10);
        }
    }
    private void Start()
    {
        SetBg(me);
        SetBg(other);
    }
}
