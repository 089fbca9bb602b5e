// Stand-in for the Crittercism crash-report plugin for Android: keeps the breadcrumbs it is given.
using System.Collections.Generic;

public static class CrittercismAndroid
{
	public static readonly List<string> breadcrumbs = new List<string>();

	public static void LeaveBreadcrumb(string breadcrumb)
	{
		breadcrumbs.Add(breadcrumb);
	}
}
