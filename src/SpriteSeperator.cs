/*
 * Replaces this object's SpriteRenderer with a child copy scaled uniformly by Size, carrying over
 * its sprite, sorting layer, sorting order and colour. It then disables the original so only the
 * child draws.
 */
using UnityEngine;

public class SpriteSeperator : MonoBehaviour {
    public float Size = 1;

    private void Awake()
    {
        SpriteRenderer thisSpriteRenderer = GetComponent<SpriteRenderer>();

        // Without a SpriteRenderer, nothing is created.
        if(thisSpriteRenderer != null)
        {
            GameObject copiedSprite = new GameObject();
            copiedSprite.transform.position = Vector3.zero;
            // worldPositionStays is false, so the child sits at the parent's local origin, and the
            // world-zero position set just before is replaced.
            copiedSprite.transform.SetParent(this.transform, false);
            copiedSprite.transform.localScale = new Vector3(Size, Size, Size);
            SpriteRenderer copiedSpriteRender = copiedSprite.AddComponent<SpriteRenderer>();
            copiedSpriteRender.sprite = thisSpriteRenderer.sprite;
            copiedSpriteRender.sortingLayerID = thisSpriteRenderer.sortingLayerID;
            copiedSpriteRender.sortingOrder = thisSpriteRenderer.sortingOrder;
            copiedSpriteRender.color = thisSpriteRenderer.color;

            thisSpriteRenderer.enabled = false;
        }
    }

}
