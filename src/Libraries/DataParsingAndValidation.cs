using REMSView.Data;
using REMSView.Properties;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;

namespace REMSView.Libraries
{
    /// <summary>
    /// Keep one instance per input file. numCurrentRecord and the used-ID table accumulate across
    /// calls, and per-record state lives in fields, so calls must not overlap.
    /// </summary>
    public class DataParsingAndValidation
    {
        Rules rules = new();   // which rules to use and parameters for the fields
        AppConfig ap;
        /// <summary>
        /// This counts every call, including blank, comment and rejected lines. Reported line
        /// numbers therefore match file lines when each line is passed in order.
        /// </summary>
        int numCurrentRecord;

        /// <summary>
        /// Fixed when the instance is created; a run crossing New Year keeps the old year.
        /// </summary>
        int currentYear = DateTime.Today.Year;
        ResultType currentResults;
        StringBuilder errWarns;

        /// <summary>
        /// Reloaded from AppConfig on each call. It maps field names to DataField entries holding
        /// start index, length and limits.
        /// </summary>
        private Hashtable fieldDefns = new Hashtable();
        private Dictionary<string, string> currentRecord = new Dictionary<string, string>();

        // list of current ID Numbers as key-value pairs
        private Dictionary<string, string> idnumbersUsed = new Dictionary<string, string>();

        private static int BAD_INT = -1;
        private static int DEFAULT_INT = 0;

        // constants for what to do if a field is blank
        private const int BLANK_IS_OK = 0;
        private const int BLANK_IS_WARNING = 1;
        private const int BLANK_IS_ERROR = 2;

        /// <summary>
        /// An earlier birth year only warns, while an earlier monitoring year is an error.
        /// </summary>
        private static int minBirthYear = 1880;
        private static int minMonYear = 1940;

        public DataParsingAndValidation(Rules rs, AppConfig ac)
        {
            rules = rs;
            ap = ac;
        }

        /// <summary>
        /// For the current inputLine parse it into fields according to the field lists in AppConfig.
        /// Then do a series of validations and return the final results as a ResultType class.
        /// </summary>
        /// <param name="inputLine"></param>
        /// <returns></returns>
        public ResultType ParseNValidate(string inputLine)
        {
            // Both are rebuilt per record before anything can call ErrorMsg or WarningMsg, which
            // write into them.
            errWarns = new StringBuilder("");
            currentResults = new ResultType();

            // increment this line number first so our displays start with line number 1.
            numCurrentRecord++;

            string orgCode = "";    // validateOrganizationCode field for use in validating idNumber
            int ted = DEFAULT_INT,
                ced = DEFAULT_INT,
                tod = DEFAULT_INT,
                edTotal = DEFAULT_INT,
                edNeutron = DEFAULT_INT,
                ceqdTotal = DEFAULT_INT;   // totals

            try
            {
                // get order for fields and their max min values
                fieldDefns = ap.getFieldDefns();

                // if the line is blank or starts with a #, then we don't treat it as a record.
                if (Utils.strEmpty(inputLine))
                {
                    string bmsg = "Blank or empty input record.";
                    // Do not log this as an error, since most files have ending blank record(s).
                    if (rules.blankRecordBox)
                    {
                        WarningMsg(bmsg);
                    }
                    // Blank and comment lines are flagged this way whether or not the warning box
                    // is set. They also end up marked as bad records in the catch.
                    currentResults.setCommentOrBlank(true);
                    // break out of this record
                    throw new System.ApplicationException(bmsg);
                } /* end blank record test */

                // This relies on the blank test above having thrown for empty input. Substring(0,
                // 1) on an empty string would throw and be reported as an unrecoverable format
                // error.
                if (inputLine.Substring(0, 1) == "#")
                {
                    string cmsg = "Comment line detected in input file.";
                    if (rules.commentLineBox)
                    {
                        WarningMsg(cmsg);
                    }
                    currentResults.setCommentOrBlank(true);
                    // break out of this record -- it is a comment or blank
                    throw new System.ApplicationException(cmsg);
                } /* end comment line test */


                // We have a nonblank, noncomment "line" that should be a record to validate.

                // Now test lengths if CAIRS Registry file
                if (inputLine.Length > DefaultSettings.MaxRecordLineLength)
                {
                    string lmsg = $"Record length exceeds {DefaultSettings.MaxRecordLineLength} characters.";
                    ErrorMsg(lmsg);
                    // break out of this record
                    throw new System.ApplicationException(lmsg);
                }
                // Lines of 393 to 532 characters are accepted. Fields lying beyond a shorter
                // line's end simply read as blank.
                if (inputLine.Length < DefaultSettings.MinRecordLineLength)
                {
                    string lmsg = $"Record length is less than {DefaultSettings.MinRecordLineLength} characters.";
                    ErrorMsg(lmsg);
                    // break out of this record
                    throw new System.ApplicationException(lmsg);
                }

                // At this point we know we have a valid line to parse into the fields.
                populateRecordValues(inputLine);
                // we need this validated and returned to help with other validations
                int monYear = validateMonitoringYear();

                // Now validate each of the fields depending on the Validation Rules
                orgCode = validateOrganizationCode();
                validateFacilityCode();
                validateFacilityTypeCode();
                validateOperationPhase();
                // Duplicate warnings cite this count, which includes blank and comment lines.
                validateIdnumber(numCurrentRecord);
                validateIdtype();
                validateRequiredName("firstName");
                validateNameFormat("firstName");
                checkTestTrain("firstName");
                validateNameFormat("middleName");
                checkTestTrain("middleName");
                validateRequiredName("lastName");
                validateNameFormat("lastName");
                checkTestTrain("lastName");
                validateBirthDateAndAge(monYear);
                validateGender();
                validateOccupationCode();
                validateMonitorStatus();
                validateExposureType();
                validateMonitoringDateRange(monYear);
                // validate the radionuclides, if any
                validateRadionuclide("Rad1");
                validateRadionuclide("Rad2");
                validateRadionuclide("Rad3");
                validateRadionuclide("Rad4");
                validateRadionuclide("Rad5");
                validateRadionuclide("Rad6");

                // the deep external tests
                validateMaxDoseAndMeasurementCode("EqDEye");
                validateMaxDoseAndMeasurementCode("EqDSKWB");
                validateMaxDoseAndMeasurementCode("EqDUR");
                validateMaxDoseAndMeasurementCode("EqDUL");
                validateMaxDoseAndMeasurementCode("EqDLR");
                validateMaxDoseAndMeasurementCode("EqDLL");
                // the committed doses
                int[] ceqdValues = {
                    validateMaxDoseLimit("CEqDGonads"),
                    validateMaxDoseLimit("CEqDBreasts"),
                    validateMaxDoseLimit("CEqDRedBoneMarrow"),
                    validateMaxDoseLimit("CEqDLungs"),
                    validateMaxDoseLimit("CEqDThyroid"),
                    validateMaxDoseLimit("CEqDBoneSurface"),
                    validateMaxDoseLimit("CEqDColon"),
                    validateMaxDoseLimit("CEqDStomach"),
                    validateMaxDoseLimit("CEqDBladder"),
                    validateMaxDoseLimit("CEqDLiver"),
                    validateMaxDoseLimit("CEqDEsophagus"),
                    validateMaxDoseLimit("CEqDSkin"),
                    validateMaxDoseLimit("CEqDRemainder")
                };
                // get sum of the CEqD values for later checking
                foreach (int value in ceqdValues)
                {
                    // The sum uses 0 for blank or invalid organ values. It is computed even when
                    // maximumDoseBox is off, because parsing runs regardless.
                    ceqdTotal += value;
                }

                // DEFetus is only checked against its limit; its value feeds no total.
                validateMaxDoseLimit("DEFetus");
                edTotal = validateMaxDoseAndMeasurementCode("EDTotal");    // validateMaxDoseLimit and measurement code
                edNeutron = validateMaxDoseAndMeasurementCode("EDNeutron");
                ced = validateMaxDoseAndMeasurementCode("CED");
                // don't need measurement code here, since TED is derived
                ted = validateIntegerField("TED", BLANK_IS_OK);

                // Now do the checks for all these values
                // only check TED up to annual maximum
                if (rules.tedMaxBox)
                {
                    // This also needs maximumDoseBox, since the two-argument overload returns
                    // early without it.
                    validateMaxDoseLimit("TED", ted);
                }

                // TED is the bottom line for all, so all others must be less than or equal to it.
                if (rules.cedBox)
                {
                    checkLessThanOrEqual("CED", ced, "TED", ted);
                }
                if (rules.edTotalBox)
                {
                    checkLessThanOrEqual("EDTotal", edTotal, "TED", ted);
                }
                if (rules.edNeutronBox)
                {
                    // Both checks run, so one neutron value can raise two errors.
                    checkLessThanOrEqual("EDNeutron", edNeutron, "TED", ted);
                    checkLessThanOrEqual("EDNeutron", edNeutron, "EDTotal", edTotal);
                }
                // always do this check
                validateEdCedSum(edTotal, ced, ted);

                // take sep switch for using TODBox
                if (rules.todBox)
                {
                    // this will also check the totals.
                    tod = validateTOD(ceqdValues, edTotal);
                }

                // Now check to see if there are any comments... Comments are last, when they exist.
                validateComments();
            }
            catch (System.ApplicationException)
            {
                // We should get to here on blank lines, comments, or significant errors for an individual line.
                // Those break out to this spot, so the result and accumulation
                // is skipped, since the below results are all failures
                currentResults.setBadRecord(true);
            }
            catch
            {
                // Any non-ApplicationException ends up here, for example a field key absent from
                // currentRecord. Totals computed before the throw are still copied below, and
                // fields not yet reached stay 0.
                currentResults.setBadRecord(true);
                ErrorMsg("Unrecoverable format error.  Rest of record skipped.");
            }

            // orgCode stays "" when the record stopped before the organization code was read.
            currentResults.setOrgCode(orgCode);
            currentResults.setLineNumber(numCurrentRecord);
            currentResults.setTed(ted);
            currentResults.setCed(ced);
            // tod stays 0 whenever todBox is off or the record stopped early.
            currentResults.setTod(tod);
            currentResults.setEdTotal(edTotal);
            currentResults.setEdNeutron(edNeutron);
            currentResults.setCeqdTotal(ceqdTotal);

            // final step: assign the messages
            if (errWarns.Length > 0)
            {
                currentResults.appendMessage(errWarns);
            }

            return currentResults;
        }

        private int validateMonitoringYear()
        {
            if (!rules.monitorYearBox)
            {
                // A prior-year fallback keeps the date-range and age checks working when this rule
                // is off or the field is unusable. For example, run in 2024, this gives 2023.
                return (currentYear - 1);
            }

            string monYearS = currentRecord["monYear"];
            int monYear = BAD_INT;
            string monthMessage = $"Monitoring Year '{monYearS}' should have format yyyy and be between {minMonYear } and previous year ({currentYear - 1}).";

            if (string.IsNullOrEmpty(monYearS))
            {
                displayRequiredError("Monitoring Year");
                return (currentYear - 1);
            }

            try
            {
                monYear = int.Parse(monYearS);
                // The accepted range is inclusive, from 1940 through last year; an older year in
                // range only gets the warning below.
                if (monYear < minMonYear ||
                    monYear > currentYear - 1)
                {
                    ErrorMsg(monthMessage);
                    return (currentYear - 1);
                }
            }
            catch (System.Exception)
            {
                ErrorMsg(monthMessage);
                return (currentYear - 1);
            }

            // Check and warn here if monYear is not previous year -- users will ignore messages that they must respond to -- don't block it.
            if (monYear != (currentYear - 1))
            {
                WarningMsg($"Monitoring Year ({monYear}) should be {currentYear - 1} (the year prior to current year).");
            }

            return monYear;
        }

        /// <summary>
        /// Check that the current ID Number follows the rules, using
        /// Orgs or SSN as the format below
        /// </summary>
        /// <param name="currentLineNumber"></param>
        private void validateIdnumber(int currentLineNumber)
        {
            if (!rules.idnumberBox)
            {
                return;
            }

            // the two non-privacy fields that IDNumber depends on
            var idNumberName = "idNumber";
            string currentValue = currentRecord[idNumberName];

            // idType is read raw and compared case-sensitively. Types other than SSN and OTH take
            // any printable value.
            string idType = currentRecord["idType"];
            // The raw field is used, so this prefix rule applies even when organizationCodeBox is
            // off.
            string orgCode = currentRecord["orgCode"];

            if (string.IsNullOrEmpty(currentValue))
            {
                displayRequiredError(idNumberName);
                AppendMsg("Follow instructions in DOE M 231.1-1 Appendix G if the individual does not have an ID Number.");
                return;
            }

            // Always see if the ID number in the recordset id duplicated
            // GetValueOrDefault does not remove existing value, so we have to get the value and remove it after
            string iValue = null;
            if (idnumbersUsed.ContainsKey(currentValue))
            {
                iValue = idnumbersUsed[currentValue];
            }
            if (!string.IsNullOrEmpty(iValue))
            {
                // only issue the warning, but we need to remove the old id and re-add to the dictionary
                WarningMsg($"ID Number '{currentValue}' has already appeared in this file on line {iValue}.");
            }

            // So, removeand re-add for both cases of duplicate or new ID.
            idnumbersUsed.Remove(currentValue);
            // Removing and then re-adding keeps the entry pointing at the latest line, not the
            // first. For an ID on lines 3, 7 and 12, line 12 is reported against line 7. The ID is
            // recorded before the character and format checks, so malformed IDs are still tracked
            // for duplicates.
            idnumbersUsed.Add(currentValue, currentLineNumber.ToString());

            // Make sure idNumber only has allowed characters
            if (!Utils.checkPrintableAsciiCharacters(currentValue))
            {
                ErrorMsg($"Found unallowed character(s) in '{idNumberName}' = '{currentValue}'.");
                return;
            }

            // for ssn
            if (idType.Equals("SSN"))
            {
                // With the length fixed at 9, the unanchored pattern must cover the whole value,
                // so only nine digits pass.
                if ((currentValue.Length != 9) ||
                    (!System.Text.RegularExpressions.Regex.IsMatch(currentValue, @"[0-9]{9}")))
                {
                    ErrorMsg($"Found '{idNumberName}' = '{currentValue}' should be exactly 9 digits long for idtype='SSN'.");
                    return;
                }
            }
            else if (idType.Equals("OTH"))
            {
                // basically, check if orgCode is the first four characters
                if (!currentValue.StartsWith(orgCode))
                {
                    ErrorMsg($"Found '{idNumberName}' = '{currentValue}' for idtype = '{idType}' which must start with the orgCode.");
                }
            }
            // don't do else anything -- basically rest of the ids can be anything.
        }

        private void checkTestTrain(string fieldName)
        {
            if (!rules.testTrainBox)
            {
                return;
            }

            string TEST = "TEST";
            string TRAIN = "TRAIN";
            int testi = BAD_INT, traini = BAD_INT;
            string currentValue = currentRecord[fieldName];

            var msg = $"Found '{fieldName}' = '{currentValue}' contains string ";

            try
            {
                // Check for string "Test" in the input -- report it as a warning
                // find() does literal case-sensitive string search -- 
                // not ignore case or accept instances of what we want...
                // from https://stackoverflow.com/questions/6514509/string-contain-method-does-implement-ignore-cases
                testi = currentValue.ToUpperInvariant().IndexOf(TEST);
                traini = currentValue.ToUpperInvariant().IndexOf(TRAIN);
            }
            catch (System.Exception) { }

            if (testi >= 0)
            {
                WarningMsg($"{msg}{TEST}.");
            }
            if (traini >= 0)
            {
                WarningMsg($"{msg}{TRAIN}.");
            }
        }

        /// <summary>
        /// For required name fields, see if it is present...
        /// </summary>
        /// <param name="fieldName"></param>
        private void validateRequiredName(string fieldName)
        {
            // only do if rule is set
            if (!rules.firstLastBox)
            {
                return;
            }
            if (string.IsNullOrEmpty(currentRecord[fieldName]))
            {
                displayRequiredError(fieldName);
            }
        }

        /// <summary>
        /// See if Alphanumeric, hyphen, period, single-quote or blank characters
        /// </summary>
        /// <param name="fieldName"></param>
        private void validateNameFormat(string fieldName)
        {
            // only do if rule is set
            if (!rules.nameFormatBox)
            {
                return;
            }

            // this regex mirrors the DB set of rules -- matches the dbo.CheckAlphaNumeric function
            string currentValue = currentRecord[fieldName];
            // The anchors force every character to match, and * lets a blank value pass. Blank
            // names are handled by validateRequiredName. Only ASCII letters are allowed, so
            // accented letters fail.
            string fRegex = "^([a-zA-Z]|[0-9]| |-|\\.|')*$";
            if (!System.Text.RegularExpressions.Regex.IsMatch(currentValue, fRegex))
            {
                string errorString = $"Field '{fieldName}' consists of characters other than the "
                                           + "allowed alphanumeric, hyphen, period, single-quote or blank characters.";
                ErrorMsg(errorString);
            }
        }

        private void validateBirthDateAndAge(int monYear)
        {
            if (!rules.birthDateBox)
            {
                return;
            }

            // Each better match the yyyyMMdd scheme and contain a valid date and year...
            string bdate = "birthDate";
            string currentValue = currentRecord[bdate];

            if (string.IsNullOrEmpty(currentValue))
            {
                displayNoValueWarning(bdate);
                return;
            }

            var year = 0;
            DateOnly t = new DateOnly();
            //  try to make t = the date time from the currentValue string
            try
            {
                // yyyyMMdd is rebuilt as yyyy-MM-dd, e.g. "19850314" becomes "1985-03-14". Values
                // shorter than 6 characters make Substring throw, and extra trailing characters
                // make Parse fail. Both land in the catch as a format error.
                t = DateOnly.Parse(currentValue.Substring(0, 4) + "-" + currentValue.Substring(4, 2) + "-" + currentValue.Substring(6));
                year = t.Year;
                // A birth year equal to the monitoring year passes here and then gives age 0,
                // which draws the under-18 warning.
                if (year > monYear)
                {
                    ErrorMsg($"The year given in the BirthDate '{currentValue}' is greater than the Monitoring Year.");
                    return;
                }
            }
            catch (System.Exception)
            {
                ErrorMsg($"Invalid format or bad date for BirthDate ({currentValue}). The correct format is 'yyyyMMdd'.");
                return;
            }

            // A very old birth year warns and skips the age check.
            if (year < minBirthYear)
            {
                WarningMsg($"Birth year is less than {minBirthYear}. Please verify Birth Date '{currentValue}'.");
                return;
            }

            // Throws warning if age over 80
            validateAge(year, monYear);
        }

        private void validateAge(int birthYear, int monYear)
        {
            if (!rules.ageBox)
            {
                return;
            }

            int maxAge = 80, minAge = 18;

            // should be at least 18.
            int age = monYear - birthYear;
            // Age ignores month and day, so it can be one year high. For example, born 1990 with
            // monYear 2023 gives 33. Ages 18 through 80 draw no warning.
            if (age > maxAge)
            {
                WarningMsg($"Calculated age of {age} (monYear-birthYear) is over {maxAge} years. ");
                return;
            }

            if (age < minAge)
            {
                WarningMsg($"Calculated age of {age} (monYear-birthYear) is under {minAge} years. Minors are subject to different dosage limits.");
                return;
            }
        }

        private void validateGender()
        {
            if (!rules.genderBox)
            {
                return;
            }

            string currentValue = currentRecord["Gender"];
            string shouldString = "Should be M or F, or U if information is unavailable.";

            if (string.IsNullOrEmpty(currentValue))
            {
                displayNoValueWarning("Gender");
                AppendMsg(shouldString);
                return;
            }

            // Nothing is checked if not in list of M, F, U
            if (!(currentValue.ToUpperInvariant().Equals("M")
                  || currentValue.ToUpperInvariant().Equals("F")
                  || currentValue.ToUpperInvariant().Equals("U")))
            {
                ErrorMsg($"Gender = '{currentValue}'. {shouldString}");
            }
        }

        /// <summary>
        /// Validate monitoring date range if all values are parseable.
        /// </summary>
        /// <param name="monYear"></param>
        private void validateMonitoringDateRange(int monYear)
        {
            if (!rules.monitoringRangeBox)
            {
                return;
            }

            string dateFormat = "The correct format is 'yyyyMMdd'.";
            string startS = currentRecord["monStartDate"],
                    endS = currentRecord["monEndDate"];
            if (string.IsNullOrEmpty(startS))
            {
                displayRequiredError("Monitoring Start Date");
                return;
            }
            if (string.IsNullOrEmpty(endS))
            {
                displayRequiredError("Monitoring End Date");
                return;
            }

            // define range on dates
            var validStart = new DateOnly(monYear, 1, 1);
            var validEnd = new DateOnly(monYear, 12, 31);
            // Start may begin on Dec 1 of the prior year, and end may run to Jan 31 of the next
            // year. For monYear 2022, start must fall in 20211201..20221231 and end in
            // 20220101..20230131.
            var validMonMonth = new DateOnly(monYear - 1, 12, 1);
            var validMonMonthE = new DateOnly(monYear + 1, 1, 31);
            DateOnly startD = new();
            DateOnly endD = new();

            try
            {
                startD = DateOnly.Parse(startS.Substring(0, 4) + "-" + startS.Substring(4, 2) + "-" + startS.Substring(6));
            }
            catch (System.Exception)
            {
                ErrorMsg($"Invalid Monitoring Start Date of '{startS}'. {dateFormat}");
                return;
            }

            // check format of end date
            try
            {

                endD = DateOnly.Parse(endS.Substring(0, 4) + "-" + endS.Substring(4, 2) + "-" + endS.Substring(6));
            }
            catch (System.Exception)
            {
                ErrorMsg($"Invalid Monitoring End Date of '{endS}'. {dateFormat}");
                return;
            }
            // Check the monitoringStartDate is lessthan the monitoringEndDate
            if (endD.CompareTo(startD) < 0)
            {
                ErrorMsg($"Monitoring End Date '{endS}' is before Monitoring Start Date '{startS}'.");
            }


            // This runs even after the ordering error above, so one record can collect up to three
            // date errors.
            if (startD.CompareTo(validMonMonth) < 0 ||
                startD.CompareTo(validEnd) > 0)
            {
                ErrorMsg($"Invalid Monitoring Start Date '{startS}'. It should be between '{validMonMonth.ToString("yyyyMMdd")}' and '{validEnd.ToString("yyyyMMdd")}'.");
            }
            // allow end date to be into early part of next year: Jan 31 -- that still belongs to this one...
            if (endD.CompareTo(validStart) < 0 ||
                endD.CompareTo(validMonMonthE) > 0)
            {
                ErrorMsg($"Invalid Monitoring End Date '{endS}'. It should be between '{validStart.ToString("yyyyMMdd")}' and '{validMonMonthE.ToString("yyyyMMdd")}'.");
            }
        }


        private void validateMonitorStatus()
        {
            // return if monitorstatus validation is not checked.
            if (!rules.monitorStatusBox)
            {
                return;
            }

            string monStatus = "monStatus";
            string currentValue = currentRecord[monStatus];
            string shouldString = "Should use Monitor Status codes E, G, or P as listed in DOE M 231.1-1.";

            if (string.IsNullOrEmpty(currentValue))
            {
                displayRequiredError(monStatus);
                return;
            }

            if (!ap.getMonStatusList().Contains(currentValue))
            {
                // The current list is checked first; an old code only warns.
                if (ap.getOldMonStatusList().Contains(currentValue))
                {
                    WarningMsg($"Found OLD Monitor Status code '{currentValue}'. {shouldString}");
                    return;
                }
                ErrorMsg($"Found invalid Monitor Status code '{currentValue}'. {shouldString}");
            }
        }

        private void validateFacilityCode()
        {
            var fieldName = "facCode";
            // only test it if the box is checked
            if (!rules.facilityCodeBox)
            {
                return;
            }
            // see if all lead to nonblank...
            if (!Utils.checkPrintableAsciiCharacters(currentRecord[fieldName]))
            {
                ErrorMsg("Facility Code field contains unallowed character(s).");
            }
        }

        private void validateComments()
        {
            var fieldName = "Comments";
            // only test it if the box is checked
            if (!rules.commentFieldBox)
            {
                return;
            }
            // see if all lead to nonblank...
            if (!Utils.checkPrintableAsciiCharacters(currentRecord[fieldName]))
            {
                ErrorMsg("Comments field contains unallowed character(s).");
            }
        }

        private void validateFacilityTypeCode()
        {
            if (!rules.facilityTypeCodeBox)
            {
                return;
            }
            string typeCode = "facTypeCode";
            var currentValue = currentRecord[typeCode];
            if (string.IsNullOrEmpty(currentValue))
            {
                displayNoValueWarning(typeCode);
                return;
            }

            // if not in list, it's an error
            if (!ap.getFactypeList().Contains(currentValue))
            {
                ErrorMsg($"Found '{typeCode}' = '{currentValue}'. Invalid code.");
            }
        }

        private void validateOccupationCode()
        {
            if (!rules.occupationCodeBox)
            {
                return;
            }
            string occName = "occCode";
            var currentValue = currentRecord[occName];
            if (string.IsNullOrEmpty(currentValue))
            {
                displayNoValueWarning(occName);
                return;
            }

            // if not in list, it's an error
            if (!ap.getOccupationList().Contains(currentValue))
            {
                ErrorMsg($"Found '{occName}' = '{currentValue}'. Invalid code.");
            }
        }

        /// <summary>
        /// Read orgcode, validate it's not null. If code checking box is checked,
        /// check against list.
        /// </summary>
        /// <returns></returns>
        private string validateOrganizationCode()
        {
            var fieldName = "orgCode";
            var ocValue = currentRecord[fieldName];
            // The code is returned even when checking is off, so results still carry it.
            if (!rules.organizationCodeBox)
            {
                return ocValue;
            }

            if (string.IsNullOrEmpty(ocValue))
            {
                displayRequiredError(fieldName);
            }
            else if (!ap.getOrganizationList().Contains(ocValue))
            {
                ErrorMsg($"Found '{fieldName}' = '{ocValue}'. Invalid code. Visit http://www.hss.energy.gov/csa/analysis/cairs/wnew/OrgsNonSecure102209.pdf for correct organization code.");
            }

            return ocValue;
        }

        private void validateExposureType()
        {
            if (!rules.exposureTypeBox)
            {
                return;
            }
            string OccExposureType = "exposureType";
            var currentValue = currentRecord[OccExposureType];
            if (string.IsNullOrEmpty(currentValue))
            {
                displayRequiredError(OccExposureType);
                return;
            }

            // if not in list, it's an error
            if (!ap.getExposureTypeList().Contains(currentValue))
            {
                ErrorMsg($"Found 'Exposure Type' = '{currentValue}'. Invalid code. ");
            }
        }

        private void validateMeasurementCode(string doseName, int intDoseValue)
        {
            // if not checking measurement codes
            if (!rules.measurementCodeBox)
            {
                return;
            }

            var doseMeas = currentRecord[doseName];
            var measName = doseName + "Code";
            var cvalue = currentRecord[measName];
            if (string.IsNullOrEmpty(cvalue))
            {
                displayRequiredError(measName);
            }
            else if (!ap.getMeasurementList().Contains(cvalue))
            {
                ErrorMsg($"Found '{measName}' = '{cvalue}'. Invalid code. ");
            }

            // The dose here is already an int: blank, unparseable and negative text all arrive as
            // 0. So only a parsed positive value draws this error. For example, NM with "12"
            // errors, while NM with "abc" gets only the parse error.
            if (cvalue.Equals("NM") || cvalue.Equals("ND"))
            {
                if (!string.IsNullOrEmpty(doseMeas) && intDoseValue != 0)
                {
                    ErrorMsg($"Found '{measName}' = '{cvalue}' but associated value '{doseName}' = '{doseMeas}'.  It should be blank or 0.");
                }
            }
        }

        private void validateOperationPhase()   // should be from 1-8 as characters
        {
            if (!rules.operationPhaseBox)
            {
                return;
            }
            string opname = "operationPhase";
            var currentValue = currentRecord[opname];
            if (string.IsNullOrEmpty(currentValue))
            {
                displayNoValueWarning(opname);
                return;
            }

            // if not in list, it's an error
            if (!ap.getOperationPhaseList().Contains(currentValue))
            {
                ErrorMsg($"Found 'Phase of Operation' = '{currentValue}'. Invalid code.");
            }
        }

        private void validateIdtype()
        {
            if (!rules.idtypeBox)
            {
                return;
            }
            var idTypeName = "idType";
            var currentValue = currentRecord[idTypeName];
            if (string.IsNullOrEmpty(currentValue))
            {
                displayRequiredError(idTypeName);
                return;
            }
            // if not in list, it's an error
            if (!ap.getIdtypeList().Contains(currentValue))
            {
                ErrorMsg($"Found 'ID Type' = '{currentValue}'. Invalid code.");
            }
        }

        private void validateRadionuclide(string fieldName)
        {
            if (!rules.radionuclideBox)
            {
                return;
            }
            string currentValue = currentRecord[fieldName];

            // this is optional, so test only if it has a value
            if (string.IsNullOrEmpty(currentValue))
            {
                return;
            }
            // The field is optional, and an unknown code is only a warning.
            if (!ap.getRadionuclideList().Contains(currentValue))
            {
                // it's just a warning
                WarningMsg($"Found '{fieldName}' = '{currentValue}'. Invalid Radionuclide Code.");
            }
        }


        private void validateEdCedSum(int edTotal, int ced, int ted)
        {
            if (!rules.ddeCedSumBox)
            {
                return;
            }

            // validate ted - cedtotal - edtotal == 0
            int ScedTotal = edTotal + ced;
            // For example, EDTotal 100 and CED 30 require TED 130. Blank or invalid values already
            // count as 0 here.
            if (ScedTotal != ted)
            {
                // error.
                ErrorMsg($"Total TED =  {ted}, but EDTotal + CEDTotal = {ScedTotal}. These values should be equal.");
            }
        }

        // These functions test the values of the individual amounts against
        // the max allowable doses and output results...

        // For Annual limit on the individual record field
        private bool validateMinLimit(string fieldName, int intFieldValue)
        {
            // get the fieldDefns for the limits
            DataField thefield = (DataField)fieldDefns[fieldName];

            // return false if min is set and the field value is below the min
            if (thefield.isMinSet() &&
                thefield.isRequired() &&
                ((intFieldValue <= thefield.getMinValue())))
            {
                // The warning needs both a minimum and the required flag. The boundary is
                // inclusive, so a value equal to the minimum warns.
                WarningMsg("Found '" + fieldName + "' = " + intFieldValue.ToString() +
                        "It should not be less than or equal to " + thefield.getMinValue().ToString() + ".\n");
                return false;
            }

            return true;
        }

        // For Annual limit on the individual record field
        private void validateMaxDoseLimit(string fieldName, int intFieldValue)
        {
            // if the DoseLimit checkbox is not checked, return now.
            if (!rules.maximumDoseBox)
            {
                return;
            }

            // get the fieldDefns for the limits
            DataField thefield = (DataField)fieldDefns[fieldName];

            // The limit is exclusive: a value equal to the maximum passes. A field name missing
            // from fieldDefns gives a null cast, and the call then throws, ending the record
            // through the general catch.
            if (thefield.isMaxSet() && (intFieldValue > thefield.getMaxValue()))
            {
                WarningMsg("Found '" + fieldName + "' = " + intFieldValue.ToString() +
                              ". Exceeded annual limit of " + thefield.getMaxValue().ToString() + ".");
            }
        }

        // For E-toed, CEqD, TED and TOD
        private int validateMaxDoseLimit(string fieldName)
        {
            int intFieldValue = validateIntegerField
                                        (fieldName,
                                         BLANK_IS_OK);
            validateMaxDoseLimit(fieldName, intFieldValue);
            return intFieldValue;
        }

        // For the deep external doses...
        private int validateMaxDoseAndMeasurementCode(string doseName)
        {
            int value = validateIntegerField(doseName, BLANK_IS_OK);
            validateMaxDoseLimit(doseName, value);
            validateMeasurementCode(doseName, value);
            return value;
        }

        // Checking method for each of the integer fields.
        private int validateIntegerField(string fieldName, int msgTypeForBlank)
        {
            string currentValue = currentRecord[fieldName];
            string blankMessage = $"Field '{fieldName}' is blank. ";

            var intFieldValue = DEFAULT_INT;
            if (string.IsNullOrEmpty(currentValue))
            {
                // error it as wanted.
                switch (msgTypeForBlank)
                {
                    case BLANK_IS_WARNING:
                        WarningMsg(blankMessage);  // issue warning
                        break;
                    case BLANK_IS_ERROR:
                        ErrorMsg(blankMessage);
                        break;
                    // This also covers BLANK_IS_OK, which is 0, so blank doses become 0 with no
                    // message.
                    default:
                        break;
                }
                // No matter what, if there is no value there, we do
                // not want to try to put it into produce a valid integer...
                return DEFAULT_INT;
            }
            //  else the field has a value, so test it to see if it is an int
            string detailMessage = $"Found '{fieldName}' = '{currentValue}'. It should be a non-negative integer.";
            try
            {
                // int.Parse throws OverflowException for values beyond int.MaxValue. That lands in
                // the catch, so the field is reported and counted as 0.
                intFieldValue = int.Parse(currentValue);

                // Zero is accepted; only negatives are rejected.
                if (intFieldValue < 0)//min set is default 0
                {
                    ErrorMsg(detailMessage);
                    intFieldValue = DEFAULT_INT;
                }
            }
            catch (System.Exception)
            {
                ErrorMsg(detailMessage);
                intFieldValue = DEFAULT_INT;
            }
            // either it is a good int or we have assigned it the DEFAULT (0) value.
            return intFieldValue;
        }

        /// <summary>
        /// Do all the field extracting, message output or max dose processing on the Total Occupational Dose. We process both
        /// the max value and the error seperately. Then we return the processed value.
        /// </summary>
        /// <param name="ceqdValues"></param>
        /// <param name="edTotal"></param>
        /// <returns></returns>
        private int validateTOD(int[] ceqdValues, int edTotal)
        {
            int tod = validateMaxDoseLimit("TOD");

            // test tod == edtotal + max of CEqD values (the satisfying case)
            int cedTotal = ceqdValues.Max();
            // TOD must equal EDTotal plus the single largest organ CEqD, not their sum. For
            // example, EDTotal 100 with organ values 20, 50 and 5 requires TOD = 150. ceqdValues
            // always holds 13 entries, so Max() never sees an empty array.
            if (tod != (edTotal + cedTotal))
            {
                // error.
                ErrorMsg($"TOD = {tod}, but EDTotal + the max(CEqD) = {(edTotal + cedTotal)}.  These values should be equal.");
            }
            // always assign this to the return record
            return tod;
        }

        // put this into the code so we have room for more
        private void checkLessThanOrEqual(string fieldName, int fieldValue, string limitName, int limitValue)
        {
            // Equal values pass; only a strictly larger value errors.
            if (fieldValue > limitValue)
            {
                ErrorMsg($"{fieldName} ({fieldValue}) should be less than or equal to {limitName} ({limitValue}).");
            }
        }

        /// <summary>
        /// Extract a single value from the input record and return it.
        /// </summary>
        /// <param name="inputLine"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        private string getSingleValue(string inputLine, string fieldName)
        {
            // Returns the trimmed text of one fixed-width field, or "" when the field is missing
            // from the line.
            string thevalue = "";
            // Get the datafield to get the fieldLength and buildindex.
            DataField thefield = (DataField)fieldDefns[fieldName];
            // A field that runs past the end of the line becomes "" rather than throwing. That way
            // every defined key exists even for a 393-character line, and a partly present field
            // is dropped entirely.
            int startIndex = thefield.getIndex();
            int fieldLength = thefield.getFieldLength();
            // If Comment fields are truncated, we do not try to capture a longer string from file.
            if ((startIndex > inputLine.Length) ||
                 ((startIndex + fieldLength) > inputLine.Length))
            {
                thevalue = "";
            }
            else
            {
                thevalue = inputLine.Substring(startIndex, fieldLength);
            }

            if (thevalue != null)
            {
                // Stored values are never null and are always trimmed, so validators can call
                // Equals and Contains directly.
                thevalue = thevalue.Trim();
            }
            // if now 0-length, make it "" for readability
            if (thevalue != null && thevalue.Length <= 0)
            {
                thevalue = "";
            }
            return thevalue;
        }

        /// <summary>
        /// Put the entire inputline into the fields expressed in the datafields
        /// </summary>
        /// <param name="inputLine"></param>
        /// <returns></returns>
        private bool populateRecordValues(string inputLine)
        {
            currentRecord.Clear();
            // Hashtable key order is not defined, which does not matter because each field is cut
            // from its own start index. The Clear above is needed: without it, Add would throw
            // ArgumentException on the second record.
            foreach (string singleField in fieldDefns.Keys)
            {
                string singleValue = getSingleValue(inputLine, singleField);
                currentRecord.Add(singleField, singleValue);
            }
            return true;
        }

        // Collect error and warning messages, and count the types totals
        private void ErrorMsg(string sError)
        {
            // flag that there was an error & count it
            errWarns.Append("    Error:   " + sError + "\n");
            // The "    Error:   " and "    Warning: " prefixes are both 13 characters. AppendMsg
            // indents by 13 spaces so continuation text lines up under them.
            currentResults.incNumberErrors();
        }

        // Collect error and warning messages, and count the types totals
        private void WarningMsg(string sWarning)
        {
            // flag that there was a warning & count it
            errWarns.Append("    Warning: " + sWarning + "\n");
            currentResults.incNumberWarnings();
        }

        // Display secondary info
        private void AppendMsg(string sMsg)
        {
            errWarns.Append("             " + sMsg + "\n");
        }

        private void displayNoValueWarning(string fieldName)
        {
            WarningMsg($"Field '{fieldName}' is blank.");
        }

        private void displayRequiredError(string fieldName)
        {
            ErrorMsg($"Required field '{fieldName}' is blank.");
        }
    }
}
