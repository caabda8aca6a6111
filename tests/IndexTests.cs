/*
 * Drives the Index page in a bUnit renderer, checking the validation report in the first table
 * cell, the files Save Results writes, and the rule and document dialogs. Each test clicks nav
 * buttons and types the file and folder answers as console input. Rule choices live in the shared
 * Rules.Instance, so Dispose clears it along with the temporary folder. xUnit builds the class
 * anew for every test, so the constructor and Dispose run around each one.
 */
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using REMSView.Libraries;
using Xunit;

namespace REMSView.Tests;

public class IndexTests : IDisposable
{
    private readonly BunitContext context = new BunitContext();
    /// <summary>
    /// Per-test folder for the sample data and the saved results, deleted with its contents in
    /// Dispose.
    /// </summary>
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;
    private readonly IRenderedComponent<Pages.Index> page;

    public IndexTests()
    {
        // The app as it starts: the folder picker of Save Results takes its window.
        MauiProgram.CreateMauiApp().Services.GetRequiredService<Microsoft.Maui.Controls.Application>();
        page = context.Render<Pages.Index>();
    }

    public void Dispose()
    {
        // Clears the static behind Rules.Instance, which several tests change, so one test's rule
        // choices do not reach the next.
        Rules.instance = null!;
        context.Dispose();
        Directory.Delete(folder, true);
    }

    /// <summary>
    /// The page puts its report text in the first td element.
    /// </summary>
    private string Report => page.Find("td").TextContent;

    /// <summary>
    /// Single fails the test unless exactly one button has this text.
    /// </summary>
    private IElement Button(string text) => page.FindAll("button").Single(button => button.TextContent == text);

    /// <summary>
    /// Clicks a nav button with the console pickers' answer typed in.
    /// </summary>
    private async Task Click(string text, string answer = "")
    {
        // The pickers read one console line, so an empty answer reads as a cancel and the picker
        // returns null.
        Console.SetIn(new StringReader(answer + "\n"));
        await Button(text).ClickAsync(new MouseEventArgs());
    }

    private async Task<string> ValidateSample()
    {
        string file = Path.Combine(folder, "sample.txt");
        // Seven lines: a comment, the default record, a second record for org 2000010 with TED
        // 330, a record with unknown org 9999999 that repeats the default ID, a blank line, an
        // invalid ID with TED 999, and a line shorter than a record.
        File.WriteAllLines(file, new[]
        {
            "# sample file",
            Records.Make(),
            Records.Make("idNumber=987654321", "orgCode=2000010", "EDTotal=300", "TED=330", "TOD=350"),
            Records.Make("firstName=TEST", "monStatus=2", "orgCode=9999999"),
            "",
            Records.Make("idNumber=555", "TED=999"),
            "short record",
        });
        // Data files are often write-protected; validation only reads them.
        File.SetUnixFileMode(file, UnixFileMode.UserRead);
        await Click("Validate Data", file);
        return file;
    }

    [Fact]
    public async Task ValidateDataReportsFlaggedRecordsAndSummary()
    {
        string file = await ValidateSample();
        string report = Report;

        // Record numbers count every line, the comment included, and a flagged line's text is
        // echoed before its messages.
        Assert.Contains("# sample file\nRecord # 1\n    Warning: Comment line detected in input file.", report);
        // Record 2 passes, so nothing is printed for it.
        Assert.DoesNotContain("Record # 2\n", report);
        Assert.Contains("Record # 4\n    Error:   Found 'orgCode' = '9999999'.", report);
        Assert.Contains("    Warning: ID Number '123456789' has already appeared in this file on line 2.", report);
        Assert.Contains("Record # 5\n    Warning: Blank or empty input record.", report);
        Assert.Contains("Record # 6\n    Error:   Found 'idNumber' = '555'", report);
        Assert.Contains("short record\nRecord # 7\n    Error:   Record length is less than 393 characters.", report);
        Assert.Contains("REMSView evaluated data file: " + file, report);
        Assert.Contains("All validation rules are in effect", report);
        Assert.Contains("Total  Errors              4\nTotal  Warnings            5\n", report);
        // 1589 is the TED sum of records 2, 3, 4 and 6, the four with measurable TED.
        Assert.Contains("          TED                           1589\n", report);
        Assert.Contains("results of this report are in question", report);
        Assert.Contains("Number Records with Measurable TED               4\n", report);
        // Each of the seven records falls in exactly one row: record 4 has errors and warnings, 6
        // and 7 errors only, 1 and 5 warnings only, and 2 and 3 pass.
        Assert.Contains("Number Records with Errors and Warnings          1\n" +
                        "Number Records with Errors Only                  2\n" +
                        "Number Records with Warnings Only                2\n" +
                        "Number Records Passed                            2\n", report);
        Assert.Contains("Total Records in entire file                     7\n", report);
    }

    [Fact]
    public async Task CancelledValidationLeavesThePageAsItWas()
    {
        string before = page.Markup;

        // No answer is typed, so validation is cancelled and the markup must not change.
        await Click("Validate Data");

        Assert.Equal(before, page.Markup);
    }

    [Fact]
    public async Task SaveResultsWritesReportAndDistributions()
    {
        // Saving before any validation writes nothing.
        await Click("Save Results", folder);
        Assert.Empty(Directory.GetFiles(folder));

        await ValidateSample();
        await Click("Save Results", folder);

        Assert.EndsWith("Results Saved To: " + folder + "/\n", Report);
        Assert.Contains("Number Records Passed                            2", File.ReadAllText(Path.Combine(folder, "sample.err")));
        Assert.Contains(" Total Collective TED (mrem):                     1589", File.ReadAllText(Path.Combine(folder, "sample.dst")));
        string org = File.ReadAllText(Path.Combine(folder, "sample_2000010.dst"));
        Assert.Contains(" Organization Code:  2000010 -- Riverside Accelerator Center", org);
        Assert.Contains("        250 -   500                    1           330", org);
        // Besides the file-wide .dst and the .err report, there is one .dst per organization code
        // in the data, and ordinal order puts the underscore names after the plain ones.
        Assert.Equal(new[] { "sample.dst", "sample.err", "sample.txt", "sample_1000001.dst", "sample_2000010.dst", "sample_9999999.dst" },
            Directory.GetFiles(folder).Select(Path.GetFileName).Order(StringComparer.Ordinal));
    }

    [Fact]
    public async Task SaveResultsReportsAFailedWriteInsteadOfTheFolder()
    {
        await ValidateSample();
        // A full disk under the file-wide distribution, written after the .err file.
        File.CreateSymbolicLink(Path.Combine(folder, "sample.dst"), "/dev/full");

        // Writes through the link to /dev/full fail with no space left, and the report shows that
        // error in place of the folder.
        await Click("Save Results", folder);

        Assert.Contains("Error while saving the results: System.IO.IOException: No space left on device", Report);
        Assert.DoesNotContain("Results Saved To:", Report);
    }

    /// <summary>
    /// Follows the label's for attribute to the checkbox id, so boxes are found by their visible
    /// text.
    /// </summary>
    private IElement RuleBox(string label) =>
        page.Find("#" + page.FindAll("label").Single(element => element.TextContent == label).GetAttribute("for"));

    [Fact]
    public async Task SelectRulesSavesTheBoxesAndValidationNamesTheDisabledRules()
    {
        await Click("Select Rules");
        // Unchecking Monitoring Year also unchecks and disables the three rules that depend on it.
        await RuleBox("Monitoring Year").ChangeAsync(new ChangeEventArgs { Value = false });

        foreach (string dependent in new[] { "Beginning/Ending Monitoring Dates", "Birth Dates", "Age" })
            Assert.True(!RuleBox(dependent).HasAttribute("checked") && RuleBox(dependent).HasAttribute("disabled"));

        await RuleBox("CED <= TED").ChangeAsync(new ChangeEventArgs { Value = false });
        await Button("Save Selection").ClickAsync(new MouseEventArgs());

        Rules rules = Rules.Instance;
        Assert.Empty(page.FindAll(".modal"));
        // Only the changed boxes and their dependents are false after saving, while edTotal and
        // firstLast stay on.
        Assert.Equal((false, false, false, false, false, true, true),
            (rules.monitorYearBox, rules.monitoringRangeBox, rules.birthDateBox, rules.ageBox, rules.cedBox, rules.edTotalBox, rules.firstLastBox));
        await ValidateSample();
        // The report names each disabled rule in this order.
        Assert.Contains("disabled by request:\n    Monitoring Year\n    Beginning / Ending Monitoring Dates\n    Birth Date\n    Age\n    CED <= TED\n", Report);
    }

    [Fact]
    public async Task SetDefaultsChecksEveryRule()
    {
        // The shared rules are set before the dialog opens, and Birth Dates coming up disabled
        // shows that the dialog reads them.
        Rules.Instance.monitorYearBox = false;
        Rules.Instance.todBox = false;
        await Click("Select Rules");
        Assert.True(RuleBox("Birth Dates").HasAttribute("disabled"));

        await Button("Set Defaults").ClickAsync(new MouseEventArgs());

        var boxes = page.FindAll("input[type=checkbox]");
        // All 29 rule boxes end checked and enabled.
        Assert.Equal(29, boxes.Count);
        Assert.All(boxes, box => Assert.True(box.HasAttribute("checked") && !box.HasAttribute("disabled")));
    }

    [Fact]
    public async Task CancelClosesRulesWithoutChange()
    {
        await Click("Select Rules");
        await RuleBox("Gender").ChangeAsync(new ChangeEventArgs { Value = false });
        // Cancel drops the unchecked Gender box: the shared rules keep it on, and reopening shows
        // it checked again.
        await Button("Cancel").ClickAsync(new MouseEventArgs());

        Assert.Empty(page.FindAll(".modal"));
        Assert.True(Rules.Instance.genderBox);
        await Click("Select Rules");
        Assert.True(RuleBox("Gender").HasAttribute("checked"));
    }

    [Theory]
    [InlineData("Show Format", "<h2>Data File Format</h2>")]
    [InlineData("Help", "<h2>REMSView Help</h2>")]
    public async Task DocumentButtonOpensItsPageInADialog(string button, string heading)
    {
        // Both documents open in an extra-large modal with a backdrop, and its footer button
        // closes it.
        await Click(button);

        Assert.Contains(heading, page.Find(".modal-dialog.modal-xl .modal-body").InnerHtml);
        Assert.Single(page.FindAll(".modal-backdrop"));
        await page.Find(".modal-footer button").ClickAsync(new MouseEventArgs());
        Assert.Empty(page.FindAll(".modal"));
    }

    [Fact]
    public async Task RulesHelpOpensOverTheRulesDialog()
    {
        await Click("Select Rules");
        // The help icon opens a second modal over the rules dialog, and closing it by the button
        // after its label leaves the rules dialog open.
        await page.Find("i.fa-question-circle").ClickAsync(new MouseEventArgs());

        Assert.Equal(2, page.FindAll(".modal").Count);
        Assert.Contains("<h2>Validation Rules</h2>", page.FindAll(".modal-body")[1].InnerHtml);
        await page.Find("#rulesHelpModalLabel + .btn-close").ClickAsync(new MouseEventArgs());
        Assert.Single(page.FindAll(".modal"));
        Assert.NotNull(page.Find("#rulesModalLabel"));
    }
}
