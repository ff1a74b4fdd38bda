/// <summary>
/// 静态单例 - 第一次读取 Instance 时构建，之后一直是同一个对象
/// (the constructors register their events, so they run exactly once, at that first read)
/// </summary>
public abstract class Singleton_Static<T> where T : new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null) instance = new T();
            return instance;
        }
    }
}
