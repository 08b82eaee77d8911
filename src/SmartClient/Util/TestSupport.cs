/*
 * Reads three test switches once, the first time the class is used; each flag is true only when
 * some line of the file equals its keyword exactly, with no trimming or case folding.
 */
using System.IO;
using System.Linq;


namespace Talrotro.SmartClient.Util
{
    /// <summary>
    /// Test switches read once from "ixtelio.dat" in the working directory, each switch being an
    /// exact whole-line match.
    /// </summary>
    public class TestSupport
    {
        static TestSupport()
        {
            try
            {
                // The path is relative to the working directory; if the file is missing or cannot
                // be read, the empty catch leaves every flag false.
                var testingKeywords = File.ReadAllLines("ixtelio.dat");
                IsTestingNoRunnableVersion = testingKeywords.Where(l => l == "TESTING_NO_RUNNABLE_VERSION").Any();
                IsTestingBeginRequestApplicationException =
                    testingKeywords.Where(l => l == "TESTING_BEGIN_REQUEST_APPLICATION_EXCEPTION").Any();
                IsTestingApplicationStartupException =
                    testingKeywords.Where(l => l == "TESTING_APPLICATION_STARTUP_EXCEPTION").Any();
            }
            catch
            {
            }
        }

        public static bool IsTestingNoRunnableVersion { get; private set; }
        public static bool IsTestingBeginRequestApplicationException { get; private set; }
        public static bool IsTestingApplicationStartupException { get; private set; }
    }
}
