/// <summary>
/// Lazily creates one shared T on the first Instance read and returns that same object on every
/// later read.
/// </summary>
public abstract class SingletonBase<T> where T : new()
{
    private static T instance = default(T);

    protected SingletonBase() { }

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
}
