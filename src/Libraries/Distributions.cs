/*
 * Keeps one Distribution for the whole file and one for each organization code, each created the
 * first time its code appears. Every record goes to the file-wide one and, when it has a code, to
 * that code's one. printOut writes each per-code report in sorted key order, then the file-wide
 * report.
 */
using System;
using System.Collections.Generic;

namespace REMSView.Libraries;

public class Distributions
{
    private Distribution fileDist;
    private SortedList<String, Distribution> distSet = new SortedList<String, Distribution>();

    private AppConfig ap;

    public Distributions(AppConfig ac)
    {
        ap = ac;
        fileDist = new Distribution("", ap);
    }

    public Boolean update(ResultType rtObj)
    {
        String orgCode = rtObj.getOrgCode();
        // The file-wide totals take every record, including those with no org code, before the
        // early return below.
        fileDist.update(rtObj);
        // A record with no org code returns false and counts only in the file-wide totals.
        if (string.IsNullOrEmpty(orgCode))
            return false;

        Distribution dObj = null;
        if (distSet.ContainsKey(orgCode))
        {
            dObj = distSet[orgCode];
        }
        else
        {
            dObj = new Distribution(orgCode, ap);
            distSet.Add(orgCode, dObj);
        }
        return dObj.update(rtObj);
    }

    public void printOut(String inputfilename, String saveDirectory, String inputfile_basename)
    {
        foreach (String key in distSet.Keys)
        {
            distSet[key].printOut(inputfilename, saveDirectory, inputfile_basename);
        }
        fileDist.printOut(inputfilename, saveDirectory, inputfile_basename);
    }

    /**
     * @return fileDist
     */
    public Distribution getFileDist()
    {
        return fileDist;
    }

    /**
     * @param fileDist
     */
    public void setFileDist(Distribution fileDist)
    {
        this.fileDist = fileDist;
    }
}
