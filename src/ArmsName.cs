/// <summary>
/// 武器类型，与PlayerController的编号一致
/// </summary>
public enum ArmsName
{
    /// <summary>
    /// Values run from 0 to 4 with no gaps.
    /// </summary>
    PuTong = 0,
    BoLang = 1,
    ChongFeng = 2,
    ShotGun = 3,
    GunPao = 4
}
