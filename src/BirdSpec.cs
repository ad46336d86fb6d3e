/// <summary>
/// Collider and art sizes of one bird kind.
/// </summary>
public class BirdSpec
{
    public float offSetX;
    public float offSetY;
    public float radius;
    public float sprScale;
    public float aniScale;

    public BirdSpec(float offSetX, float offSetY, float radius, float sprScale, float aniScale)
    {
        this.offSetX = offSetX;
        this.offSetY = offSetY;
        this.radius = radius;
        this.sprScale = sprScale;
        this.aniScale = aniScale;
    }
}
