/// <summary>
/// One instance of T, made on first use by GetInstance().
/// </summary>
public class Singleton<T> where T : class, new()
{
	private static T instance;

	public static T GetInstance()
	{
		if(instance == null)
		{
			instance = new T();
		}
		return instance;
	}
}
