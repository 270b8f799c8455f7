/// <summary>
/// Minimap tile kinds that mapCreat places, in the order of its LitterTile array.
/// </summary>
public enum LitterMapTile
{
    BossTile, NormalTile, SpecialTile
}
