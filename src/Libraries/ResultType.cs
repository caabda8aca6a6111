using System;
using System.Text;

namespace REMSView.Libraries;

/// <summary>
/// Holds the result of one record, or, through update, the running sum of many.
/// </summary>
public class ResultType
{
    private bool badRecord;
    private bool commentOrBlank;
    private StringBuilder message = new StringBuilder("");
    private int lineNumber;
    private int numberErrors;
    private int numberWarnings;
    private int numberRecords;
    private int ted;
    private int ced;
    private int tod;
    private int edTotal;
    private int edNeutron;
    private int ceqdTotal;
    private String idNumber = "";
    private String orgCode = "";

    public StringBuilder getMessage() { return message; }
    /// <summary>
    /// Adds a line break after s, while the StringBuilder overload appends without one.
    /// </summary>
    public void appendMessage(string s) { message.AppendLine(s); }
    public void appendMessage(StringBuilder sb) { message.Append(sb); }
    public void incNumberErrors() { numberErrors++; }
    public void incNumberWarnings() { numberWarnings++; }

    /** update the results structure with the results of a single record **/
    public void update(ResultType rtObj)
    {
        // A summed result has no single source line, so the line number is reset.
        lineNumber = 0; //  meaningless ... don't save it, make it the first line
        numberErrors += rtObj.getNumberErrors();
        numberWarnings += rtObj.getNumberWarnings();
        // Counts the records merged rather than adding their numberRecords, so each update call
        // counts as exactly one record.
        numberRecords++;
        ced += rtObj.getCed();
        ted += rtObj.getTed();
        tod += rtObj.getTod();
        edTotal += rtObj.getEdTotal();
        edNeutron += rtObj.getEdNeutron();
        ceqdTotal += rtObj.getCeqdTotal();
    }

    /** not deprecated but not used as its now a string builder **/
    public void printOut(string s)
    {
        // do nothing, actually.
    }
    /**
     * @return Returns a boolean stating whether the record has bad data within it.
     */
    public bool isBadRecord() { return badRecord; }

    /**
     * Set tRecord status; bad or otherwise.
     */
    public void setBadRecord(bool badRecord) { this.badRecord = badRecord; }

    /**
     * @return Returns the ced.
     */
    public int getCed() { return ced; }

    /**
     * @param ced1
     *            The ced to set.
     */
    public void setCed(int ced1) { ced = ced1; }

    /**
     * @return Returns the tod.
     */
    public int getTod() { return tod; }

    /**
     * @param tod1
     *            The tod to set.
     */
    public void setTod(int tod1) { tod = tod1; }

    /**
     * @return Returns the edNeutron.
     */
    public int getEdNeutron() { return edNeutron; }

    /**
     * @param edNeutron
     *            The edNeutron to set.
     */
    public void setEdNeutron(int edNeutron) { this.edNeutron = edNeutron; }

    /**
     * @return Returns the edTotal.
     */
    public int getEdTotal() { return edTotal; }

    /**
     * @param edTotal
     *            The edTotal to set.
     */
    public void setEdTotal(int edTotal) { this.edTotal = edTotal; }

    /**
     * @return Returns the lineNumber.
     */
    public int getLineNumber() { return lineNumber; }

    /**
     * @param lineNumber
     *            The lineNumber to set.
     */
    public void setLineNumber(int lineNumber) { this.lineNumber = lineNumber; }

    /**
     * @return Returns the numberErrors.
     */
    public int getNumberErrors() { return numberErrors; }

    /**
     * @param numberErrors
     *            The numberErrors to set.
     */
    public void setNumberErrors(int numberErrors) { this.numberErrors = numberErrors; }

    /**
     * @return Returns the numberRecords.
     */
    public int getNumberRecords() { return numberRecords; }

    /**
     * @param numberRecords
     *            The numberRecords to set.
     */
    public void setNumberRecords(int numberRecords) { this.numberRecords = numberRecords; }

    /**
     * @return Returns the numberWarnings.
     */
    public int getNumberWarnings() { return numberWarnings; }

    /**
     * @param numberWarnings
     *            The numberWarnings to set.
     */
    public void setNumberWarnings(int numberWarnings) { this.numberWarnings = numberWarnings; }

    /**
     * @return Returns the orgCode.
     */
    public String getOrgCode() { return orgCode; }

    /**
     * @param orgCode
     *            The orgCode to set.
     */
    public void setOrgCode(String orgCode) { this.orgCode = orgCode; }

    /**
     * @return Returns the idnumber value.
     */
    public String getIdnumber() { return idNumber; }

    /**
     * @param personID
     *            The idnumber to set.
     */
    public void setIdnumber(string personID) { idNumber = personID; }

    public int getTed() { return ted; }

    public void setTed(int ted) { this.ted = ted; }

    public void setMessage(StringBuilder message) { this.message = message; }

    public int getCeqdTotal() { return ceqdTotal; }

    public void setCeqdTotal(int ceqdTotal) { this.ceqdTotal = ceqdTotal; }

    public bool isCommentOrBlank() { return commentOrBlank; }

    public void setCommentOrBlank(bool commentOrBlank) { this.commentOrBlank = commentOrBlank; }
}
