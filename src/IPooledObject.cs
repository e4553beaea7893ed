/// <summary>
/// Lets a pooled object reset itself each time ObjectPooler.SpawnFromPool reuses it.
/// </summary>
public interface IPooledObject
{
    void OnObjectSpawn();
}
