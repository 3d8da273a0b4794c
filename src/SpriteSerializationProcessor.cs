/*
 * Restores a SpriteRenderer from a sprite surrogate. The sorting order is set at once, and the
 * sprite is resolved by texture name through the decoration gateway, whose callback supplies a
 * model whose preview icon becomes the sprite. A name equal to EMPTY_SPRITE_STRING skips the
 * lookup and clears the sprite. Because the lookup is asynchronous, the sprite can be set after
 * the method returns.
 */
using System;
using Sirenix.Utilities;
using Fentaza.Dreamscapes.Environment;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class SpriteSerializationProcessor : SurrogatedSerializationProcessor<SpriteRenderer, UnitySpriteRendererSurrogate>
{
    private Fentaza.Dreamscapes.Environment.IDecorationGateway database;

    public SpriteSerializationProcessor(Fentaza.Dreamscapes.Environment.IDecorationGateway decorationGateway)
    {
        this.database = decorationGateway;
    }

    public override void ConvertFromSurrogateObject(UnitySpriteRendererSurrogate spriteSurrogate, SpriteRenderer spriteRenderer)
    {
        // The sort order does not depend on the lookup, so it is applied before any callback.
        spriteRenderer.sortingOrder = spriteSurrogate.Order;

        if (spriteSurrogate.TextureName != AreaSerializationConfig.EMPTY_SPRITE_STRING)
        {
            database.GetDecorationByFileNameAsync(spriteSurrogate.TextureName, decorModel =>
            {
                // A lookup that finds no model clears the sprite without logging here.
                if (decorModel != null)
                {
                    spriteRenderer.sprite = decorModel.PreviewIcon;
                }
                else
                {
                    spriteRenderer.sprite = null;
                }
            });
        }
        else
        {
            spriteRenderer.sprite = null;
        }
    }

    public override void DeserializeToObject(string input, SpriteRenderer spriteRenderer)
    {
        // Parses the string with the base JsonUtility provider, then follows the same steps as
        // ConvertFromSurrogateObject.
        UnitySpriteRendererSurrogate spriteSurrogate = Deserialize(input);
        spriteRenderer.sortingOrder = spriteSurrogate.Order;

        if (spriteSurrogate.TextureName != AreaSerializationConfig.EMPTY_SPRITE_STRING)
        {
            database.GetDecorationByFileNameAsync(spriteSurrogate.TextureName, decorModel =>
            {
                if (decorModel != null)
                {
                    spriteRenderer.sprite = decorModel.PreviewIcon;
                }
                else
                {
                    spriteRenderer.sprite = null;
                    // Unlike the surrogate path, this one logs the texture name when no model is
                    // found.
                    Debug.LogError("Model null = " + spriteSurrogate.TextureName);
                }
            });
        }
        else
        {
            spriteRenderer.sprite = null;
        }
    }
}
