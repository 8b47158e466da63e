using UnityEngine;

/// <summary>
/// A named material that can be applied as a theme skin.
/// </summary>
public interface ISkin
{
    /// <summary>
    /// 皮肤名字
    /// </summary>
    string SkinName { get; set; }

    /// <summary>
    /// 皮肤材质球
    /// </summary>
    Material Material { get; set; }
}
