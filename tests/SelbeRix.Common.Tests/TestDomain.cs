using System;
using System.IO;
using System.Reflection;

namespace SelbeRix.Common.Tests
{
    // Mono leaves the separator off the base directory of the AppDomain that xunit makes for the tests;
    // a program's own domain has it, and the library adds its file names to it.
    public abstract class TestDomain
    {
        static TestDomain()
        {
            // The separator is appended only when missing, so a base that already ends in one is
            // left as it is.
            if (!AppDomain.CurrentDomain.BaseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                AppDomainSetup setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppDomain.CurrentDomain);
                setup.ApplicationBase += Path.DirectorySeparatorChar;
            }
        }
    }
}
