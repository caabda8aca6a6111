/*
 * Stores the description of one data field as plain get and set pairs: its type, format, name,
 * position, length, required flag, continuation text and optional integer bounds. Nothing here
 * checks the values; the class only keeps them for its callers.
 */
using System;

namespace REMSView.Data;

public class DataField
{
    /// <summary>
    /// String fields start empty rather than null, so every getter on a new object returns an empty
    /// string.
    /// </summary>
    private String dataType = "";
    /// <summary>
    /// Bounds start at the full int range. minSet and maxSet record whether setMinValue or
    /// setMaxValue was called, because a stored bound of Int32.MinValue looks the same either way.
    /// </summary>
    private int minValue = Int32.MinValue;
    private int maxValue = Int32.MaxValue;
    private String format = "";
    private String fieldName = "";
    private int index;
    private Boolean required;
    private String continued = "";
    private int fieldLength;
    private bool minSet;
    private bool maxSet;

    public DataField ()
    {
        // all initialization is done above.
    }

    public void setDataType(String aString) { dataType = aString; }
    public String getDataType() { return dataType; }
    public void setFormat(String aString) { format = aString; }
    public String getFormat() { return format; }
    public Boolean isRequired() { return required; }
    public void setRequired(Boolean aBoolean) { required = aBoolean; }
    public void setIndex(int aInt) { index = aInt; }
    public int getIndex() { return index; }
    public int getFieldLength() { return fieldLength; }
    public void setFieldLength(int aInt) { fieldLength = aInt; }
    /// <summary>
    /// Setting a bound also raises its flag, and nothing here clears the flag again.
    /// </summary>
    public void setMinValue(int minVal) { minValue = minVal; minSet = true; }
    public Boolean isMinSet() { return minSet; }
    public int getMinValue() { return minValue; }
    public void setMaxValue(int aInt) { maxValue = aInt; maxSet = true; }
    public Boolean isMaxSet() { return maxSet; }
    public int getMaxValue() { return maxValue; }
    /// <summary>
    /// isMin and isMax return the same flags as isMinSet and isMaxSet.
    /// </summary>
    public Boolean isMin() { return isMinSet(); }
    public Boolean isMax() { return isMaxSet(); }
    public void setFieldname(String aString) { fieldName = aString; }
    public String getFieldname() { return fieldName; }
    public void setContinued(String aString) { continued = aString; }
    public String getContinued() { return continued; }
}
