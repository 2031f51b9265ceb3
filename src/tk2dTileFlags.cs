/// <summary>
/// A flag set that contains extra information about the placement of
/// sprites on the tilemap. This member is eight bits wide. 
/// 
/// <para>The appropriate transform H.M=V.Rot90 ^ (flipy ? 1 : 0) ^ (flipx ? 1 : 0) logic is encoded in the lookup arrays </para>
/// </summary>
[System.FlagsAttribute]
public enum tk2dTileFlags
{
    /// <summary>
    /// The flags use bits 24 to 26, above the lower 24 bits, so they can be combined with a value
    /// stored in those bits.
    /// </summary>
    None = 0,
    
    /// <summary>
    /// Flag determining whether the sprite is flipped in the X axis.
    /// </summary>
    FlipX = 16777216,
    
    /// <summary>
    /// Flag determining whether the sprite is flipped in the Y axis.
    /// </summary>
    FlipY = 33554432,
    
    /// <summary>
    /// Flag determining whether the sprite is rotated by 90 degrees, before flipping.
    /// </summary>
    Rot90 = 67108864,
}
