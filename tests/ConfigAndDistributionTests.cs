/*
 * Tests the code-list configuration and the dose distribution. A packaged list in the output
 * folder is swapped for a test's content and then restored. The loaded config is checked for
 * comment handling, first-wins organization names and a fatal empty list. A distribution fed fixed
 * TED values is printed, and its bin lines are matched.
 */
using System.Collections;
using System.Text;
using REMSView.Libraries;
using Xunit;

namespace REMSView.Tests;

public class ConfigAndDistributionTests
{
    /// <summary>
    /// Runs the check with one packaged list replaced, then puts the list back.
    /// </summary>
    private static void WithList(string name, string content, Action check)
    {
        string path = Path.Combine(AppContext.BaseDirectory, name);
        string packaged = File.ReadAllText(path);
        // Overwrites the file in place, and the finally restores it even when the check throws, so
        // later tests see the packaged list.
        File.WriteAllText(path, content);
        try
        {
            check();
        }
        finally
        {
            File.WriteAllText(path, packaged);
        }
    }

    [Fact]
    public void CodeListsLoadWithoutCommentsAndFirstOrganizationNameWins()
    {
        string orgCodes = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "orgcode2.list"));
        // Appends a second name for 1000001, an indented comment and a one-word line, and none of
        // them changes the results below.
        WithList("orgcode2.list", orgCodes + "1000001 Renamed Laboratory\n  # indented comment\nshort\n", () =>
        {
            AppConfig config = Records.LoadedConfig();

            Assert.Equal("Northfield National Laboratory", config.getOrganizationMap()["1000001"]);
            Assert.Equal(new ArrayList { "1000001", "1000002", "2000010", "3000100" }, config.getOrganizationList());
            Assert.Equal(new ArrayList { "E", "G", "P" }, config.getMonStatusList());
        });
    }

    [Fact]
    public void EmptyCodeListStopsTheConfiguration()
    {
        // A list holding only a comment and a blank line counts as missing.
        WithList("monstatus2.list", "# no codes\n\n", () =>
            Assert.Equal("FATAL ERROR: Monitor Status list not found.", Assert.Throws<Exception>(Records.LoadedConfig).Message));
    }

    [Fact]
    public void DistributionBinsDosesAtRangeBoundsAndPrintsTotals()
    {
        var dist = new Distribution("1000001", Records.LoadedConfig());
        // These doses test each side of the bins: 0 is no exposure, 1 and 99 fall below 100 (sum
        // 100), and 12000 lands in the open top bin.
        foreach (int ted in new[] { 0, 1, 99, 100, 11999, 12000 })
        {
            var record = new ResultType();
            record.setTed(ted);
            dist.update(record);
        }
        var comment = new ResultType();
        comment.setCommentOrBlank(true);
        comment.setNumberWarnings(1);
        // A comment record adds its warning but no monitored person, so the total stays 6.
        dist.update(comment);

        var output = new MemoryStream();
        using (var writer = new StreamWriter(output))
            dist.printDist("in.txt", writer);
        string text = Encoding.UTF8.GetString(output.ToArray());

        Assert.Contains(" Organization Code:  1000001 -- Northfield National Laboratory", text);
        Assert.Contains(" No measurable exposure                1             0", text);
        Assert.Contains(" Measurable <   100                    2           100", text);
        Assert.Contains("        100 -   250                    1           100", text);
        Assert.Contains("      11000 - 12000                    1         11999", text);
        Assert.Contains("           >= 12000                    1         12000", text);
        Assert.Contains(" Number with Measurable TED:           5", text);
        Assert.Contains(" Total Monitored:                      6", text);
        // 1 + 99 + 100 + 11999 + 12000 = 24199, and the zero dose is monitored but not measurable.
        Assert.Contains(" Total Collective TED (mrem):                    24199", text);
        Assert.Contains("     Warnings:                         1", text);
    }
}
