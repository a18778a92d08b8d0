// Stands in for string.Split(char, StringSplitOptions), which Unity's .NET Standard 2.1 profile has and
// .NET Framework 4.8 lacks; the program calls it with '_', '*' and '-'. As an extension it is taken
// only where no instance overload fits.
using System;

public static class NetStandard21StringSplit
{
    public static string[] Split(this string text, char separator, StringSplitOptions options)
    {
        return text.Split(new[] { separator }, options);
    }
}
