/// <summary>
/// The gold weapon's texture scroll (WeaponInstance switches it on and off): the baoxianmoGuang scroller.
/// </summary>
public class ShaderOffSet : baoxianmoGuang
{
}
