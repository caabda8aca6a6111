/*
 * Produces fixed-width test records. Make starts from field values that the validation tests
 * expect to pass and applies "name=value" overrides. It then writes each value into a
 * 532-character line at the start index the loaded configuration gives for that field name. The
 * field table is read once from a freshly loaded AppConfig, and LoadedConfig also serves the other
 * tests.
 */
using System.Collections;
using REMSView.Data;
using REMSView.Libraries;

namespace REMSView.Tests;

/// <summary>
/// Builds fixed-width records from a valid one, placing each field where the app's own field
/// definitions say it starts.
/// </summary>
public static class Records
{
    /// <summary>
    /// Last calendar year, so the default monitoring year and dates move with the clock.
    /// </summary>
    public static readonly int Year = DateTime.Today.Year - 1;

    private static readonly Hashtable fields = LoadedConfig().getFieldDefns();

    public static AppConfig LoadedConfig()
    {
        var config = new AppConfig();
        config.loadConfigurations();
        return config;
    }

    /// <summary>
    /// A record that passes every rule, with the given fields replaced ("field=value").
    /// </summary>
    public static string Make(params string[] changes)
    {
        var values = new Dictionary<string, string>
        {
            ["monYear"] = $"{Year}", ["orgCode"] = "1000001", ["facCode"] = "BLDG-12", ["facTypeCode"] = "LA",
            ["operationPhase"] = "3", ["idNumber"] = "123456789", ["idType"] = "SSN", ["firstName"] = "JANE",
            ["lastName"] = "DOE", ["birthDate"] = $"{Year - 40}0101", ["Gender"] = "F", ["occCode"] = "310",
            ["monStatus"] = "E", ["exposureType"] = "R", ["monStartDate"] = $"{Year}0101", ["monEndDate"] = $"{Year}1231",
            ["EDTotal"] = "100", ["EDTotalCode"] = "ME", ["EDNeutronCode"] = "ND", ["EqDEye"] = "120", ["EqDEyeCode"] = "ME",
            ["EqDSKWB"] = "130", ["EqDSKWBCode"] = "ME", ["EqDURCode"] = "NM", ["EqDULCode"] = "NM", ["EqDLRCode"] = "NM",
            ["EqDLLCode"] = "NM", ["CED"] = "30", ["CEDCode"] = "ES", ["CEqDThyroid"] = "50", ["TED"] = "130", ["TOD"] = "150",
            ["Comments"] = "OK",
        };
        // Only the first '=' splits name from value, so "monYear=" gives an empty value that
        // leaves the field blank. Every name must exist in the field table.
        foreach (string change in changes)
            values[change.Split('=')[0]] = change.Substring(change.IndexOf('=') + 1);

        char[] line = new string(' ', 532).ToCharArray();
        foreach (var (name, value) in values)
            value.CopyTo(0, line, ((DataField)fields[name]!).getIndex(), value.Length);
        // Trailing blanks are cut and the line is padded back to 393, so a record ends at its last
        // filled field but is never shorter than 393 characters.
        return new string(line).TrimEnd().PadRight(393);
    }
}
