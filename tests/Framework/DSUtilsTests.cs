/*
 * Exercises DSUtils.WaitForFile and WaitForFileAsync on a file in a fresh temporary folder, in
 * three cases: a lock released while the wait is still retrying, a lock held past every retry, and
 * a path whose folder does not exist.
 */
using System.IO;
using System.Threading.Tasks;
using JalraLia.NET.Common.Utils;
using Xunit;

namespace Tests.Framework
{
    public class DSUtilsTests
    {
        [Fact]
        public async Task WaitForFileWaitsWhileTheFileIsHeldAndGivesNullWhenItCannotOpen()
        {
            string folder = DSUtils.GetTemporaryDirectory();
            string file = Path.Combine(folder, "profile.json");
            try
            {
                var holder = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.None);
                // Drops the exclusive handle after about 150 ms, so the open below succeeds only
                // by still retrying at that point.
                _ = Task.Delay(150).ContinueWith(_ => holder.Dispose());

                using (FileStream opened = DSUtils.WaitForFile(file, FileMode.Open, FileAccess.Read, FileShare.None, 50, 20))
                    Assert.NotNull(opened);

                using (var held = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.None))
                    Assert.Null(await DSUtils.WaitForFileAsync(file, FileMode.Open, FileAccess.Read, FileShare.None, 3, 10));

                Assert.Null(DSUtils.WaitForFile(Path.Combine(folder, "missing", "x.json"), FileMode.Open, FileAccess.Read, FileShare.Read));
            }
            finally
            {
                // A recursive delete clears the file and folder even when an assertion has failed.
                Directory.Delete(folder, true);
            }
        }
    }
}
