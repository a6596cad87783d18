/*
 * A UISprite subclass that adds no behaviour of its own.
 */
using UnityEngine;

public class CloudSprite : UISprite
{
    public CloudSprite()
    {
    }

};
