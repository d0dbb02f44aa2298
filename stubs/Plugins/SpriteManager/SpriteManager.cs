// Stand-in for the old SpriteManager sprite batcher and its Sprite (outside code no registry serves): keeps its sprites in a list, draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace SpriteManagerKit
{
    /// <summary>
    /// One quad of the batcher. It follows <see cref="client"/>; its texture area is a pixel rect of the
    /// manager's texture, also kept as UVs when the manager's material has a texture.
    /// </summary>
    public class Sprite
    {
        /// <summary>The GameObject whose transform the sprite follows.</summary>
        public GameObject client;
        /// <summary>Sorting key: lower layers draw first.</summary>
        public int drawLayer;
        public float width;
        public float height;
        /// <summary>Source area in texture pixels (left, bottom, width, height).</summary>
        public Rect pixelRect;
        /// <summary>Source area in UV space (0..1), or the pixel rect when no texture size is known.</summary>
        public Rect uv;
        public bool hidden;
        public Color color = Color.white;
        internal SpriteManager manager;

        /// <summary>The world position the quad is drawn at (its client's), or zero without a client.</summary>
        public Vector3 position { get { return client ? client.transform.position : Vector3.zero; } }
    }
}

/// <summary>The sprite batcher: sprites are added for a client GameObject and removed again.</summary>
public class SpriteManager : MonoBehaviour
{
    /// <summary>Atlas material (inspector value); its mainTexture size turns pixel rects into UVs.</summary>
    public Material material;

    protected readonly List<SpriteManagerKit.Sprite> sprites = new List<SpriteManagerKit.Sprite>();

    public IList<SpriteManagerKit.Sprite> Sprites { get { return sprites.AsReadOnly(); } }

    protected virtual void Awake()
    {
    }

    /// <summary>
    /// Adds a width x height quad following <paramref name="client"/>, showing the texture pixels from
    /// (leftPixelX, bottomPixelY) of size pixelWidth x pixelHeight.
    /// </summary>
    public SpriteManagerKit.Sprite AddSprite(GameObject client, float width, float height, int leftPixelX, int bottomPixelY, int pixelWidth, int pixelHeight, bool billboarded)
    {
        var sprite = new SpriteManagerKit.Sprite
        {
            client = client,
            width = width,
            height = height,
            pixelRect = new Rect(leftPixelX, bottomPixelY, pixelWidth, pixelHeight),
            manager = this
        };
        Texture tex = material ? material.mainTexture : null;
        sprite.uv = tex && tex.width > 0 && tex.height > 0
            ? new Rect((float)leftPixelX / tex.width, (float)bottomPixelY / tex.height, (float)pixelWidth / tex.width, (float)pixelHeight / tex.height)
            : sprite.pixelRect;
        sprites.Add(sprite);
        return sprite;
    }

    /// <summary>Removes the sprite from the batch (its client is left alone).</summary>
    public void RemoveSprite(SpriteManagerKit.Sprite sprite)
    {
        if (sprite == null) return;
        sprites.Remove(sprite);
        if (sprite.manager == this) sprite.manager = null;
    }
}
