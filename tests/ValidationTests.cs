/*
 * Checks DataParsingAndValidation against records built by Records.Make, reading each outcome from
 * the ResultType message text and flags. Validate gives every call a new parser with default Rules
 * unless others are passed. So only the duplicate-ID test, which reuses one parser, sees state
 * carried between lines. Expected messages are matched as substrings, so a record may carry other
 * messages as long as the named one appears.
 */
using REMSView.Libraries;
using Xunit;

namespace REMSView.Tests;

public class ValidationTests
{
    /// <summary>
    /// Loaded once for the class and shared by every parser built here.
    /// </summary>
    private static readonly AppConfig config = Records.LoadedConfig();

    private static ResultType Validate(string line, Rules? rules = null) =>
        new DataParsingAndValidation(rules ?? new Rules(), config).ParseNValidate(line);

    [Fact]
    public void ValidRecordPassesWithItsDoses()
    {
        ResultType result = Validate(Records.Make());

        Assert.Equal("", result.getMessage().ToString());
        Assert.False(result.isBadRecord());
        // The defaults give TED 130 = EDTotal 100 + CED 30, and TOD 150 = EDTotal 100 +
        // CEqDThyroid 50, the only committed equivalent dose set.
        Assert.Equal(("1000001", 130, 30, 100, 150, 50),
            (result.getOrgCode(), result.getTed(), result.getCed(), result.getEdTotal(), result.getTod(), result.getCeqdTotal()));
    }

    [Fact]
    public void LinesThatAreNoRecordAreFlaggedAndSkipped()
    {
        // Make returns at least 393 characters, so 140 more exceed the 532 maximum; cutting to 392
        // is one short of the 393 minimum.
        Assert.Contains("Error:   Record length exceeds 532 characters.", Validate(Records.Make() + new string('x', 140)).getMessage().ToString());
        Assert.Contains("Error:   Record length is less than 393 characters.", Validate(Records.Make().Substring(0, 392)).getMessage().ToString());

        ResultType blank = Validate("");
        Assert.Contains("Warning: Blank or empty input record.", blank.getMessage().ToString());
        // A blank line is both marked comment-or-blank and counted as a bad record.
        Assert.True(blank.isCommentOrBlank() && blank.isBadRecord());
        Assert.Contains("Warning: Comment line detected in input file.", Validate("# a note").getMessage().ToString());

        // With the blank and comment rules off, both lines give no message yet are still
        // recognized as comment or blank.
        var quiet = new Rules { blankRecordBox = false, commentLineBox = false };
        ResultType comment = Validate("# a note", quiet);
        Assert.Equal("", Validate("", quiet).getMessage().ToString() + comment.getMessage());
        Assert.True(comment.isCommentOrBlank());
    }

    /// <summary>
    /// Cases that set monYear=2000 also move the dates into that year's window: start
    /// 19991201–20001231, end 20000101–20010131. Since Year is last year, 2000 alone draws the
    /// "should be" warning. Age is monYear minus birth year: 2000-1910 = 90 trips the over-80
    /// warning and 2000-1990 = 10 the under-18 one. TED=140 differs from EDTotal 100 + CED 30 =
    /// 130. TOD=160 differs from EDTotal 100 + CEqD maximum 50 = 150. EqDUR=12 clashes with its
    /// default code NM.
    /// </summary>
    [Theory]
    [InlineData("monYear=1939", "Error:   Monitoring Year '1939' should have format yyyy")]
    [InlineData("monYear=20X0", "Error:   Monitoring Year '20X0' should have format yyyy")]
    [InlineData("monYear=", "Error:   Required field 'Monitoring Year' is blank.")]
    [InlineData("monYear=2000;monStartDate=20000101;monEndDate=20001231", "Warning: Monitoring Year (2000) should be")]
    [InlineData("orgCode=9999999", "Error:   Found 'orgCode' = '9999999'. Invalid code.")]
    [InlineData("orgCode=", "Error:   Required field 'orgCode' is blank.")]
    [InlineData("idNumber=12345", "Error:   Found 'idNumber' = '12345' should be exactly 9 digits long for idtype='SSN'.")]
    [InlineData("idType=OTH;idNumber=2000010-77", "Error:   Found 'idNumber' = '2000010-77' for idtype = 'OTH' which must start with the orgCode.")]
    [InlineData("idNumber=", "Error:   Required field 'idNumber' is blank.\n             Follow instructions")]
    [InlineData("idNumber=12345678\u00e9", "Error:   Found unallowed character(s) in 'idNumber'")]
    [InlineData("firstName=", "Error:   Required field 'firstName' is blank.")]
    [InlineData("lastName=D0E!", "Error:   Field 'lastName' consists of characters other than the allowed")]
    [InlineData("middleName=TRAINEE", "Warning: Found 'middleName' = 'TRAINEE' contains string TRAIN.")]
    [InlineData("firstName=Testa", "Warning: Found 'firstName' = 'Testa' contains string TEST.")]
    [InlineData("birthDate=1980-1-1", "Error:   Invalid format or bad date for BirthDate (1980-1-1).")]
    [InlineData("birthDate=99990101", "Error:   The year given in the BirthDate '99990101' is greater than the Monitoring Year.")]
    [InlineData("birthDate=18700101", "Warning: Birth year is less than 1880.")]
    [InlineData("birthDate=", "Warning: Field 'birthDate' is blank.")]
    [InlineData("monYear=2000;monStartDate=20000101;monEndDate=20001231;birthDate=19100101", "Warning: Calculated age of 90 (monYear-birthYear) is over 80 years.")]
    [InlineData("monYear=2000;monStartDate=20000101;monEndDate=20001231;birthDate=19900101", "Warning: Calculated age of 10 (monYear-birthYear) is under 18 years.")]
    [InlineData("Gender=X", "Error:   Gender = 'X'. Should be M or F")]
    [InlineData("Gender=", "Warning: Field 'Gender' is blank.\n             Should be M or F")]
    [InlineData("monStatus=2", "Warning: Found OLD Monitor Status code '2'.")]
    [InlineData("monStatus=Z", "Error:   Found invalid Monitor Status code 'Z'.")]
    [InlineData("monStatus=", "Error:   Required field 'monStatus' is blank.")]
    [InlineData("monStartDate=", "Error:   Required field 'Monitoring Start Date' is blank.")]
    [InlineData("monEndDate=2000130", "Error:   Invalid Monitoring End Date of '2000130'.")]
    [InlineData("monYear=2000;monStartDate=20000601;monEndDate=20000101", "Error:   Monitoring End Date '20000101' is before Monitoring Start Date '20000601'.")]
    [InlineData("monYear=2000;monStartDate=19991130;monEndDate=20010131", "Error:   Invalid Monitoring Start Date '19991130'. It should be between '19991201' and '20001231'.")]
    [InlineData("monYear=2000;monStartDate=19991201;monEndDate=20010201", "Error:   Invalid Monitoring End Date '20010201'. It should be between '20000101' and '20010131'.")]
    [InlineData("facTypeCode=ZZ", "Error:   Found 'facTypeCode' = 'ZZ'. Invalid code.")]
    [InlineData("facTypeCode=", "Warning: Field 'facTypeCode' is blank.")]
    [InlineData("operationPhase=9", "Error:   Found 'Phase of Operation' = '9'. Invalid code.")]
    [InlineData("occCode=123", "Error:   Found 'occCode' = '123'. Invalid code.")]
    [InlineData("exposureType=Q", "Error:   Found 'Exposure Type' = 'Q'. Invalid code.")]
    [InlineData("idType=XYZ", "Error:   Found 'ID Type' = 'XYZ'. Invalid code.")]
    [InlineData("Rad1=Xx-999", "Warning: Found 'Rad1' = 'Xx-999'. Invalid Radionuclide Code.")]
    [InlineData("facCode=BLDG\u00e9", "Error:   Facility Code field contains unallowed character(s).")]
    [InlineData("EqDUR=12", "Error:   Found 'EqDURCode' = 'NM' but associated value 'EqDUR' = '12'.")]
    [InlineData("EqDEyeCode=ZZ", "Error:   Found 'EqDEyeCode' = 'ZZ'. Invalid code.")]
    [InlineData("EqDEyeCode=", "Error:   Required field 'EqDEyeCode' is blank.")]
    [InlineData("EqDEye=-5", "Error:   Found 'EqDEye' = '-5'. It should be a non-negative integer.")]
    [InlineData("EqDEye=50001", "Warning: Found 'EqDEye' = 50001. Exceeded annual limit of 50000.")]
    [InlineData("DEFetus=501", "Warning: Found 'DEFetus' = 501. Exceeded annual limit of 500.")]
    [InlineData("EDTotal=5000;TED=5030;TOD=5050", "Warning: Found 'TED' = 5030. Exceeded annual limit of 5000.")]
    [InlineData("CED=200", "Error:   CED (200) should be less than or equal to TED (130).")]
    [InlineData("EDTotal=200", "Error:   EDTotal (200) should be less than or equal to TED (130).")]
    [InlineData("EDNeutron=150;EDNeutronCode=ME", "Error:   EDNeutron (150) should be less than or equal to TED (130).")]
    [InlineData("EDNeutron=120;EDNeutronCode=ME", "Error:   EDNeutron (120) should be less than or equal to EDTotal (100).")]
    [InlineData("TED=140", "Error:   Total TED =  140, but EDTotal + CEDTotal = 130. These values should be equal.")]
    [InlineData("TOD=160", "Error:   TOD = 160, but EDTotal + the max(CEqD) = 150.  These values should be equal.")]
    public void RecordBreakingARuleIsFlagged(string changes, string expected)
    {
        // Splitting on ';' turns a case into separate overrides for Make, applied in order, so a
        // later one for the same field wins.
        Assert.Contains(expected, Validate(Records.Make(changes.Split(';'))).getMessage().ToString());
    }

    [Fact]
    public void CommentFieldIsCheckedOnlyWhenFullyPresent()
    {
        // A 140-character comment with the unallowed character last is checked and flagged.
        // Dropping its first character leaves 139 characters with the same ending, which draws no
        // message at all.
        string comment = new string('x', 139) + "\u00e9";
        Assert.Contains("Error:   Comments field contains unallowed character(s).", Validate(Records.Make("Comments=" + comment)).getMessage().ToString());
        Assert.Equal("", Validate(Records.Make("Comments=" + comment.Substring(1))).getMessage().ToString());
    }

    [Fact]
    public void DuplicateIdNumberIsReportedAgainstItsLatestLine()
    {
        // One parser for all three lines, so it remembers earlier ID numbers and counts lines from
        // 1 by call order. Each repeat names the most recent earlier line, not the first.
        var dpv = new DataParsingAndValidation(new Rules(), config);
        dpv.ParseNValidate(Records.Make());
        string second = dpv.ParseNValidate(Records.Make()).getMessage().ToString();
        string third = dpv.ParseNValidate(Records.Make()).getMessage().ToString();

        Assert.Contains("Warning: ID Number '123456789' has already appeared in this file on line 1.", second);
        Assert.Contains("Warning: ID Number '123456789' has already appeared in this file on line 2.", third);
    }

    [Fact]
    public void DisabledRuleSkipsItsCheck()
    {
        // Both disabled checks stay silent, yet the total-TED rule still runs: EDTotal 100 + CED
        // 200 = 300 against TED 130.
        string message = Validate(Records.Make("CED=200", "monYear=1939"), new Rules { cedBox = false, monitorYearBox = false }).getMessage().ToString();

        Assert.DoesNotContain("CED (200)", message);
        Assert.DoesNotContain("Monitoring Year", message);
        Assert.Contains("Total TED =  130, but EDTotal + CEDTotal = 300.", message);
    }
}
