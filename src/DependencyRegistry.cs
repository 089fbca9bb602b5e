using System.Collections.Generic;

/// <summary>
/// A registry of live objects that others look up by type, instead of holding references to each
/// other. Providers add themselves while enabled and remove themselves when disabled.
/// </summary>
public static class DependencyRegistry
{
	private static List<object> registered = new List<object>();

	public static void Add(object dependency)
	{
		if (!registered.Contains(dependency))
		{
			registered.Add(dependency);
		}
	}

	public static void Remove(object dependency)
	{
		registered.Remove(dependency);
	}

	/// <summary>
	/// The first registered object that is a T (a class or an interface it implements), or null.
	/// </summary>
	public static T Find<T>() where T : class
	{
		foreach (object dependency in registered)
		{
			T found = dependency as T;
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
