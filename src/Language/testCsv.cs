/*
 * Loads a table through csvloader and, in postProcess, copies each data row's Content and Modle
 * cells into Dict keyed by the row's integer id. C# runs field initializers before the base
 * constructor, so Dict already exists when that constructor calls postProcess.
 */
using System.Collections.Generic;
using System;

public class testCsvStruct
{
    public string strContent = string.Empty;
	public string strModle = string.Empty;
    public testCsvStruct()
    {

    }
}
public class testCsv : config.csvloader
{
    public Dictionary<int, testCsvStruct> Dict = new Dictionary<int, testCsvStruct>();

    public testCsv() { }
    public testCsv(string fileName)
		:base(fileName,true,false)
    {
    }

    public void PreCsvLoad()
    {
    }

    public string ReturnCsvStructstrContent(int id)
    {
        return Dict[id].strContent; 
    }

    /// <summary>
    /// An empty id or field name returns empty before int.Parse is reached; id "0" also gives
    /// empty, since the constructor passes passZero as true.
    /// </summary>
    public string GetAttrValue(string id, string val)
    {
        if(id == string.Empty || val == string.Empty)
        {
            return string.Empty;
        }
        return GetFiledData(int.Parse(id), val);
    }

    public int GetAttrValueToInt(int id, string val)
    {
		string v = GetFiledData(id, val);
        return v != string.Empty ? int.Parse(v) : 0;
    }

    protected override void postProcess()
    {
        for (int row = 2; row < RowCount; row++)
        {
            string sId = this[row, 0];
            if (sId.Equals(string.Empty))
            {
                continue;
            }

            int id = Int32.Parse(sId);
            testCsvStruct csvStruct = new testCsvStruct();
            csvStruct.strContent = GetAttrValue(sId, "Content");
            csvStruct.strModle = GetAttrValue(sId, "Modle");
            Dict.Add(id, csvStruct);
        }
    }
}
