/// <summary>
/// Names two weapon bone slots, which get the default values 0 and 1.
/// </summary>
public enum WeaponBoneType
{
    WeaponBone1,
    WeaponBone2,
}
