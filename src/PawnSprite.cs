/*
 * Randomizes a pawn's look once at start. It picks a sprite variant, optional X and Y flips, and
 * an optional tint, applied to a renderer found on this object or its children.
 */
using UnityEngine;

public class PawnSprite : MonoBehaviour
{
    [Header("Sprite Variants")]
    [Tooltip("Sprites to choose from at start. First element used if list is empty.")]
    public Sprite[] variants;

    [Header("Randomization")]
    public bool randomFlipX = true;

    [Header("Targets")]
    [Tooltip("Optional: assign a SpriteRenderer. If null the script will use GetComponentInChildren<SpriteRenderer>()")]
    public SpriteRenderer spriteRenderer;
    public bool randomFlipY = false;
    public bool randomColor = false;
    public Color[] colorOptions;

    void Start()
    {
        // GetComponentInChildren checks this object first, so a renderer here is used before one
        // on a child.
        if (spriteRenderer == null)
        {
            // Prefer a SpriteRenderer on this object, otherwise find one in children
            spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        }

        if (spriteRenderer == null)
        {
            // no renderer found; nothing to do
            return;
        }

        // When the list is missing or empty, the sprite already on the renderer is kept.
        if (variants != null && variants.Length > 0)
        {
            spriteRenderer.sprite = variants[Random.Range(0, variants.Length)];
        }

        if (randomFlipX)
        {
            // Random.value > 0.5 gives roughly even odds of flipping.
            spriteRenderer.flipX = Random.value > 0.5f;
        }

        if (randomFlipY)
        {
            spriteRenderer.flipY = Random.value > 0.5f;
        }

        // Tinting happens only when the flag is set and at least one colour option exists.
        if (randomColor && colorOptions != null && colorOptions.Length > 0)
        {
            spriteRenderer.color = colorOptions[Random.Range(0, colorOptions.Length)];
        }
    }
}
