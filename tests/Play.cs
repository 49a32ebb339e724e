using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the host on a fresh save folder and drives it with the same commands a person types.</summary>
static class Play
{
    public static string NewFolder() { return Path.Combine(Path.GetTempPath(), "cardgame-test-" + Path.GetRandomFileName()); }

    public static GameHost Start(string folder = null, int seed = 1)
    {
        var host = new GameHost(seed, folder ?? NewFolder());
        host.Start();
        return host;
    }

    public static GameHost Run(this GameHost host, params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.True(host.Execute(command), command);
        }
        return host;
    }
}
