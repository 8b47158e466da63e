using UnityEngine;
/// <summary>
/// road collider: Edge(Non Active) Trigger to fire new path necessary
/// 跑道碰撞器，用于生成新跑道
/// </summary>
public class PathCollider: EdgeCollider
{
    /// <summary>
    /// path which collider belongs to
    /// the collider is used to detect ball if pass to another path
    /// 
    /// 碰撞器所属的跑道，碰撞器的目的是检测小球是否移动到了下一个跑道，为了生成更多跑道
    /// </summary>
    public IPath Path { get; set; }
}
