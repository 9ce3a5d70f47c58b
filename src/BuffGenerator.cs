/// <summary>
/// Buff种类. BuffIcon.BuffTex is indexed by these values, so its textures follow this order.
/// </summary>
public class BuffGenerator
{
    public enum BuffType
    {
        Healing,
        Immune,
        Frost,
        Rampage,
        Boom,
    }
}
