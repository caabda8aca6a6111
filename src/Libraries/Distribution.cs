using System;
using System.IO;

namespace REMSView.Libraries;

/// <summary>
/// Dose-range distribution for one organization code, or for the whole file when the code is empty.
/// Element 0 holds non-measurable doses, elements 1 to 17 the ranges in maxRangeValue.
/// </summary>
public class Distribution {
    private String orgCode = "";
    private String orgCodeDesc = "";
    /// <summary>
    /// Lower bounds of the measurable ranges. A TED at or above maxRangeValue[z] lands in element z
    /// + 1, so 17 bounds need 18 elements.
    /// </summary>
    private static int[] maxRangeValue = new int[] { 0, 100, 250, 500, 750, 1000, 2000,
            3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 11000, 12000 };

    /// <summary>
    /// Must stay one longer than maxRangeValue, or the top range indexes past the end.
    /// </summary>
    private Element[] elements = new Element[18];

    private int nMeasTed;
    private int nMonitored;
    private int totalTED;
    private int totalCEqD;
    private int totalCED;
    private int nRecords;
    private int nErrors;
    private int nWarnings;
    private int nUptake;

    private AppConfig ap;

    public Distribution(string orgCode, AppConfig ac)
    {
        ap = ac;
        this.orgCode = orgCode;
        // An empty code is the file-wide summary, and an unknown code simply leaves the
        // description empty.
        if (!string.IsNullOrEmpty(orgCode) && ap.getOrganizationMap().ContainsKey(orgCode))
            orgCodeDesc = ap.getOrganizationMap()[orgCode];

        for (int l = 0; l < elements.Length; l++)
        {
            // A new array holds only null references, so every
            // element has to be created explicitly.
            elements[l] = new Element();
        }
    }

    /**
     * Print out a line of output in the distribution summary file
     * 
     * @param index
     * @return String output for the specified element of file
     *         summary
     */
    private String printElement(int index)
    {
        // Count and TED are each right-justified to 10 characters, so the columns line up under
        // the report header.
        return Utils.rightJust(elements[index].getCount()) + "    "
                + Utils.rightJust(elements[index].getTed());
    }

    /**
     * Update the distribution values.
     * 
     * @param rtObj
     *            the record to be processed.
     * @return
     */
    public Boolean update(ResultType rtObj)
    {
        int ted = rtObj.getTed();
        int index = 0;
        // Comment and blank records are not binned or counted as monitored, but their totals and
        // error counts below are still added.
        if(!rtObj.isCommentOrBlank())
        {
            // Zero or negative TED goes to the "No measurable exposure" bin.
            if (ted <= 0)
                index = 0;
            else
            {
                // Scans from the highest bound down, so the first match is the largest bound not
                // above ted. Example: ted 300 first meets 250 at z = 2, giving index 3, the
                // 250-500 row. Since bound 0 is always met for ted > 0, index is at least 1.
                for (int z = maxRangeValue.Length - 1; z >= 0; z--)
                {
                    if (ted >= maxRangeValue[z])
                    {
                        index = z + 1;
                        break;
                    }
                }
            }

            elements[index].incCount();
            elements[index].addTed(ted);

            // Only bins above 0 count as measurable.
            if ((index) > 0)
                nMeasTed++;

            nMonitored++;
        }
        totalTED += ted;
        totalCED += rtObj.getCed();
        totalCEqD += rtObj.getCeqdTotal();
        nRecords += rtObj.getNumberRecords();
        nErrors += rtObj.getNumberErrors();
        nWarnings += rtObj.getNumberWarnings();

        if (rtObj.getCed() > 0)
            nUptake++;

        return true;
    }

    public void printOut(String inputfilename, String saveDirectory, String inputfile_basename)
    {
        String fileName = null;

        // The file-wide summary uses the bare base name, and per-organization files add "_" plus
        // the code. saveDirectory is concatenated as given, so it must already end in a separator.
        if (string.IsNullOrEmpty(orgCode))
            fileName = saveDirectory + inputfile_basename + ".dst";
        else
            fileName = saveDirectory + inputfile_basename + "_" + orgCode + ".dst";
        // An IOException while writing goes on to the caller, so a failed report is not taken
        // for a saved one.
        try
        {
            using (StreamWriter fw = new StreamWriter(fileName))
            {
                printDist(inputfilename, fw);
            }
        }
        catch (IOException)
        {
            throw;
        }
    }

    /**
     * Print out the summary distribution results to the supplied stream.
     * 
     * @param ps the output stream
     */
    public void printDist(String inputfilename, StreamWriter ps)
    {
        ps.WriteLine("--------------------------------------------------------------------------------");
        ps.WriteLine();
        ps.WriteLine("                     REMSView Distribution Output");
        ps.WriteLine();
        ps.WriteLine(" Run date:           " + DateTime.Today.ToShortDateString());
        if (string.IsNullOrEmpty(orgCode))
            ps.WriteLine(" Organization Code:  Summary for all Organization Codes");
        else
        {
            ps.Write(" Organization Code:  " + orgCode);
            if (!string.IsNullOrEmpty(orgCodeDesc))
                ps.Write(" -- " + orgCodeDesc);
            
            ps.WriteLine();
        }
        ps.WriteLine(" Input file name:    " + inputfilename);
        ps.WriteLine();
        ps.WriteLine(" Exposure Range (mrem)            Count         TED    ");
        ps.WriteLine(" ----------------------        ----------    ----------");
        // The labels must stay in step with maxRangeValue. Changing the bounds through
        // setMaxRangeValue does not change these rows.
        ps.WriteLine(" No measurable exposure       " + printElement(0));
        ps.WriteLine(" Measurable <   100           " + printElement(1));
        ps.WriteLine("        100 -   250           " + printElement(2));
        ps.WriteLine("        250 -   500           " + printElement(3));
        ps.WriteLine("        500 -   750           " + printElement(4));
        ps.WriteLine("        750 -  1000           " + printElement(5));
        ps.WriteLine("       1000 -  2000           " + printElement(6));
        ps.WriteLine("       2000 -  3000           " + printElement(7));
        ps.WriteLine("       3000 -  4000           " + printElement(8));
        ps.WriteLine("       4000 -  5000           " + printElement(9));
        ps.WriteLine("       5000 -  6000           " + printElement(10));
        ps.WriteLine("       6000 -  7000           " + printElement(11));
        ps.WriteLine("       7000 -  8000           " + printElement(12));
        ps.WriteLine("       8000 -  9000           " + printElement(13));
        ps.WriteLine("       9000 - 10000           " + printElement(14));
        ps.WriteLine("      10000 - 11000           " + printElement(15));
        ps.WriteLine("      11000 - 12000           " + printElement(16));
        ps.WriteLine("           >= 12000           " + printElement(17));
        ps.WriteLine();
        ps.WriteLine(" Number with Measurable TED:  " + Utils.rightJust(nMeasTed));
        ps.WriteLine(" Total Monitored:             " + Utils.rightJust(nMonitored));
        ps.WriteLine(" Total Collective TED (mrem):               " + Utils.rightJust(totalTED));
        ps.WriteLine(" Total CED:                                 " + Utils.rightJust(totalCED));
        ps.WriteLine(" Total CEqD:                                " + Utils.rightJust(totalCEqD));
        ps.WriteLine(" Num Individuals with Uptake: " + Utils.rightJust(nUptake));
        ps.WriteLine();
        ps.WriteLine(" Validation Status");
        ps.WriteLine("     Errors:                  " + Utils.rightJust(nErrors));
        ps.WriteLine("     Warnings:                " + Utils.rightJust(nWarnings));
        ps.WriteLine();
        if (nErrors > 0)
        {
            ps.WriteLine(" Note: The results of this report are in question due to the errors ");
            ps.WriteLine("       found during validation.");
        }
        ps.WriteLine();
    }

    /**
     * @return Returns the maxRangeValue.
     */
    public static int[] getMaxRangeValue()
    {
        return maxRangeValue;
    }

    /**
     * @param maxRangeValue
     *            The maxRangeValue to set.
     */
    public static void setMaxRangeValue(int[] maxRangeValue)
    {
        // This is static, so it changes the binning for every Distribution, including ones already
        // part-filled.
        Distribution.maxRangeValue = maxRangeValue;
    }

    /**
     * @return Returns the elements.
     */
    public Element[] getElements()
    {
        return elements;
    }

    /**
     * @param elements
     *            The elements to set.
     */
    public void setElements(Element[] elements)
    {
        this.elements = elements;
    }

    /**
     * @return Returns the total number of errors.
     */
    public int getNErrors()
    {
        return nErrors;
    }

    /**
     * @param errors
     *            The errors to set.
     */
    public void setNErrors(int errors)
    {
        this.nErrors = errors;
    }

    /**
     * @return Returns the total number monitored.
     */
    public int getNMonitored()
    {
        return nMonitored;
    }

    /**
     * @param monitored
     *            the total number monitored.
     */
    public void setNMonitored(int monitored)
    {
        this.nMonitored = monitored;
    }

    /**
     * @return Returns the total number of records.
     */
    public int getNRecords()
    {
        return nRecords;
    }

    /**
     * @param records
     *            the total number of records.
     */
    public void setNRecords(int records)
    {
        this.nRecords = records;
    }

    /**
     * @return Returns the total number of records with Measurable TED.
     */
    public int getNMeasTed()
    {
        return nMeasTed;
    }

    /**
     * @param nted
     *            The total number of records with Measurable TED.
     */
    public void setNMeasTed(int nted)
    {
        this.nMeasTed = nted;
    }

    /**
     * @return Returns the total number of warnings.
     */
    public int getNWarnings()
    {
        return nWarnings;
    }

    /**
     * @param warnings
     *            the total number of warnings.
     */
    public void setNWarnings(int warnings)
    {
        this.nWarnings = warnings;
    }

    /**
     * @return Returns the total CEqD.
     */
    public int getTotalCEqD()
    {
        return totalCEqD;
    }

    /**
     * @param totalCEqD
     *            The total CEqD to set.
     */
    public void setTotalCEqD(int totalCEqD)
    {
        this.totalCEqD = totalCEqD;
    }

    /**
     * @return Returns the total CED.
     */
    public int getTotalCED()
    {
        return totalCED;
    }

    /**
     * @param totalCED
     *            The total CED to set.
     */
    public void setTotalCED(int totalCED)
    {
        this.totalCED = totalCED;
    }

    /**
     * @return Returns the total TED.
     */
    public int getTotalTED()
    {
        return totalTED;
    }

    /**
     * @param totalTED
     *            The total TED to set.
     */
    public void setTotalTED(int totalTED)
    {
        this.totalTED = totalTED;
    }

    /**
     * @return Returns the orgCode.
     */
    public String getOrgCode()
    {
        return orgCode;
    }

    /**
     * @param orgCode
     *            The orgCode to set.
     */
    public void setOrgCode(String orgCode)
    {
        this.orgCode = orgCode;
    }

    /**
     * @return Returns the orgCodeDesc.
     */
    public String getOrgCodeDesc()
    {
        return orgCodeDesc;
    }

    /**
     * @param orgCodeDesc
     *            The orgCodeDesc to set.
     */
    public void setOrgCodeDesc(String orgCodeDesc)
    {
        this.orgCodeDesc = orgCodeDesc;
    }

    /**
     * @return Returns the nUptake.
     */
    public int getNUptake()
    {
        return nUptake;
    }

    /**
     * @param uptake
     *            The value to set nUptake.
     */
    public void setNUptake(int uptake)
    {
        nUptake = uptake;
    }

    /// <summary>
    /// Count and TED sum for one dose range.
    /// </summary>
    public class Element
    {
        private int count;
        private int ted;

        public int getCount()
        {
            return count;
        }

        public void setCount(int aInt)
        {
            count = aInt;
        }

        public void incCount()
        {
            count++;
        }

        public int getTed()
        {
            return ted;
        }

        public void setTed(int aInt)
        {
            ted = aInt;
        }

        /*
         * add aInt to current TED
         */
        public void addTed(int aInt)
        {
            ted += aInt;
        }
    }
}
