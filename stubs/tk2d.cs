// Stand-in for 2D Toolkit (tk2d, the sprite renderer package): only the members that src/ and examples/Play call.
// A sprite is a name out of the collection that the scene gives it; nothing is drawn.
using System;
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;
}

public class tk2dSprite : Component
{
    public string[] collection = new string[0];
    public int spriteId;
    public Color color = new Color(1, 1, 1, 1);

    // null while spriteId names no sprite of the collection.
    public tk2dSpriteDefinition CurrentSprite
    {
        get { return spriteId >= 0 && spriteId < collection.Length ? new tk2dSpriteDefinition { name = collection[spriteId] } : null; }
    }

    public int GetSpriteIdByName(string name) { return Array.IndexOf(collection, name); }
}

public class tk2dCameraResolutionOverride
{
    public enum AutoScaleMode { None, FitWidth }
    public AutoScaleMode autoScaleMode;
}

public class tk2dCamera : Component
{
    public tk2dCameraResolutionOverride[] resolutionOverride = new tk2dCameraResolutionOverride[0];
}
