using System.Collections;
using UnityEngine;

/// <summary>
/// Script that handle collider of curtains to avoid double triggering.
/// </summary>
public class ClothesShopDelayCurtain : MonoBehaviour
{
    /// <summary>
    /// On each enable the collider is off for one second, so the tap that toggled the curtain can't
    /// hit the newly shown collider.
    /// </summary>
    private void OnEnable()
    {
        StartCoroutine("Sequence");
    }

    /// <summary>
    /// Sequence.
    /// </summary>
    private IEnumerator Sequence()
    {
        Collider2D collider = GetComponent<Collider2D>();
        
        collider.enabled = false;
        yield return new WaitForSeconds(1f);
        collider.enabled = true;
    }
}
