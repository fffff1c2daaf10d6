// Stand-in for the PreciseLocale plug-in: the region of this machine's locale (LC_ALL, else LANG), so that
// zh_CN.UTF-8 gives "CN" and a locale with no region gives "".
using System;

public static class PreciseLocale
{
	public static string GetRegion()
	{
		string locale = Environment.GetEnvironmentVariable("LC_ALL");
		if (string.IsNullOrEmpty(locale))
			locale = Environment.GetEnvironmentVariable("LANG") ?? "";
		int start = locale.IndexOf('_') + 1;
		if (start == 0)
			return "";
		int end = locale.IndexOfAny(new[] { '.', '@' }, start);
		return end < 0 ? locale.Substring(start) : locale.Substring(start, end - start);
	}
}
