/*
 * Holds on and off switches for the validation rules, all on by default, in one shared instance
 * reached through Instance. rulesNotification copies the switches and their display names into two
 * lists matched by position, then turns the switches that are off into a message.
 * listDisabledRules reads those lists, so it reflects the switches as they were at the latest
 * rulesNotification call.
 */
using System;
using System.Collections;
using System.Text;

namespace REMSView.Libraries;

public sealed class Rules
{
    private static readonly Object syncRoot = new object();
    public static volatile Rules instance = null;

    public static Rules Instance
    {
        get
        {
            // The first null test skips the lock once an instance exists. The second test, inside
            // the lock, stops two threads that both saw null from each building an instance.
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                        instance = new Rules();
                }
            }

            return instance;
        }
    }

    /// <summary>
    /// A new switch appears in the message only after it is added to both lists in
    /// rulesNotification, at the same position in each.
    /// </summary>
    public Boolean ageBox = true;
    public Boolean birthDateBox = true;
    public Boolean blankRecordBox = true;
    public Boolean cedBox = true;
    public Boolean commentFieldBox = true;
    public Boolean commentLineBox = true;
    public Boolean ddeCedSumBox = true;
    public Boolean edNeutronBox = true;
    public Boolean edTotalBox = true;
    public Boolean exposureTypeBox = true;
    public Boolean facilityCodeBox = true;
    public Boolean facilityTypeCodeBox = true;
    public Boolean firstLastBox = true;
    public Boolean genderBox = true;
    public Boolean idnumberBox = true;
    public Boolean idtypeBox = true;
    public Boolean maximumDoseBox = true;
    public Boolean measurementCodeBox = true;
    public Boolean monitoringRangeBox = true;
    public Boolean monitorStatusBox = true;
    public Boolean monitorYearBox = true;
    public Boolean nameFormatBox = true;
    public Boolean occupationCodeBox = true;
    public Boolean operationPhaseBox = true;
    public Boolean organizationCodeBox = true;
    public Boolean radionuclideBox = true;
    public Boolean tedMaxBox = true;
    public Boolean testTrainBox = true;
    public Boolean todBox = true;

    /// <summary>
    /// Both lists start empty, so listDisabledRules called before rulesNotification finds nothing
    /// and reports no disabled rules.
    /// </summary>
    ArrayList rulesList = new ArrayList();
    ArrayList rulesNameList = new ArrayList();

    public string rulesNotification()
    {
        // The flags are boxed into the ArrayList by value, so a switch changed after this point is
        // not seen until rulesNotification runs again.
        rulesList = new ArrayList{firstLastBox, nameFormatBox, testTrainBox, idnumberBox, genderBox,
        monitorYearBox, monitoringRangeBox, birthDateBox, ageBox, idtypeBox, organizationCodeBox,
        facilityCodeBox, facilityTypeCodeBox, operationPhaseBox, occupationCodeBox, monitorStatusBox,
        exposureTypeBox, measurementCodeBox, radionuclideBox, tedMaxBox, cedBox, ddeCedSumBox,
        edNeutronBox, edTotalBox, todBox, maximumDoseBox, commentFieldBox, commentLineBox, blankRecordBox};

        // Each name must sit at the same index as its switch above; both lists have 29 entries.
        rulesNameList = new ArrayList{"First and last name required",
        "Flag special characters in name fields", "Flag 'test' / 'train' substrings in name fields", "ID Number",
        "Gender", "Monitoring Year", "Beginning / Ending Monitoring Dates", "Birth Date", "Age", "ID Type",
        "Organization Code", "Facility Code", "Facility Type Code", "Phase of Operation",
        "Occupation Code", "Monitor Status", "Exposure Type", "Measurement Codes", "Radionuclide Codes",
        "Total Effective Dose (TED)", "CED <= TED", "TED  = total ED + total CED", "ED Neutrons only <= TED  and ED Total",
        "ED Total <= TED", "TOD = ED Total + max(CEqD)", "Other Maximum Dose Limits", "Comment fields",
        "Comment lines", "Blank records"};

        StringBuilder ruleList = new StringBuilder("");
        StringBuilder listDR = listDisabledRules();
        // For example, with genderBox and todBox off, the result is the header line, then Gender
        // and TOD = ED Total + max(CEqD) on their own lines with four spaces of indent, then two
        // more newlines.
        if (listDR.Length == 0) { ruleList.Append("All validation rules are in effect\n\n"); }
        else
        {
            ruleList.Append("Validation rules for the following are disabled by request:\n" + listDR + "\n\n");
        }
        return ruleList.ToString();
    }

    public StringBuilder listDisabledRules()
    {
        StringBuilder dRule = new StringBuilder("");
        int i;

        for (i = 0; i < rulesList.Count; i++)
        {
            if ((bool)rulesList[i] == false)
            {
                dRule.Append("    " + rulesNameList[i] + "\n");
            }
        }
        return dRule;
    }

    public Rules()
    {
    }
}
