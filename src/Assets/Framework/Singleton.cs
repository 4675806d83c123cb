/// <summary>
/// Creates one T when the type is initialized; T needs a public parameterless constructor.
/// </summary>
public class Singleton<T> where T : new()
{
    protected static T s_Instance = new T();

    protected Singleton()
    {
    }

    public static T Instance
    {
        get { return s_Instance; }
    }
}
