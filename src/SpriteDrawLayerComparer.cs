/*
 * Orders sprites by ascending drawLayer for non-generic sorts and treats equal layers as equal;
 * the casts throw if either argument is not a Sprite.
 */
using System.Collections;
using UnityEngine;
using Sprite = SpriteManagerKit.Sprite;


public class SpriteDrawLayerComparer : IComparer
{
    private static Sprite s1;
    private static Sprite s2;

    int IComparer.Compare(System.Object a, System.Object b)
    {
        s1 = (Sprite)a;
        s2 = (Sprite)b;

        if (s1.drawLayer > s2.drawLayer)
        {
            return 1;
        }

        if (s1.drawLayer < s2.drawLayer)
        {
            return -1;
        }

        return 0;
    }
}
