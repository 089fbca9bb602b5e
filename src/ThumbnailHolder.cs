/*
 * Component that holds a single thumbnail texture for other code.
 */
using UnityEngine;

public class ThumbnailHolder : MonoBehaviour
{
    public Texture2D thumbnail;
}
