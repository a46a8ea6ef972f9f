/// <summary>
/// 对象池物体：取出时调用Spawn，回收时调用UnSpawn
/// </summary>
public interface IControl
{
    void Spawn();
    void UnSpawn();
}
