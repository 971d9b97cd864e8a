/// <summary>
/// 普通单例: made on the first GetInstance.
/// </summary>
public class SingletonBase<T> where T : new()
{
    private static T instance;

    public static T GetInstance()
    {
        if (instance == null)
        {
            instance = new T();
        }
        return instance;
    }
}
